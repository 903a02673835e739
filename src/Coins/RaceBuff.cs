using System.Collections.Generic;

/// <summary>A captain skill that raises the stats of the team's heroes of one race.</summary>
public class RaceBuff : CaptainSkills
{
	private Coins.Race mTarget;
	private float mHp;
	private float mAtk;
	private float mDef;
	private float mRcv;
	private float mRange;
	private float mCritical;
	private float mCriticalDamage;

	public RaceBuff(Coins.Race target, float hp, float atk, float def, float rcv, float range, float critical, float criticalDamage, List<int> passiveID)
	{
		mTarget = target;
		mHp = hp;
		mAtk = atk;
		mDef = def;
		mRcv = rcv;
		mRange = range;
		mCritical = critical;
		mCriticalDamage = criticalDamage;
		mPassiveID = passiveID;
	}

	public override void InstallCaptainSkill()
	{
		foreach (Heros hero in team)
		{
			if (hero.race == mTarget)
			{
				buff(hero, mHp, mAtk, mDef, mRcv, mRange, mCritical, mCriticalDamage);
			}
		}
	}
}
