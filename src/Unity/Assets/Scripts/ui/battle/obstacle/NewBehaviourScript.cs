/*
 * Declares private fields for a name, a prefab, fixed damage, base stats, critical and range
 * values, their buffs, round and turn counts, four target flags and an auto flag. No code here
 * reads or writes them.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {

	private string name;
	private string prefab;

	private float fixDamage;

	private float atk;
	private float def;
	private float rcv;
	private float hp;
	private float sp;
	
	private float cri;
	private float range;
	private float criDamage;
	
	private Coins.AttackType attackType;
	private Nature.Element element;

	private float atkBuff;
	private float defBuff;
	private float rcvBuff;
	private float hpBuff;
	private float spBuff;

	private float rangeBuff;
	private float criBuff;
	private float criDamageBuff;

	private int round;
	private int turn;

	private bool forHero;
	private bool forMonster;
	private bool forNeutral;
	private bool forObstacle;

	private bool auto;
}
