using System.Collections.Generic;

/// <summary>The setup of a monster a prop or another monster spawned (id -1), kept so a saved battle can spawn it again.</summary>
[System.Serializable]
public class SpawnMonsterData
{
	public int theid;
	public float searchDist;
	public float roundFactor;
	public int attack;
	public Coins.AttackType attackType;
	public float rangeFactor;
	public float rangeFactor2;
	public float theHP;
	public int theDef;
	public Nature.Element theElement;
	public int theSize;
	public int theCharacterID;
	public List<RewardServerDataData> rewardList;
	public float skillCDFactor;
	public bool amIBoss;
	public int theRecover;
	public float movement;
	public int theAI;
	public List<SkillServerDataData> pasSkill;
	public string param;
}
