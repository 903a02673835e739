/*
 * Fires one shot from the cannon whenever a coin hits it, aimed away from that coin, and damages
 * the first boss or boss part found along that line. Fire guards with collised and starts the
 * AllRoundCannonAction coroutine, which calls raycastObject to fill boss and bossPart, moves the
 * bullet one unit per frame toward each found target, applies damage, and clears collised only
 * once the bullet has left the map edge.
 */
using UnityEngine;
using System.Collections;

public class Props_AllRoundCannon : Props {
	public Transform bullet;
	public Transform fireDirection;
	public Transform directPlane;
	public Animation anim;
	public bool collised;
	private Transform hero;
	protected PropsAttackObject propsHpObject;

	private CommonBoss boss;
	private HunterBossPart bossPart;
	private int countDamage;

	public override void setup (PropsServerData propsData)
	{
		base.setup (propsData);
		setupBattleObject();
		// An atk of 0 means damage is taken as a fraction of the target's max HP instead of a
		// fixed amount.
		atk = getIntParam(KEY_atk, 0);
		countDamage = getIntParam(KEY_countDamage, 3);
	}

	private void setupBattleObject(){
		// Registering the attack object in heroCanAttackList is what lets heroes target the
		// cannon.
		propsHpObject = gameObject.AddComponent<PropsAttackObject>();
		propsHpObject.setup(this);
		propsController.heroCanAttackList.Add(propsHpObject);
	}

	protected override void setColliderRidius(float scale){
		CircleCollider2D circle = GetComponent<CircleCollider2D>();
		if(circle != null){
			circle.radius = scale;
		}
	}
	
	private IEnumerator AllRoundCannonAction()
	{
		anim.Play("Props_hunting360_anim");
		bullet.position = transform.position;
		bullet.gameObject.SetActive(true);
		// The vector runs from the hero to the cannon, so the shot travels away from the coin that
		// struck it.
		Vector2 dir = (transform.position - hero.position).normalized;
		// Atan2 yields -180..180, so the result is brought into 0..360; for dir (1,0): 0 - 90 =
		// -90, which becomes 270.
		float theAngle = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg - 90f;
		if(theAngle > 360){
			theAngle -= 360;
		} else if(theAngle < 0){
			theAngle += 360;
		}
		bullet.rotation = Quaternion.Euler(0f, 0f, theAngle);
		fireDirection.rotation = Quaternion.Euler(0f, 0f, theAngle);
		directPlane.rotation = Quaternion.Euler(0f, 0f, theAngle);
		// The map height is used as the ray length, so targets up to that distance along dir are
		// found.
		raycastObject(transform.position, dir, tempSceneController.mTileMapEdge.bounds.size.y);
		float damage = 0;
		if(boss != null){
			float dis = Vector2.Distance(boss.transform.position, transform.position);
			while(Vector2.Distance(transform.position, bullet.position) < dis){
				Vector3 pos = new Vector3(dir.x, dir.y, 0);
				bullet.position += pos;
				yield return 0;
			}
			bullet.gameObject.SetActive(false);
			attackEffectController.playPropsCannonHitEffect(boss.transform.position);
			// Example: with atk 0, maxHP 900 and countDamage 3, each shot deals 300, so three
			// shots destroy the target.
			damage = atk != 0 ? atk : (float)boss.maxHP / countDamage;
			boss.PropsDamage (damage, DamageText.DamageType.PROPS, Nature.Element.NO, this, true, false);
			boss.PlayHurtAnimation();
			boss = null;
		}
		if(bossPart != null){
			float dis = Vector2.Distance(bossPart.transform.position, transform.position);
			while(Vector2.Distance(transform.position, bullet.position) < dis){
				Vector3 pos = new Vector3(dir.x, dir.y, 0);
				bullet.position += pos;
				yield return 0;
			}
			bullet.gameObject.SetActive(false);
			attackEffectController.playPropsCannonHitEffect(bossPart.transform.position);
			damage = atk != 0 ? atk : (float)bossPart.maxHP / countDamage;
			bossPart.PropsDamage (damage, DamageText.DamageType.PROPS, Nature.Element.NO, this, true, false);
			bossPart.PlayHurtAnimation();
			bossPart = null;
		}
		// Both fields are already null after a hit, so this loop also runs then, carrying the
		// hidden bullet to the edge before the next Fire is accepted.
		if(boss == null && bossPart == null){
			while(tempSceneController.InsideEdge(tempSceneController.mTileMapEdge.points, bullet.position)){
				Vector3 pos = new Vector3(dir.x, dir.y, 0);
				bullet.position += pos;
				yield return 0;
			}
			bullet.gameObject.SetActive(false);
		}
		collised = false;
	}

	public void Fire(Coins from){
		// Only one shot can be in flight; further hits are ignored until the coroutine resets
		// collised.
		if(collised){
			return;
		}
		collised = true;
		hero = from.transform;
		StartCoroutine(AllRoundCannonAction());
	}
	
	private void raycastObject(Vector2 from, Vector2 dir, float dis){
		RaycastHit2D[] hits = Physics2D.RaycastAll(from, dir, dis);
		if(hits != null){
			// When several hits qualify, the later ones in the array overwrite boss or bossPart,
			// and each qualifying hit is sent to the camera.
			for (int i = 0; i < hits.Length; i++) {
				if(hits[i].transform.GetComponent<CommonBoss>() != null){
					CommonBoss _boss = hits [i].transform.GetComponent<CommonBoss> ();
					if (_boss.battleObjectType == BattleObject.BattleObjectType.BOSS) {
						boss = _boss;
						battleFieldCamera.propsAttack (this, hits [i].transform);
						continue;
					}
				}
				if(hits[i].transform.GetComponent<HunterBossPart>() != null){
					bossPart = hits [i].transform.GetComponent<HunterBossPart> ();
					battleFieldCamera.propsAttack (this, hits [i].transform);
				}
			}
		}
	}
}
