/*
 * Builds a summoned battle unit from a master hero and a JSON parameter string. Setup takes a
 * source hero's data, either from the scene's hero list or, in hunter mode, from the current
 * hunter player. It scales that hero's stats by buffValue unless the JSON gives overrides, and may
 * replace its passive skills. Save writes the summon's fields into a single SummonData entry. Load
 * restores those fields in a coroutine, finds the master by id, then reruns setup with isLoadData
 * true before base.load. checkCdIsZero counts the cooldown down once per call.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class Summon : Heros
{
	/// <summary>
	/// Index into gameData.heroesList that supplies the source stats outside hunter mode; it is
	/// saved and restored.
	/// </summary>
	protected int summonHeroId;
	/// <summary>
	/// Kept after parsing so that load can rerun setup with the same JSON.
	/// </summary>
	protected string param3;
	protected Heros Mmaster;
    /// <summary>
    /// Id of Mmaster, used on load to find the master hero again among the scene's heroes.
    /// </summary>
    protected int masterID;
    /// <summary>
    /// Set from the scene on the first setup and from saved data on load, so a reloaded summon
    /// copies the same hunter hero.
    /// </summary>
    protected int hunterPlayerHeroIndex;
    protected int hunterPlayerIndex;
	/// <summary>
	/// Replaced by the JSON "cd" value only when not loading; checkCdIsZero counts it down.
	/// </summary>
	protected int summonCd = 1;
	/// <summary>
	/// Each effect handle is checked for null before playing, so repeated setup calls do not stack
	/// effects.
	/// </summary>
	protected Transform effect1 = null;
	protected Transform effect2 = null;

	public GameObject sixFlower;

	public void setup (int summonHeroId, string param3, Heros Mmaster, bool isLoadData = false)
	{
        this.summonHeroId = summonHeroId;
        this.param3 = param3;
        this.Mmaster = Mmaster;
        masterID = (int)Mmaster.id;
        // The keys buffValue, atkType, range1, range2, id, size and cd are read with the
        // dictionary indexer, so the JSON must contain all of them.
        Dictionary<string, object> json = (Dictionary<string, object>)Json.Deserialize(param3);
		float buffValue = Parser.JsonParse<float>(json["buffValue"]);
		int atkType = Parser.JsonParse<int>(json["atkType"]);
		float range1 = Parser.JsonParse<float>(json["range1"]);
		float range2 = Parser.JsonParse<float>(json["range2"]);
		int id = Parser.JsonParse<int>(json["id"]);
		// An id of 0 falls back to the master's characterID.
		if(id == 0)
		{
			id = (int)Mmaster.characterID;
		}
		int size = Parser.JsonParse<int>(json["size"]);

        // only load in not loading data.
        if (!isLoadData)
        {
            summonCd = Parser.JsonParse<int>(json["cd"]);
        }

		// A missing key defaults to 1. Only values above 1 replace a stat below, so 0 or 1 means
		// no override.
		int overrideHp = Parser.JsonParse<int>(json.ContainsKey("FHp")  ? json["FHp"] : 1);
		int overrideAtk = Parser.JsonParse<int>(json.ContainsKey("FAtk")  ? json["FAtk"] : 1);
		int overrideDef = Parser.JsonParse<int>(json.ContainsKey("FDef")  ? json["FDef"] : 1);
		int overrideRcv = Parser.JsonParse<int>(json.ContainsKey("FRcv")  ? json["FRcv"] : 1);

        //獵人模式召喚師複製英雄
        BattleHeroServerData originBaseData = TempSceneController.GetInstance().gameData.heroesList[summonHeroId];
        // In hunter mode the source is the current hunter player's hero. On load, the saved
        // indices pick the same hero.
        if (TempSceneController.GetInstance() is TempSceneController_Hunter)
        {
            if (!isLoadData)
            {
                originBaseData = TempSceneController.GetInstance().getCurrentHunterPlayer_Data();
                hunterPlayerHeroIndex = TempSceneController.GetInstance().getMyCurrentHeroTeamId();
                hunterPlayerIndex = TempSceneController.GetInstance().getMyPlayerIndex();
            }
            else
            {
                originBaseData = TempSceneController.GetInstance().getCurrentHunterPlayerHero_Data(hunterPlayerIndex, hunterPlayerHeroIndex);
            }
        }

		List<SkillServerData> passiveskill = originBaseData.passiveskill;
        List<EquipmentsServerData> equipments = originBaseData.equipments;

        if ((int)originBaseData.cardID == 756)
        {
            passiveskill = null;
            equipments = null;
        }
		
		if (id == 100104 && effect1 == null)
		{
			effect1 = attackEffectController.PlayEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/SkillWaterCircleM_2364_Keeping", -1f, this.transform, null);
		}
		if (id == 100103 && effect1 == null)
		{
			effect1 = attackEffectController.PlayEffect("EffectsFX/Prefabs/BattleFX_MagicCircle/fx_goldenChar", -1f, this.transform, null);
			passiveskill = null;
			equipments = null;
			// Clears and refills originBaseData's own passive list. Each later block clears it
			// again, so the last matching block wins: id 100103 with a nonzero Boomatk ends with
			// only the HeroDieBoom skill.
			originBaseData.passiveskill.Clear();
			originBaseData.passiveskill.Add(new SkillServerData(1, 1, string.Empty, string.Empty,
				"{\"block\":{\"factor\":100}}", 1, 1));
			originBaseData.passiveskill.Add(new SkillServerData(1, 1, string.Empty, string.Empty,
				"{\"buffTargetInRange\":{\"Taunt\":true}}", 1, 1));
			passiveskill = originBaseData.passiveskill;
		}

		// Both values are parsed as int and stored in float. A nonzero Boomatk replaces all
		// passives with one built from atk and CRange.
		float BoomAtk = Parser.JsonParse<int>(json.ContainsKey("Boomatk") ? json["Boomatk"] : 0);
		float BcRa = Parser.JsonParse<int>(json.ContainsKey("CRange") ? json["CRange"] : 0);
		if (BoomAtk != 0)
		{
			passiveskill = null;
			equipments = null;
			originBaseData.passiveskill.Clear();
			originBaseData.passiveskill.Add(new SkillServerData(1, 1, string.Empty, string.Empty,
				"{\"HeroDieBoom\":{\"atk\":"+BoomAtk+",\"CRange\":"+BcRa+"}}", 1, 1));
			passiveskill = originBaseData.passiveskill;
		}

		int SixStarDmg = Parser.JsonParse<int>(json.ContainsKey("FDmg")? json ["FDmg"]:0);
		// DmgPer is written with InvariantCulture, so the decimal separator in the built JSON is
		// '.' in every locale.
		float SixStarMulti = Parser.JsonParse<float>(json.ContainsKey("DmgPer")? json ["DmgPer"]:0);
		if(SixStarDmg != 0 || SixStarMulti != 0)
		{
			passiveskill = null;
			equipments = null;
			originBaseData.passiveskill.Clear();
			originBaseData.passiveskill.Add(new SkillServerData(1, 1, string.Empty, string.Empty,
				"{\"allCollDamage\":{\"atkDmgPer\":"+SixStarMulti.ToString(System.Globalization.CultureInfo.InvariantCulture)+",\"DmgSelf\":"+SixStarDmg+"}}", 1, 1));
			passiveskill = originBaseData.passiveskill;
		}

		// Only hp keeps the fractional product. With atk 1000 and buffValue 0.35, atk becomes 350;
		// hp 1234 with buffValue 0.5 stays 617.0.
		float hp = (int)originBaseData.hp * buffValue;
		int atk = (int)((int)originBaseData.atk * buffValue);
		int def = (int)((int)originBaseData.def * buffValue);
		int rcv = (int)((int)originBaseData.rcv * buffValue);
	
		// An override wins over the scaled value; for example, FAtk 500 gives atk 500 whatever
		// buffValue is.
		if (overrideHp > 1)
		{
			hp = overrideHp;
		}
		if(overrideAtk > 1)
		{
			atk = overrideAtk;
		}
		if(overrideDef > 1)
		{
			def = overrideDef;
		}
		if(overrideRcv > 1)
		{
			rcv = overrideRcv;
		}

		SetUp(1, 0, 0, 0, passiveskill, rcv, atk, (AttackType)atkType, range1, range2, hp, def, originBaseData.element,
			size, id, summonHeroId, originBaseData.bagID, equipments, (Race)originBaseData.race, originBaseData.baseData, hunterPlayerIndex);
    
		// The summon is shown with the master's base sprite.
		objectDisplay.GetComponent<SpriteRenderer>().sprite = UIResource.GetBaseSprite(Mmaster.baseData);

		if(effect2 == null)
		{
			effect2 = attackEffectController.playEffectByPath("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/skillMagicCircle", Vector3.zero, 3.0f, this.transform, 0);
		}
		updateZ();
	}

	/// <summary>
	/// Left empty so the summon never gains SP.
	/// </summary>
	protected override void GainSP(int value, Vector3 position, bool addStat, bool withEffect = false)
	{
	}

	protected override void AfterKilled2()
	{

	}

	/// <summary>
	/// Decrements only while positive and reports true once zero is reached. With cd 2, the first
	/// call gives 1 and false, the second gives 0 and true, and every later call stays true. A
	/// negative value is left unchanged and returns false.
	/// </summary>
	public bool checkCdIsZero()
	{
		if(summonCd > 0)
		{
			summonCd--;
		}
		if(summonCd == 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

    protected override void setBattleObjectType ()
    {
        battleObjectType = BattleObjectType.SUMMON;
    }

    // save load
    public override BattleObjectData save()
    {
        BattleObjectData result = base.save();

        // save summon data
        result.summonData = new List<SummonData>();
        result.summonData.Add(new SummonData());
        result.summonData[0].summonHeroId = summonHeroId;
        result.summonData[0].param3 = param3;
        result.summonData[0].summonCd = summonCd;
        result.summonData[0].masterID = masterID;
        
        // save hunter data if hunter
        if (TempSceneController.GetInstance() is TempSceneController_Hunter)
        {
            result.summonData[0].hunterPlayerHeroIndex = hunterPlayerHeroIndex;
            result.summonData[0].hunterPlayerIndex = hunterPlayerIndex;
        }

        return result;
    }

    public override void load(BattleObjectData data)
    {
        StartCoroutine( SetUpLoading(data) );
    }

    /// <summary>
    /// Until the 0.1 second delay passes, the summon's saved fields and stats are not applied.
    /// </summary>
    IEnumerator SetUpLoading (BattleObjectData data)
    {
        yield return new WaitForSeconds(0.1f);
        summonHeroId = data.summonData[0].summonHeroId;
        param3 = data.summonData[0].param3;
        summonCd = data.summonData[0].summonCd;
        masterID = data.summonData[0].masterID;

        // loading Mmaster
        if (TempSceneController.GetInstance() is TempSceneController_Hunter)
        {
            hunterPlayerHeroIndex = data.summonData[0].hunterPlayerHeroIndex;
            hunterPlayerIndex = data.summonData[0].hunterPlayerIndex;
            // Scans every hunter player's hero list for a hero whose id matches the saved
            // masterID.
            List<List<Heros>> _heroList = (TempSceneController.GetInstance() as TempSceneController_Hunter).GetHunterHeroList();
            for (int i = 0; i < _heroList.Count; ++i)
            {
                for (int j = 0; j < _heroList[i].Count; ++j)
                {
                    Heros _hero = _heroList[i][j];
                    if (_hero != null && (int)_hero.id == masterID)
                    {
                        Mmaster = _hero;
                        break;
                    }
                }
            }
        }
        else
        {
            foreach (Heros _hero in TempSceneController.GetInstance().heroesList)
            {
                if (_hero != null && (int)_hero.id == masterID)
                {
                    Mmaster = _hero;
                    break;
                }
            }
        }

        // Passing true keeps the restored cd and hunter indices. Setup runs before base.load so
        // the base state is applied to an already built unit.
        setup(summonHeroId, param3, Mmaster, true);
        base.load(data);
    }
}
