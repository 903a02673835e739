using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>A captain skill that lessens the damage the team takes from one element.</summary>
public class ElementShield : CaptainSkills
{
	private Nature.Element mElement;
	private float mFactor;

	public ElementShield(Nature.Element element, float factor, List<int> passiveID)
	{
		mElement = element;
		mFactor = factor;
		mPassiveID = passiveID;
	}

	public override ObscuredFloat CaptainSkillApplyBeforeDamage(Coins from, ObscuredFloat attackPoint)
	{
		if (from != null && (mElement == Nature.Element.NO || from.element == mElement))
		{
			return attackPoint * (1f - mFactor);
		}
		return attackPoint;
	}
}
