/// <summary>The defaults of a kind of magic circle: how many turns it lasts, its value and range.</summary>
public class FunctionalAreaTypeServerData
{
	public int turns;
	public float value;
	public float range;

	public FunctionalAreaTypeServerData(int turns, float value, float range)
	{
		this.turns = turns;
		this.value = value;
		this.range = range;
	}
}
