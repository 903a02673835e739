using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>One effect of a super skill (or of a passive that adds a status): its kind, rounds and values.</summary>
public class SuperSkillStatus
{
	public SuperSkillStatusType statusType;
	public int remain;
	public ObscuredFloat param;
	public Nature.Element element;
	public ObscuredFloat param2;
	public string param3 = string.Empty;
	public float Star6param1;
	public float Star6param2;
	public int Star6param3;
	public int Star6param4;
	public int status6star1;
	public int status6star2;

	public SuperSkillStatus()
	{
	}

	public SuperSkillStatus(SuperSkillStatusType statusType, int remain, float param = 0, Nature.Element element = Nature.Element.NO, float param2 = 0, string status = "", float statusTime = 0, float startTime = 0, int elementDamage = 0, int hitNum = 0, int reviveHp = 0, int statusValue = 0)
	{
		this.statusType = statusType;
		this.remain = remain;
		this.param = param;
		this.element = element;
		this.param2 = param2;
		param3 = status;
		Star6param1 = statusTime;
		Star6param2 = startTime;
		Star6param3 = elementDamage;
		Star6param4 = hitNum;
		status6star1 = reviveHp;
		status6star2 = statusValue;
	}
}
