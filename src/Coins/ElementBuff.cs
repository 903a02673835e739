using System.Collections.Generic;

/// <summary>A captain skill that raises the stats of the team's heroes of one element.</summary>
public class ElementBuff : CaptainSkills
{
	private Nature.Element mTarget;

	public ElementBuff(Nature.Element target, float hp, float atk, float def, float rcv, float range, float critical, float criticalDamage, List<int> passiveID)
		: base(hp, atk, def, rcv, range, critical, criticalDamage, passiveID)
	{
		mTarget = target;
	}

	public override void InstallCaptainSkill()
	{
		buffTeam(hero => hero.element == mTarget || mTarget == Nature.Element.NO);
	}
}
