using System.Collections.Generic;

/// <summary>A captain skill that raises the stats of the team's heroes of one element.</summary>
public class ElementBuff : CaptainSkills
{
	private Nature.Element mTarget;
	private float mHp;
	private float mAtk;
	private float mDef;
	private float mRcv;
	private float mRange;
	private float mCritical;
	private float mCriticalDamage;

	public ElementBuff(Nature.Element target, float hp, float atk, float def, float rcv, float range, float critical, float criticalDamage, List<int> passiveID)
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
			if (hero.element == mTarget || mTarget == Nature.Element.NO)
			{
				buff(hero, mHp, mAtk, mDef, mRcv, mRange, mCritical, mCriticalDamage);
			}
		}
	}
}
