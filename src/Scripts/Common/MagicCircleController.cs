using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The magic circles of a battle: the stage's (stageArea), the ones skills lay down and the monsters' own.
/// Shows them by wave and move, asks them for their effects when heroes and monsters stop, attack or get hurt,
/// counts their turns down and saves them.
/// </summary>
public class MagicCircleController : MonoBehaviour
{
	private const string PREFAB_PATH = "Prefabs/MagicCircle/";

	public List<MagicCircle> magicCircleList = new List<MagicCircle>();
	private List<MonsterMagicCircle> monsterMagicCircleList = new List<MonsterMagicCircle>();

	public int reRanMagicCircle;
	public bool isRandomMagicCircleShowing;
	public Heros sixhero;

	private TempSceneController tempSceneController;

	public static MagicCircleController getInstance()
	{
		return TempSceneController.GetInstance().magicCircleController;
	}

	/// <summary>Creates the stage's circles; shows the ones due at the start if asked.</summary>
	public void setup(bool show)
	{
		tempSceneController = TempSceneController.GetInstance();
		List<FunctionalAreaServerData> areas = tempSceneController.gameData.functionalAreaSpawnpoint;
		if (areas != null)
		{
			foreach (FunctionalAreaServerData area in areas)
			{
				add(false, area, Nature.Element.NO, -1, 0);
			}
		}
		if (show)
		{
			showMagicCircle(true);
		}
	}

	private MagicCircle create(Stage.FunctionalAreaType type)
	{
		GameObject prefab = Resources.Load<GameObject>(PREFAB_PATH + type.ToString());
		GameObject go = prefab != null ? Instantiate(prefab) : new GameObject(type.ToString());
		go.transform.SetParent(transform);
		if (go.transform.childCount == 0)
		{
			GameObject display = new GameObject("Display");
			display.transform.SetParent(go.transform);
			display.AddComponent<Animation>();
		}
		switch (type)
		{
			case Stage.FunctionalAreaType.RANDOM_ATTACK_UP: return go.AddComponent<MagicCircle_RandomAttackUp>();
			case Stage.FunctionalAreaType.RANDOM_SP_FULL: return go.AddComponent<MagicCircle_RandomSp>();
			case Stage.FunctionalAreaType.RANDOM_HEALING_FULL: return go.AddComponent<MagicCircle_RandomHealing>();
			case Stage.FunctionalAreaType.SUPER_ATTACK_UP: return go.AddComponent<MagicCircle_SuperAttackUp>();
			case Stage.FunctionalAreaType.SP_FULL: return go.AddComponent<MagicCircle_SP_Full>();
			case Stage.FunctionalAreaType.SIXSTARCIRCLE: return go.AddComponent<MagicCircle_SIXSTARSUPERCIRCLE>();
			case Stage.FunctionalAreaType.SIXSTARCIRCLEPROPS: return go.AddComponent<MagicCircle_SIXSTARCIRCLEPROPS>();
			case Stage.FunctionalAreaType.PULL: return go.AddComponent<MagicCircle_Pull>();
			case Stage.FunctionalAreaType.PUSH: return go.AddComponent<MagicCircle_Push>();
			default: return go.AddComponent<MagicCircle>();
		}
	}

	/// <summary>Adds a circle (from the stage or a skill); a skill's circle shows at once.</summary>
	public MagicCircle add(bool show, FunctionalAreaServerData data, Nature.Element element, int teamID, float effectParam2)
	{
		if (tempSceneController == null)
		{
			tempSceneController = TempSceneController.GetInstance();
		}
		MagicCircle circle = create(data.type);
		circle.setup(data, element, data.value, effectParam2);
		circle.sixTeamID = teamID;
		magicCircleList.Add(circle);
		if (show)
		{
			circle.show();
		}
		return circle;
	}

	public MonsterMagicCircle addMonsterMagicCircle(Stage.FunctionalAreaType type, Vector2 position, bool needToSaveLoad = false)
	{
		GameObject go = new GameObject(type.ToString());
		go.transform.SetParent(transform);
		GameObject display = new GameObject("Display");
		display.transform.SetParent(go.transform);
		display.AddComponent<Animation>();
		MonsterMagicCircle circle;
		switch (type)
		{
			case Stage.FunctionalAreaType.MOON_WOMAN_ATTACK_UP: circle = go.AddComponent<MonsterMagicCircle_MoonWomanAttackUp>(); break;
			case Stage.FunctionalAreaType.MOON_WOMAN_HEALING: circle = go.AddComponent<MonsterMagicCircle_MoonWomanHealing>(); break;
			default: circle = go.AddComponent<MonsterMagicCircle>(); break;
		}
		circle.setup(position, needToSaveLoad);
		circle.show();
		monsterMagicCircleList.Add(circle);
		return circle;
	}

	/// <summary>The hero who cast the six-star circle.</summary>
	public void GetSixStarSuperSkillteamID(Heros hero)
	{
		sixhero = hero;
	}

	#region showing
	private bool isDue(MagicCircle circle)
	{
		int wave = (int)tempSceneController.wave + 1;
		int move = tempSceneController.moveCount;
		bool started = circle.startMove > 0 ? move >= circle.startMove : wave >= circle.startWave;
		bool ended = circle.endMove > 0 ? move > circle.endMove : (circle.endWave > 0 && wave > circle.endWave);
		return started && !ended;
	}

	public void showMagicCircle(bool randomMagicCircle)
	{
		foreach (MagicCircle circle in magicCircleList)
		{
			if (!circle.showing && !circle.magicCircleHided && isDue(circle))
			{
				circle.show();
			}
		}
		if (randomMagicCircle)
		{
			reRandMagicCircle();
		}
	}

	/// <summary>Shows the circles whose wave or move has come, hides the ones whose time is over.</summary>
	public void CheckCircleShowOrHide_Round()
	{
		foreach (MagicCircle circle in magicCircleList)
		{
			bool due = isDue(circle);
			if (due && !circle.showing && (!circle.magicCircleHided || circle.reSpawn))
			{
				circle.show();
			}
			else if (!due && circle.showing)
			{
				circle.hide();
			}
		}
	}

	/// <summary>Random circles come back at a new place when their turn is due.</summary>
	public void reRandMagicCircle()
	{
		isRandomMagicCircleShowing = false;
		foreach (MagicCircle circle in magicCircleList)
		{
			if (circle.isRandom && circle.showing)
			{
				isRandomMagicCircleShowing = true;
			}
		}
		reRanMagicCircle++;
	}

	/// <summary>A free place on the field for a circle of this radius, inside the map and away from heroes and props.</summary>
	public Vector3 getCircleRandomPos(float radius)
	{
		if (tempSceneController == null)
		{
			tempSceneController = TempSceneController.GetInstance();
		}
		Bounds bounds = tempSceneController.mTileMapEdge.bounds;
		for (int i = 0; i < 50; i++)
		{
			Vector3 pos = new Vector3(
				bounds.min.x + radius + tempSceneController.getRandomValue() * (bounds.size.x - radius * 2),
				bounds.min.y + radius + tempSceneController.getRandomValue() * (bounds.size.y - radius * 2), -1);
			if (!tempSceneController.positionCloseToHero(pos, radius) && !tempSceneController.positionCloseToProps(pos, radius, false))
			{
				return pos;
			}
		}
		return bounds.center;
	}

	/// <summary>As getCircleRandomPos, or zero when another random circle is already out.</summary>
	public Vector3 getRandomCircleRandomPos(float radius)
	{
		if (isRandomMagicCircleShowing)
		{
			return Vector3.zero;
		}
		isRandomMagicCircleShowing = true;
		return getCircleRandomPos(radius);
	}
	#endregion

	#region hooks
	//calls the action on each showing circle (a copy of the list: an action may remove circles)
	void eachShowing(System.Action<MagicCircle> action)
	{
		foreach (MagicCircle circle in magicCircleList.ToArray())
		{
			if (circle.showing)
			{
				action(circle);
			}
		}
	}

	void eachShowingMonsterCircle(System.Action<MonsterMagicCircle> action)
	{
		foreach (MonsterMagicCircle circle in monsterMagicCircleList.ToArray())
		{
			if (circle.showing)
			{
				action(circle);
			}
		}
	}

	public void onHeroMoveEnd(Coins coin)
	{
		eachShowing(circle => circle.beforeAttack(coin));
	}

	public void onHeroMoveEnd_monster(Monster monster)
	{
		eachShowing(circle => circle.beforeAttack_monster(monster));
	}

	public void onHeroEndAction(Coins coin)
	{
		eachShowing(circle => circle.endAction(coin));
	}

	public float onHeroBeforeDamage(Coins coin, float damage, Nature.Element element)
	{
		foreach (MagicCircle circle in magicCircleList)
		{
			if (circle.showing)
			{
				damage = circle.onHeroBeforeDamage(coin, damage, element);
			}
		}
		return damage;
	}

	public void onMonsterBeforeAttack(Coins coin)
	{
		eachShowing(circle => circle.beforeMonsterAttack(coin));
		eachShowingMonsterCircle(circle => circle.beforeMonsterAttack(coin));
	}

	public void onMonsterStartSelfRoundButNoAttack(Coins coin)
	{
		eachShowingMonsterCircle(circle => circle.onMonsterStartSelfRoundButNoAttack(coin));
	}

	public void beforeBossUseSkill(Coins coin)
	{
		eachShowingMonsterCircle(circle => circle.beforeBossUseSkill(coin));
	}

	/// <summary>How many showing circles of this kind the coin stands in.</summary>
	public int checkInMagicCircleCount(Coins coin, Stage.FunctionalAreaType type)
	{
		int count = 0;
		foreach (MagicCircle circle in magicCircleList)
		{
			if (circle.showing && circle.type == type && Ranger.CheckInRange(coin, circle))
			{
				count++;
			}
		}
		return count;
	}

	public void onHeroEnd()
	{
		eachShowing(circle => circle.onHeroEnd());
	}

	/// <summary>The round is over: the circles' turns count down; the spent ones hide.</summary>
	public void onRoundEnd()
	{
		foreach (MagicCircle circle in magicCircleList.ToArray())
		{
			if (!circle.showing)
			{
				continue;
			}
			circle.onRoundEnd();
			if (circle.turn > 0)
			{
				circle.remainTurn--;
				if (circle.remainTurn <= 0)
				{
					circle.hide();
				}
			}
		}
		foreach (MonsterMagicCircle circle in monsterMagicCircleList)
		{
			if (circle.showing && circle.turn > 0)
			{
				circle.remainTurn--;
				if (circle.remainTurn <= 0)
				{
					circle.hide();
				}
			}
		}
	}

	public void removeAllMagicCircle()
	{
		foreach (MagicCircle circle in magicCircleList)
		{
			Destroy(circle.gameObject);
		}
		magicCircleList.Clear();
		foreach (MonsterMagicCircle circle in monsterMagicCircleList)
		{
			Destroy(circle.gameObject);
		}
		monsterMagicCircleList.Clear();
	}
	#endregion

	#region save
	public List<MagicCircleData> save()
	{
		List<MagicCircleData> list = new List<MagicCircleData>();
		foreach (MagicCircle circle in magicCircleList)
		{
			list.Add(circle.save());
		}
		return list;
	}

	public List<MonsterMagicCircleData> save_monster()
	{
		List<MonsterMagicCircleData> list = new List<MonsterMagicCircleData>();
		foreach (MonsterMagicCircle circle in monsterMagicCircleList)
		{
			if (circle.needToSaveLoad)
			{
				list.Add(circle.save());
			}
		}
		return list;
	}

	public void load(List<MagicCircleData> dataList)
	{
		if (dataList == null)
		{
			return;
		}
		for (int i = 0; i < dataList.Count && i < magicCircleList.Count; i++)
		{
			magicCircleList[i].load(dataList[i]);
		}
		for (int i = magicCircleList.Count; i < dataList.Count; i++)
		{
			MagicCircle circle = create(dataList[i].type);
			circle.load(dataList[i]);
			magicCircleList.Add(circle);
		}
	}

	public void load_monster(List<MonsterMagicCircleData> dataList)
	{
		if (dataList == null)
		{
			return;
		}
		foreach (MonsterMagicCircleData data in dataList)
		{
			MonsterMagicCircle circle = addMonsterMagicCircle(data.type, new Vector2(data.x, data.y), data.needToSaveLoad);
			circle.load(data);
		}
	}
	#endregion
}
