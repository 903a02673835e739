/*
 * A boss that fires a rectangular charged shot at the hero nearest to it, and can deal extra
 * damage when other bosses of the same kind hit the same heroes. ReadySkill aims the rectangle at
 * the closest hero, adds a random offset, shows the range and plays the charge effects. BurstSkill
 * checks again which heroes are in range, fires, and starts HitHero and DamageHero, then ends the
 * round. The tar list holds this round's targets. It is public so that other instances can read it
 * while DamageHero counts targets they share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class KillerBee : Boss {
	public bool mixDamage;
	public bool Darkfairy;
	public List<Monster> monster = new List<Monster>();
	public List<KillerBee> bee = new List<KillerBee>();
	public List<BattleObject> tar = new List<BattleObject>();
	public int dmgC = 1;

	public override void setupBossParam( Dictionary<string,object> param ){
		base.setupBossParam (param);

		if ( param != null ){
			// The "mix" flag turns on shared-target damage bonus counting, and "DarkFairy" adds a
			// step-back move before aiming. Both default to false when the key is absent.
			mixDamage = Common.getBoolByKey( param , "mix" , false );
			Darkfairy = Common.getBoolByKey( param , "DarkFairy" , false );
		}
	}
	
	public override void StartSelfRound(){
		// Clears last round's targets so other bees compare only against this round's hits.
		tar = new List<BattleObject>();
		base.StartSelfRound();
	}
	
	protected override ObscuredFloat MonsterSkillSetUp(){
		skillLockHero = true;
		StartCoroutine(ReadySkill());
		// The value returned is the time the setup takes. The actual aiming runs in the coroutine
		// started above.
		return 2.7f;
	}
	protected IEnumerator ReadySkill(){
		
		if (Darkfairy) {
			Debug.Log ("dark action ");
			BattleUIController.getInstance ().setMonsterTurn (true);
			
			yield return new WaitForSeconds (0.5f);
		
			SearchCloestHero ();
		
			if (lockon != null) {
				BattleUIController.getInstance ().setMonsterTurn (true);
	
				yield return new WaitForSeconds (0.2f);
				Vector3 moveDir = lockon.transform.position - transform.position;
				Vector2 moveDir2 = new Vector2 (moveDir.x, moveDir.y);
				// Moves away from the hero found by SearchCloestHero, since the direction is
				// negated.
				StartCoroutine (MonsterMove (0.1f, moveDir2 * -1));
			} else {
				yield return new WaitForSeconds (0.2f);
			}
		
		}
		
		Heros aimHero = FindClosetHero();
		Vector3 dir = Vector3.zero;

		if(aimHero != null){
			dir = (aimHero.transform.position - transform.position).normalized;
		}
		
		// Turns the direction into a rotation measured from straight up. Aiming right, (1,0),
		// gives 0−90 = −90, which is wrapped to 270. With no hero found, dir is zero and
		// Atan2(0,0) = 0 also gives 270.
		float angle = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg - 90;
		if (angle > 360)
		{
			angle -= 360;
		}	
		else if (angle < 0)
		{
			angle += 360;
		}
		// Adds getRandomValue()*16−8 degrees to the aim, so a value of 0.5 leaves it unchanged.
		angle += (mBattleScene.getRandomValue()* 16 - 8);
		SetUpRangeDisplay(SuperSkillRangeType.RECTANGLE,angle,angle);
		showSkillRange(false);
		
		List<BattleObject> heroList = new List<BattleObject>();
		heroList = CheckObjectInRange_Rectangle(GetHeroInBattleObject ());
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this,heroList) * 2);
		
		
		BossSkillCharge.gameObject.SetActive(true);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Bee Skills/bee_boss_charge");
		
		yield return new WaitForSeconds(0.5f);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Bee Skills/boss_skill_bee_charge");
		yield return new WaitForSeconds(1f);
		showSkillRange(true);
		BossSkillCharge.gameObject.SetActive(false);
	}
	protected override IEnumerator BurstSkill(){
		// The targets are collected again at fire time, so heroes that moved after the preview are
		// judged by where they are now.
		List<BattleObject> attackList = CheckObjectInRange_Rectangle(GetHeroInBattleObject ());
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this,attackList));
		
		
		showSkillRange(false);
		
		// rangeAngle is expected to hold the angle passed to SetUpRangeDisplay, which rotates the
		// shot visual to match the preview.
		BossSkillAction.localRotation = Quaternion.Euler (0f, 0f, rangeAngle);
		BossSkillAction.gameObject.SetActive(true);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Bee Skills/boss_skill_bee_shot");
		
		StartCoroutine(HitHero(0.5f,attackList));
		StartCoroutine(DamageHero(1f,attackList));
		
		yield return new WaitForSeconds(2f);
		
		BossSkillCharge.gameObject.SetActive(false);
		BossSkillAction.gameObject.SetActive(false);
		
		ReleaseAllAim();
		yield return 0;
		EndSelfRound();
	}
	protected override IEnumerator DamageHero(float delayTime, List<BattleObject> targetList){
		yield return new WaitForSeconds(delayTime);
		// Publishes this shot's targets for other bees that resolve their damage later.
		tar = targetList;
		dmgC = 1;
		monster = TempSceneController.GetInstance().getActiveMonsterList();
		if (mixDamage) {
			for (int i = 0; i < monster.Count; i++) {
				// Bees are matched by the clone name of their instance, so only spawned copies
				// with that exact name count.
				if (monster[i].name == "KillerBee(Clone)") {
					bee.Add(monster[i] as KillerBee);
				}
			}
			for (int i = 0; i < bee.Count; i++) {
				// Skips the entry whose bee list is this instance's own list, which is this boss
				// itself. Every match of a target in another bee's tar list adds one to dmgC.
				if (bee [i].bee != bee) {
					Debug.Log ("find others " + i);
					for (int s = 0; s < tar.Count; s++) {
						Debug.Log (s + " this tar " + tar [s]);
						for (int b = 0; b < bee [i].tar.Count; b++) {
							Debug.Log (b + "  this tar " + bee [i].tar [b]);
							if (tar [s] == bee [i].tar [b]) {
								Debug.Log (" find same ");
								dmgC++;
							}
						}
					}
				}
			}
			Debug.Log ("this dmg c "+ dmgC);
		}
		for(int i = 0;i < targetList.Count;i++){
			float doDamage = Nature.ElementEffectDamage (this, targetList[i], attack);
			if (!ignoreDef) {
				// Squared damage is divided by five times the defence. For example, 100 damage
				// against 20 defence gives 10000/100 = 100.
				doDamage = doDamage * doDamage / (5f * (float)targetList [i].defence);
			}
			if (targetList [i].surival) {
				bool isBlock = false;
				if (targetList [i] is Coins) {
					isBlock = (targetList [i] as Coins).isBlock ();
					// Coins take half damage and may block.
					doDamage *= 0.5f;
				}
				// The multiplier 1+(dmgC−1) equals dmgC. Two shared hits make dmgC 3, so damage is
				// tripled.
				targetList [i].Attacked (this, (float)(doDamage * (1 + (dmgC - 1))), isBlock: isBlock, countCombo: true);
			}
		}
		dmgC = 1;
		// Resets the count and the bee list so the next shot starts counting from 1.
		bee = new List<KillerBee>();

	}
	
	protected IEnumerator HitHero(float delayTime, List<BattleObject> targetList){
		yield return new WaitForSeconds(delayTime);
		foreach(BattleObject hero in targetList){
			// Reuses the hit effect attached to the hero if one exists. Otherwise it takes a new
			// one and parents it under the hero's name so later searches find it.
			Transform hit = hero.transform.Find("Bullet_Hit");
			if(hit != null){
				hit.gameObject.SetActive(true);
			}else{
				hit = SceneResources.GetInstance().GetBulletHitEffect();
				hit.name = "Bullet_Hit";
				hit.transform.parent = hero.transform;
				hit.localPosition = new Vector3(0f,0f,0f);
			}
			AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_bullet_hurt");
			
			yield return new WaitForSeconds(0.1f);
		}
		
		yield return new WaitForSeconds(1f);
		// Hides the effects one second after the last target's hit.
		foreach(BattleObject hero in targetList){
			Transform hit = hero.transform.Find("Bullet_Hit");
			hit.gameObject.SetActive(false);
		}
	}
	protected override ObscuredBool FindHeroInSkillRange(BattleObject theObject){
		return CheckObjectInRange_Rectangle(theObject);
	}
	
	/// <summary>
	/// Empty override: touching this boss does not show its base.
	/// </summary>
	public override void onTouchShowBase (bool show)
	{
		
	}
}
