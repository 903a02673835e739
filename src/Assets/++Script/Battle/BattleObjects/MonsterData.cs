/// <summary>A monster's own part of its save: rounds left before it acts and whether it was revived.</summary>
[System.Serializable]
public class MonsterData
{
	public int mRemainRound;
	public bool revived;
}
