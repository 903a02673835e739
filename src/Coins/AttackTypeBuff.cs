using System.Collections.Generic;

/// <summary>A captain skill that raises the stats of the team's heroes of one type.</summary>
public class AttackTypeBuff : CaptainSkills
{
	private Coins.AttackType mTarget;

	public AttackTypeBuff(Coins.AttackType target, float hp, float atk, float def, float rcv, float range, float critical, float criticalDamage, List<int> passiveID)
		: base(hp, atk, def, rcv, range, critical, criticalDamage, passiveID)
	{
		mTarget = target;
	}

	public override void InstallCaptainSkill()
	{
		buffTeam(hero => hero.attackType == mTarget);
	}
}
