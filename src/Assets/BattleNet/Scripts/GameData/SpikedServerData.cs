using CodeStage.AntiCheat.ObscuredTypes;

public class SpikedServerData
{
	public ObscuredFloat damage;
	public ObscuredBool isAlwaysShow;

	public SpikedServerData(float damage, bool isAlwaysShow)
	{
		this.damage = damage;
		this.isAlwaysShow = isAlwaysShow;
	}
}
