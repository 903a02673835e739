using CodeStage.AntiCheat.ObscuredTypes;

public class EnermyAttackRangeServerData
{
	public Coins.AttackType attackType;
	public ObscuredFloat range1;
	public ObscuredFloat range2;

	public EnermyAttackRangeServerData()
	{
	}

	public EnermyAttackRangeServerData(Coins.AttackType attackType, float range1, float range2)
	{
		this.attackType = attackType;
		this.range1 = range1;
		this.range2 = range2;
	}

	/// <summary>The reach of the attack: the outer range.</summary>
	public ObscuredFloat attackRange
	{
		get { return range1; }
	}

	public EnermyAttackRangeServerDataData WriteData()
	{
		EnermyAttackRangeServerDataData data = new EnermyAttackRangeServerDataData();
		data.mAttackType = (int)attackType;
		data.mAttackRange = range1;
		data.mRange1 = range1;
		data.mRange2 = range2;
		return data;
	}

	public void LoadData(EnermyAttackRangeServerDataData data)
	{
		attackType = (Coins.AttackType)data.mAttackType;
		range1 = data.mRange1;
		range2 = data.mRange2;
	}
}
