using CodeStage.AntiCheat.ObscuredTypes;

public class ThurderServerData
{
	public ObscuredFloat damage;

	public ThurderServerData(float damage)
	{
		this.damage = damage;
	}
}
