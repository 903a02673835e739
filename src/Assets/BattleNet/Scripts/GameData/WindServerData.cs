using CodeStage.AntiCheat.ObscuredTypes;

public class WindServerData
{
	public ObscuredFloat x;
	public ObscuredFloat y;
	public ObscuredInt round;

	public WindServerData(float x, float y, int round)
	{
		this.x = x;
		this.y = y;
		this.round = round;
	}
}
