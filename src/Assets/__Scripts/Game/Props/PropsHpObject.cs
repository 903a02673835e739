/// <summary>The hit part of an hp prop (a house to protect, a treasure to break).</summary>
public class PropsHpObject : PropsAttackObject
{
	public float type;
	public bool realDamage = true;

	/// <summary>Whether hits count now (the prop is switched on and standing).</summary>
	public bool getCanAttack()
	{
		return master != null && master.enable && surival;
	}

	/// <summary>Healed when broken (an hp prop that regenerates), it stands again.</summary>
	public override void Heal(float healPoint, bool showHealText = true)
	{
		if (!surival)
		{
			Revive(healPoint);
			return;
		}
		base.Heal(healPoint, showHealText);
	}
}
