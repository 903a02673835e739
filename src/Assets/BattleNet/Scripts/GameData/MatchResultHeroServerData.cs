/// <summary>A hero at the end of a stage.</summary>
public class MatchResultHeroServerData
{
	public int bagID;
	public int heroID;
	public Nature.Element element;
	public int friendUserID;
	public float hp;
	public float maxHP;
	public float attack;
	public float defence;
	public float recover;
	public float x;
	public float y;

	public MatchResultHeroServerData(int bagID, int heroID, Nature.Element element, int friendUserID, float hp, float maxHP, float attack, float defence, float recover, float x, float y)
	{
		this.bagID = bagID;
		this.heroID = heroID;
		this.element = element;
		this.friendUserID = friendUserID;
		this.hp = hp;
		this.maxHP = maxHP;
		this.attack = attack;
		this.defence = defence;
		this.recover = recover;
		this.x = x;
		this.y = y;
	}
}
