using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A captain (leader) skill: the leader's, or the friend's, buffs the team's stats and may add passives to the team.
/// The base is the skill with no effect; its subclasses hold the kinds of buffs.
/// </summary>
public class CaptainSkills
{
	public int userIndex;
	protected List<int> mPassiveID;

	private float mHp;
	private float mAtk;
	private float mDef;
	private float mRcv;
	private float mRange;
	private float mCritical;
	private float mCriticalDamage;

	public CaptainSkills()
	{
	}

	/// <summary>A skill whose subclass raises the stats of the heroes it picks by these fractions.</summary>
	protected CaptainSkills(float hp, float atk, float def, float rcv, float range, float critical, float criticalDamage, List<int> passiveID)
	{
		mHp = hp;
		mAtk = atk;
		mDef = def;
		mRcv = rcv;
		mRange = range;
		mCritical = critical;
		mCriticalDamage = criticalDamage;
		mPassiveID = passiveID;
	}

	/// <summary>The skill's stat buffs on the team.</summary>
	public virtual void InstallCaptainSkill()
	{
	}

	/// <summary>The stat buffs, then the skill's passives on every hero of the team (marked as leader's or friend's).</summary>
	public void InstallCaptainSkill(bool isLeader, bool isFriend)
	{
		InstallCaptainSkill();
		if (mPassiveID == null)
		{
			return;
		}
		foreach (Heros hero in team)
		{
			foreach (int id in mPassiveID)
			{
				SkillServerData skill = ServerConnection.GetInstance().GetSkillById(id, 0);
				if (skill == null || string.IsNullOrEmpty(skill.param))
				{
					continue;
				}
				Dictionary<string, object> param = MiniJSON.Json.Deserialize(skill.param) as Dictionary<string, object>;
				if (param != null)
				{
					hero.setupOnePassive(id, param, isLeader, isFriend, false);
				}
			}
		}
	}

	/// <summary>Changes a hit a hero of the team is about to take.</summary>
	public virtual ObscuredFloat CaptainSkillApplyBeforeDamage(Coins from, ObscuredFloat attackPoint)
	{
		return attackPoint;
	}

	/// <summary>The heroes of the skill's owner (in co-op, of that player).</summary>
	protected List<Heros> team
	{
		get
		{
			List<Heros> result = new List<Heros>();
			TempSceneController scene = TempSceneController.GetInstance();
			List<Heros> heroes = scene.myHunterHeroesList.Count > userIndex ? scene.myHunterHeroesList[userIndex] : scene.getMyHeroList();
			if (heroes != null)
			{
				foreach (Heros hero in heroes)
				{
					if (hero != null)
					{
						result.Add(hero);
					}
				}
			}
			return result;
		}
	}

	/// <summary>Adds the skill's rises to each hero of the team that it picks.</summary>
	protected void buffTeam(System.Predicate<Heros> isTarget)
	{
		foreach (Heros hero in team)
		{
			if (isTarget(hero))
			{
				buff(hero, mHp, mAtk, mDef, mRcv, mRange, mCritical, mCriticalDamage);
			}
		}
	}

	/// <summary>Adds the rises (fractions) to a hero's captain buffs; a ranger's range grows both ways.</summary>
	protected static void buff(Heros hero, float hp, float atk, float def, float rcv, float range, float critical, float criticalDamage)
	{
		hero.mCaptainHP += hp;
		hero.mCaptainAtk += atk;
		hero.mCaptainDef += def;
		hero.mCaptainRec += rcv;
		if (range != 0)
		{
			if (hero.attackType == Coins.AttackType.RANGE)
			{
				hero.mCaptainRange += range / 2f;
				hero.mCaptainRange2 -= range / 2f;
			}
			else
			{
				hero.mCaptainRange += range;
			}
			hero.UpdateDisplayRange();
		}
		hero.mCaptainCriticalChance += critical * 100f;
		hero.mCaptainCriticalDamage += criticalDamage;
	}
}
