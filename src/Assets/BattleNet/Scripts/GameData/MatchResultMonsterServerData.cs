/// <summary>A monster at the end of a stage: its numbers and whether it was killed.</summary>
public class MatchResultMonsterServerData
{
	public enum MonsterStatus
	{
		ALIVE,
		DEAD,
		KILLED,
	}

	public int id;
	public float hp;
	public int def;
	public int attack;
	public float cooldown;
	public float attackRange;
	public int monsterID;
	public Nature.Element element;
	public MonsterStatus status;

	public MatchResultMonsterServerData(int id, float hp, int def, int attack, float cooldown, float attackRange, int monsterID, Nature.Element element, MonsterStatus status)
	{
		this.id = id;
		this.hp = hp;
		this.def = def;
		this.attack = attack;
		this.cooldown = cooldown;
		this.attackRange = attackRange;
		this.monsterID = monsterID;
		this.element = element;
		this.status = status;
	}
}
