/// <summary>The defaults of a kind of prop.</summary>
public class PropsTypeServerData
{
	public Stage.PropsType type;
	public float hp;

	/// <summary>
	/// Stores both values as given; hp is not checked or clamped here.
	/// </summary>
	public PropsTypeServerData(Stage.PropsType type, float hp)
	{
		this.type = type;
		this.hp = hp;
	}
}
