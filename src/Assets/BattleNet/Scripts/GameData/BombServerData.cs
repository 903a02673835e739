using CodeStage.AntiCheat.ObscuredTypes;

public class BombServerData
{
	public ObscuredFloat atk;
	public ObscuredFloat range;
	public ObscuredInt round;

	public BombServerData(float atk, float range, int round)
	{
		this.atk = atk;
		this.range = range;
		this.round = round;
	}
}
