/*
 * Serves battle assets from one shared scene object. Property getters load effect prefabs, range
 * markers and textures from fixed resource paths through Common. The Get methods either clone
 * those assets with Instantiate or hand back Common.GetPrefab results, choosing the path by attack
 * type, element or skill shape. A second role is a face cache, characterFaceDict, keyed by
 * character id. The preload methods fill it from stage, wave, prop and hunter data before GetFace
 * reads it. GetInstance and Awake together keep the shared instance reachable.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneResources : MonoBehaviour
{
	private const string HERO_INGAME_HURT_PIC_PATH = "hurt";
	private const string HERO_INGAME_NORMAL_PIC_PATH = "normal";

	/// <summary>
	/// Set by Awake, so it holds whichever instance woke last, including one created by
	/// GetInstance.
	/// </summary>
	private static SceneResources mInstance;

	/// <summary>
	/// Each value is a two-entry list built by PreloadCharacterImage(int), with the normal battle
	/// asset at index 0 and the hurt asset at index 1. It stays null until a preload method runs.
	/// </summary>
	public Dictionary<int, List<HeroBattle_TextureRawBundle> > characterFaceDict;

	/// <summary>
	/// Builds a host GameObject on first use; AddComponent runs Awake on the new component, which
	/// also stores it in mInstance. Unity's overloaded null check treats a destroyed instance as
	/// null, so a fresh one is built after the old one is destroyed.
	/// </summary>
	public static SceneResources GetInstance()
	{
		if (mInstance == null) {
			mInstance = new GameObject ("SceneResources").AddComponent<SceneResources>();
		}
		return mInstance;
	}



	public SceneResources(){
		
	}
	/// <summary>
	/// 獲取靈魂石
	/// </summary>
	/// <value>The soul point.</value>
	public Transform SoulPoint{
		// Each access calls Common.GetResources again, since nothing in this class keeps the
		// loaded asset; every property below works the same way.
		get{
			return Common.GetResources("EffectsFX/Prefabs/SoulPoint_2");
		}
	}

	public Transform SoulPoint_minigameScore{
		get{
			return Common.GetResources("EffectsFX/Prefabs/SoulPoint_MinigameScore");
		}
	}


	public Transform ComboTailPrefab{
		get{
			return Common.GetResources("EffectsFX/Prefabs/BattleFX_combo/Combo_Trails");
		}
	}

	public Transform BombPrefab{
		get{
			return Common.GetResources("Props/Bomb");
		}
	}

	public Transform WindPrefab{
		get{
			return Common.GetResources("EffectsFX/Prefabs/BattleStage/Wind");
		}
	}
	
	public Transform movingParticle{
		get{
			return Common.GetResources("EffectsFX/Prefabs/move_ain");
		}
	}

	public Transform rangeMeleeDisplay{
		get{
			return Common.GetResources("AttackRange/HeroMeleeRange");
		}
	}

	public Transform rangeRangeDisplay{
		get{
			return Common.GetResources("AttackRange/HeroRangeRange");
		}
	}

	public Transform rangeMageDisplay{
		get{
			return Common.GetResources("AttackRange/HeroMageRange");
		}
	}

	public Transform rangeFanDisplay{
		get{
			return Common.GetResources("AttackRange/HeroFanRange");
		}
	}
	public Transform rangeAdvanDisplay{
		get{
			return Common.GetResources("AttackRange/HeroAdvanRange");
		}
	}
	public Transform rangeAdvanDisplayArcher{
		get{
			return Common.GetResources("AttackRange/HeroAdvanRangeArcher");
		}
	}

	public Transform rangeMeleeMonsterDisplay{
		get{
			return Common.GetResources("AttackRange/MonsterMeleeRange");
		}
	}

	public Transform rangeRangeMonsterDisplay{
		get{
			return Common.GetResources("AttackRange/MonsterRangeRange");
		}
	}

	public Transform rangeMageMonsterDisplay{
		get{
			return Common.GetResources("AttackRange/MonsterMageRange");
		}
	}
	public Transform superSkillDisplay_Fan{
		get{
			return Common.GetResources("AttackRange/NewSuperSkillDisplay_Fan");
		}
	}
	public Transform superSkillDisplay_Circle{
		get{
			return Common.GetResources("AttackRange/NewSuperSkillDisplay_Circle");
		}
	}
	public Transform monsterSuperSkillDisplay_Rectangle{
		get{
			return Common.GetResources("AttackRange/SuperSkillDisplay_Rect");
		}
	}
	public Transform superSkillDisplay_Rectangle_S{
		get{
			return Common.GetResources("AttackRange/NewSuperSkillDisplay_Rect_S");
		}
	}
	public Transform superSkillDisplay_Rectangle_M{
		get{
			return Common.GetResources("AttackRange/NewSuperSkillDisplay_Rect_M");
		}
	}
	public Transform superSkillDisplay_Rectangle_L{
		get{
			return Common.GetResources("AttackRange/NewSuperSkillDisplay_Rect_L");
		}
	}
	public Transform monsterSuperSkillDisplay_Circle{
		get{
			return Common.GetResources("AttackRange/superSkillDisplay_Circle");
		}
	}
	public Transform monsterSuperSkillDisplay_Fan{
		get{
			return Common.GetResources("AttackRange/SuperSkillDisplay_Fan");
		}
	}



	public Transform HeroSpawnPrefab{
		get{
			return Common.GetResources ("EffectsFX/Prefabs/Appear");
		}
	}

	public Transform HeroCollisionPrefab{
		get{
			return Common.GetResources ("EffectsFX/Prefabs/Strike");
		}
	}

	public Transform bindEffect{
		get{
			return Common.GetResources ("EffectsFX/Prefabs/BattleStatus/Status_Bind");
		}
	}

	public Transform aimEffect{
		get{
			return Common.GetResources ("EffectsFX/Prefabs/BossSkill_Char0015/fx_char0015_target");
		}
	}
	
	public Transform aimEffect2{
		get{
			return Common.GetResources ("EffectsFX/Prefabs/BossSkill_Char0015/fx_char0015_target2");
		}
	}
	
	public Transform aimEffect_team{
		get{
			return Common.GetResources ("EffectsFX/Prefabs/BossSkill_Char0015/fx_char0015_target_team");
		}
	}
	
	public Transform aimEffect2_team{
		get{
			return Common.GetResources ("EffectsFX/Prefabs/BossSkill_Char0015/fx_char0015_target2_team");
		}
	}

	public Transform bulletHitEffect{
		get{
			return Common.GetResources ("EffectsFX/Prefabs/BossSkill_Char0015/fx_ShootHurt");
		}
	}


	public Transform healEffect{
		get{
			return Common.GetResources ("EffectsFX/Prefabs/BossSkill_Char0013/fx_char0013_heal");
		}
	}

	public Transform buffEffect{
		get{
			return Common.GetResources ("EffectsFX/Prefabs/BossSkill_Char0017/fx_char0017_atkUp");
		}
	}

	public Transform burningEffect{
		get{
			return Common.GetResources ("EffectsFX/Prefabs/BattleStatus/Status_Burn");
		}
	}


	/// <summary>
	/// Texture getters use Common.GetTexture and return a Texture rather than a Transform.
	/// </summary>
	public Texture SuperSkillRangeRect_S{
		get{
			return Common.GetTexture("Textures/AttackRange/rangeStraight_S");
		}
	}

	public Texture SuperSkillRangeRect_M{
		get{
			return Common.GetTexture("Textures/AttackRange/rangeStraight_M");
		}
	}

	public Texture SuperSkillRangeRect_L{
		get{
			return Common.GetTexture("Textures/AttackRange/rangeStraight_L");
		}
	}
	
	public Texture SuperSkillRangeFan_S{ 
		get{
			return Common.GetTexture("Textures/AttackRange/rangeFan_S");
		}
	}
	
	public Texture SuperSkillRangeFan_M{ 
		get{
			return Common.GetTexture("Textures/AttackRange/rangeFan_M");
		}
	}

	public Texture SuperSkillRangeFan_L{ 
		get{
			return Common.GetTexture("Textures/AttackRange/rangeFan_L");
		}
	}

	/// <summary>
	/// The S, M and L monster rectangle getters all load the same rangeStraight_monster texture,
	/// while each monster fan size has its own texture.
	/// </summary>
	public Texture monsterSkillRangeRect_S {
		get{
			return Common.GetTexture("Textures/AttackRange/rangeStraight_monster");
		}
	}
	
	public Texture monsterSkillRangeRect_M {
		get{
			return Common.GetTexture("Textures/AttackRange/rangeStraight_monster");
		}
	}
	
	public Texture monsterSkillRangeRect_L {
		get{
			return Common.GetTexture("Textures/AttackRange/rangeStraight_monster");
		}
	}
	
	public Texture monsterSkillRangeFan_S{ 
		get{
			return Common.GetTexture("Textures/AttackRange/rangeFan_S_monster");
		}
	}
	
	public Texture monsterSkillRangeFan_M{ 
		get{
			return Common.GetTexture("Textures/AttackRange/rangeFan_M_monster");
		}
	}
	
	public Texture monsterSkillRangeFan_L{ 
		get{
			return Common.GetTexture("Textures/AttackRange/rangeFan_L_monster");
		}
	}
	public Texture monsterSkillRangeCircle { 
		get{
			return Common.GetTexture("Textures/AttackRange/monsterRangeCircle 1");
		}
	}
										
	public Transform dropSeed{ 
		get{
			return Common.GetResources("Seeds/DropSeed");
		}
	}	

	public Transform coinDrop{
		get{
			return Common.GetResources("EffectsFX/Prefabs/Coin_drop");
		}
	}	
	public Transform chestDrop{
		get{
			return Common.GetResources("EffectsFX/Prefabs/BattleStage/Prefabs/Chest_drop");
		}
	}	


	/// <summary>
	/// Runs both for an instance placed in the scene and for one added by GetInstance, and in
	/// either case the newest instance replaces the static reference.
	/// </summary>
	void Awake()
	{
		mInstance = this;
	}


	public Transform GetBindEffect()
	{
		// Instantiate clones the prefab returned by the bindEffect getter, so each call yields a
		// new scene object that stays until destroyed. The Get*Effect methods below do the same
		// for their own prefabs.
		return (Transform)Instantiate( bindEffect );	
	}	


	public Transform GetAimEffect()
	{
		return (Transform)Instantiate( aimEffect );	
	}	
	
	public Transform GetAimEffect2()
	{
		return (Transform)Instantiate( aimEffect2 );	
	}	
	
	public Transform GetAimEffect_team()
	{
		return (Transform)Instantiate( aimEffect_team );	
	}	
	
	public Transform GetAimEffect2_team()
	{
		return (Transform)Instantiate( aimEffect2_team );	
	}	

	public Transform GetBulletHitEffect()
	{
		return (Transform)Instantiate( bulletHitEffect );	
	}

	public Transform GetHealEffect()
	{
		return (Transform)Instantiate( healEffect );	
	}
	
	public Transform GetBuffEffect()
	{
		return (Transform)Instantiate( buffEffect );	
	}	

	public Transform GetBurningEffect()
	{
		return (Transform)Instantiate( burningEffect );	
	}	
	
	/// <summary>
	/// Unlike the Get*Effect methods, the magic-circle getters return Common.GetPrefab's result
	/// directly and call no Instantiate here.
	/// </summary>
	public Transform GetHealCircle(){
		Transform maticCircle = Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_heal");
		return maticCircle;
	}
	

	public Transform GetAttackCircle(){

		Transform maticCircle = Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_atk");
		return maticCircle;
	}	

	public Transform GetFlowerPowderCircle()
	{
		Transform maticCircle = Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_flower");
		return maticCircle;
	}

	public Transform GetBugCircle()
	{
		Transform maticCircle = Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_infection");
		return maticCircle;
	}

	public Transform GetDebugCircle()
	{
		Transform maticCircle = Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_del_infection");
		return maticCircle;
	}

	public Transform GetRandomAttackCircle(){
		
		Transform maticCircle = Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_atk2");
		return maticCircle;
	}	


	public Transform GetRandomHealFullCircle(){
		
		return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_ranbom_heal_full");
	}	

	
	public Transform GetRandomSpFullCircle(){
		
		return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_ranbom_sp_full");
	}	
	public Transform getMoonWomanAtkCircle(){
		return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/MonsterMagicCircle_MoonWomanAttackUp");
	}
	
	public Transform getMoonWomanHealingCircle(){
		return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/MonsterMagicCircle_MoonWomanHealing");
	}
	public Transform getSixStarSuperCircle(){
		Transform maticCircle = Common.GetPrefab("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/skillWaterMagicCircle6star");
		return maticCircle;
	}
	public Transform getSixStarCircleProps(){
		Transform maticCircle = Common.GetPrefab("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/skillWoodMagicCircle6star");
		return maticCircle;
	}
	public Transform getPullCircle(){
		return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_pull");
	}

	public Transform getPushCircle(){
		return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_push");
	}	

	public Transform getCommonAttackCircle(){
		return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_commonAttack");
	}	


	/// <summary>
	/// Maps the element to its magicCircle_dmg_ prefab; for example, FIRE loads
	/// magicCircle_dmg_fire. Any element outside the five cases leaves the switch and returns null,
	/// so callers must check the result.
	/// </summary>
	public Transform getAttackUpHealingCircle(Nature.Element element){
		switch(element){
			case Nature.Element.WATER:
				return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_dmg_water");
				break;
				
			case Nature.Element.FIRE:
				return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_dmg_fire");
				break;
				
			case Nature.Element.WOOD:
				return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_dmg_wood");
				break;
				
			case Nature.Element.LIGHT:
				return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_dmg_light");
				break;
				
			case Nature.Element.DARK:
				return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_dmg_dark");
				break;
		}		
		return null;
	}		

	/// <summary>
	/// Uses the same element mapping as getAttackUpHealingCircle but with the magicCircle_def_
	/// prefabs; unmatched elements return null.
	/// </summary>
	public Transform getDamageDownHealingCircle(Nature.Element element){
		switch(element){
			case Nature.Element.WATER:
				return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_def_water");
				break;

			case Nature.Element.FIRE:
				return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_def_fire");
				break;

			case Nature.Element.WOOD:
				return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_def_wood");
				break;

			case Nature.Element.LIGHT:
				return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_def_light");
				break;

			case Nature.Element.DARK:
				return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_def_dark");
				break;
		}		
		return null;
	}		
	/// <summary>
	/// Returns the magicCircle_WoodAtk prefab for every element value.
	/// </summary>
	public Transform getCactusCircle(Nature.Element element){
		return Common.GetPrefab("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_WoodAtk");
	}


	/// <summary>
	/// Clones the movingParticle prefab and returns the ParticleSystem on the clone's root rather
	/// than its Transform, so callers reach the clone through that component.
	/// </summary>
	public ParticleSystem GetMovingParticle(){
		
		Transform newTransform = (Transform)Instantiate( movingParticle );		
		ParticleSystem newParticle = newTransform.GetComponent<ParticleSystem>();
		
		return newParticle;		
	}

	public Transform  GetBomb(){
		Transform newTransform = (Transform)Instantiate( BombPrefab );		
		return newTransform;		
	}
	
	public Transform GetWind(){
		Transform newTransform = (Transform)Instantiate( WindPrefab );		
		return newTransform;		
	}
	
	/// <summary>
	/// Picks the hero range marker by attack type: MELEE, RANGE and MAGE each have a prefab, and
	/// any other type falls back to the melee one.
	/// </summary>
	public Transform GetRange(Coins.AttackType theAttackType,Heros theHero){
		
		Transform newTransform;		
		if(theAttackType == Coins.AttackType.MELEE){
			newTransform = (Transform)Instantiate( rangeMeleeDisplay );
		}else if(theAttackType == Coins.AttackType.RANGE){
			newTransform = (Transform)Instantiate( rangeRangeDisplay );
		}else if(theAttackType == Coins.AttackType.MAGE){
			newTransform = (Transform)Instantiate( rangeMageDisplay );
		}else{
			newTransform = (Transform)Instantiate( rangeMeleeDisplay );
		}
		return newTransform;
	}

	public Transform getRangeFan(Heros theHero){
		return (Transform)Instantiate( rangeFanDisplay );
	}

	
	public Transform getRangeAdvan(Heros theHero){
		return (Transform)Instantiate( rangeAdvanDisplay );
	}

	public Transform getRangeAdvanArcher(Heros theHero){
		return (Transform)Instantiate( rangeAdvanDisplayArcher );
	}

	
	/// <summary>
	/// HeroNpc monsters share the hero range markers, and every other monster uses the monster
	/// markers. Both branches fall back to melee for any type other than MELEE, RANGE or MAGE.
	/// </summary>
	public Transform GetRange(Coins.AttackType theAttackType,Monster theMonster){
		Transform newTransform;	
		if(theMonster is HeroNpc){
			if(theAttackType == Coins.AttackType.MELEE){
				newTransform = (Transform)Instantiate( rangeMeleeDisplay );
			}else if(theAttackType == Coins.AttackType.RANGE){
				newTransform = (Transform)Instantiate( rangeRangeDisplay );
			}else if(theAttackType == Coins.AttackType.MAGE){
				newTransform = (Transform)Instantiate( rangeMageDisplay );
			}else{
				newTransform = (Transform)Instantiate( rangeMeleeDisplay );
			}
		}else{
			if(theAttackType == Coins.AttackType.MELEE){
				newTransform = (Transform)Instantiate( rangeMeleeMonsterDisplay );
			}else if(theAttackType == Coins.AttackType.RANGE){
				newTransform = (Transform)Instantiate( rangeRangeMonsterDisplay );
			}else if(theAttackType == Coins.AttackType.MAGE){
				newTransform = (Transform)Instantiate( rangeMageMonsterDisplay );
			}else{
				newTransform = (Transform)Instantiate( rangeMeleeMonsterDisplay );
			}
		}
		return newTransform;
	}
	/// <summary>
	/// With no unit to inspect, this overload always uses the monster markers, with the same melee
	/// fallback.
	/// </summary>
	public Transform GetRange(Coins.AttackType theAttackType){
		Transform newTransform;	
		if(theAttackType == Coins.AttackType.MELEE){
			newTransform = (Transform)Instantiate( rangeMeleeMonsterDisplay );
		}else if(theAttackType == Coins.AttackType.RANGE){
			newTransform = (Transform)Instantiate( rangeRangeMonsterDisplay );
		}else if(theAttackType == Coins.AttackType.MAGE){
			newTransform = (Transform)Instantiate( rangeMageMonsterDisplay );
		}else{
			newTransform = (Transform)Instantiate( rangeMeleeMonsterDisplay );
		}
		
		return newTransform;
	}

	/// <summary>
	/// FAN and CIRCLE ignore range, while RECTANGLE and RECTANGLEANDCIRCLE share one size switch;
	/// for example, RECTANGLEANDCIRCLE with MIDDLE gives the Rect_M marker. A size other than
	/// SMALL, MIDDLE or BIG, or any other shape type, returns null.
	/// </summary>
	public Transform GetSkillRange(SuperSkillRangeType superSkillRangeType,SuperSkillRange range)
	{
		switch(superSkillRangeType){
		case SuperSkillRangeType.FAN:
			return (Transform)Instantiate( superSkillDisplay_Fan );
			break;
		case SuperSkillRangeType.CIRCLE:
			return (Transform)Instantiate( superSkillDisplay_Circle );
			break;
		case SuperSkillRangeType.RECTANGLE:
		case SuperSkillRangeType.RECTANGLEANDCIRCLE:
			switch(range){
			case SuperSkillRange.SMALL:
				return (Transform)Instantiate( superSkillDisplay_Rectangle_S );
				break;			
			case SuperSkillRange.MIDDLE:
				return (Transform)Instantiate( superSkillDisplay_Rectangle_M );
				break;			
			case SuperSkillRange.BIG:
				return (Transform)Instantiate( superSkillDisplay_Rectangle_L );
				break;			
			}
			break;			
		}
		
		return null;
	}

	/// <summary>
	/// The monster version has a single rectangle marker and no size argument. RECTANGLEANDCIRCLE
	/// and any other unlisted type return null.
	/// </summary>
	public Transform GetSkillRange_Monster(SuperSkillRangeType superSkillRangeType)
	{
		switch(superSkillRangeType){
		case SuperSkillRangeType.FAN:
			return (Transform)Instantiate( monsterSuperSkillDisplay_Fan );
			break;
		case SuperSkillRangeType.CIRCLE:
			return (Transform)Instantiate( monsterSuperSkillDisplay_Circle );
			break;
		case SuperSkillRangeType.RECTANGLE:
			return (Transform)Instantiate( monsterSuperSkillDisplay_Rectangle );
			break;	
		}
		
		return null;
	}    
    
	/// <summary>
	/// Indexes the two-entry list that PreloadCharacterImage(int) stored, where index 0 is normal
	/// and 1 is hurt, so faceType must cast to one of those. Ids never loaded return null, but
	/// characterFaceDict itself must already exist, and only the preload methods create it.
	/// </summary>
	public HeroBattle_TextureRawBundle GetFace(int characterId,CoinsDisplayControl.FaceType faceType)
	{
		if( !characterFaceDict.ContainsKey(characterId) ){
			return null;
		}
		return characterFaceDict[characterId][(int)faceType];
	}
	

	/// <summary>
	/// Creates the cache on demand and loads each id only once. A repeated id hits ContainsKey and
	/// is skipped, so the list-based callers can pass duplicates.
	/// </summary>
	public void PreloadCharacterImage(int characterId)
	{
		if (characterFaceDict == null) {
			characterFaceDict = new Dictionary<int, List<HeroBattle_TextureRawBundle> >();
		}

		if( !characterFaceDict.ContainsKey(characterId) ){

			List<HeroBattle_TextureRawBundle> aFaceRawList = new List<HeroBattle_TextureRawBundle>();
			// The order of these two Adds matters, because GetFace reads index 0 as the normal
			// asset and index 1 as the hurt asset.
			aFaceRawList.Add(UIHeroData.GetBattleNormalAsset(characterId));
			aFaceRawList.Add(UIHeroData.GetBattleHurtAsset(characterId));	
			
			characterFaceDict.Add(characterId,aFaceRawList);			
		}
	}

	/// <summary>
	/// Starts from a new, empty dictionary, dropping any faces cached earlier, then collects the
	/// stage hero ids of every non-null user. It ends by passing that list to
	/// PreloadCharacterImage(List), which adds the StageDataLoader heroes, wave enemies and prop
	/// characters before loading them all.
	/// </summary>
	public void PreloadCharacterImage_Hunter(HunterGameData hunterGameData)
	{
		List<int> HeroIdList = new List<int>();
		characterFaceDict = new Dictionary<int, List<HeroBattle_TextureRawBundle> >();
		
		for (int i = 0; i < hunterGameData.users.Count; i ++) 
		{
			if(hunterGameData.users[i] == null)
				continue;
			HunterUserData user = hunterGameData.users[i];

			for (int j = 0; j < user.stageHero.Count; j ++) 
			{
				HeroIdList.Add((int)user.stageHero[j].cardNo);

				//六星技能的獨特判斷
				SuperSkillData superSkillData = SuperSkillDefine.GetSuperSkillData(user.stageHero[j].superskill);

				// For SUMMON, SIX_STAR_MOVEAGAIN and SIX_STAR_LIGHTING_SABER statuses, remain is
				// used as a character id and that character's faces are loaded at once. The
				// continue skips every other status type.
				if(superSkillData.statusList != null){
					for (int k = 0; k < superSkillData.statusList.Count; k ++) {
						if (superSkillData.statusList[k].statusType != SuperSkillStatusType.SUMMON &&
						    superSkillData.statusList[k].statusType != SuperSkillStatusType.SIX_STAR_MOVEAGAIN &&
						    superSkillData.statusList[k].statusType != SuperSkillStatusType.SIX_STAR_LIGHTING_SABER)
							continue;
						this.PreloadCharacterImage(superSkillData.statusList[k].remain);
					}
				}
			}
		}
		
		PreloadCharacterImage(HeroIdList);
	}

	/// <summary>
	/// Gathers ids from the current stage data and loads each one. A list passed in is extended in
	/// place with the stage heroes, and with no argument a new list is used. Hero ids load first,
	/// then monster ids from waves and prop spawn points.
	/// </summary>
	public void PreloadCharacterImage( List<int> HeroIdList = null )
	{
		if (HeroIdList == null) {
			HeroIdList = new List<int> ();
		}
		
		if (characterFaceDict == null) {
			characterFaceDict = new Dictionary<int, List<HeroBattle_TextureRawBundle> >();
		}
		
		List<int> playerHeroIdList = new List<int>();
		List<int> monsterHeroIdList = new List<int> ();
		
		
		foreach( BattleHeroServerData aHero in StageDataLoader.GetInstance().GetGameData().heroesList ){

			// Null entries and card number 0 are skipped, so empty slots never reach the loader.
			if( aHero == null || (int)aHero.cardNo == 0 ){
				continue;
			}
			HeroIdList.Add( (int)aHero.cardNo );


			//六星技能的獨特判斷
			SuperSkillData superSkillData = SuperSkillDefine.GetSuperSkillData(aHero.superskill);
			// Applies the same six-star rule as the hunter path, so characters named by remain
			// load right away, ahead of the collected ids.
			if(superSkillData.statusList != null){
				for (int i = 0; i < superSkillData.statusList.Count; i ++) {
					if (superSkillData.statusList[i].statusType != SuperSkillStatusType.SUMMON &&
						superSkillData.statusList[i].statusType != SuperSkillStatusType.SIX_STAR_MOVEAGAIN &&
						superSkillData.statusList[i].statusType != SuperSkillStatusType.SIX_STAR_LIGHTING_SABER)
						continue;
					this.PreloadCharacterImage(superSkillData.statusList[i].remain);
				}
			}

		}
		
		foreach( WaveServerData aWave in StageDataLoader.GetInstance().GetGameData().waves ){
			foreach( EnermyServerData anEnermy in aWave.enermyList ){
				monsterHeroIdList.Add( (int)anEnermy.monsterNo );
			}			
		}
		
		List<PropsServerData> spawnPointList =  StageDataLoader.GetInstance().GetGameData().propsSpawnpoint;
		for (int i = 0; i < spawnPointList.Count; i++) 
		{
			// Common.getIntByKey returns -1 when param has no charNo key, so only props that name
			// a character add an id; for example, a param without charNo yields -1 and is skipped.
			int haveCharNo = Common.getIntByKey(spawnPointList[i].param, "charNo",-1);
			if (haveCharNo!=-1) 
			{
				monsterHeroIdList.Add(haveCharNo);	
			}
		}
		
		
		// Duplicates across the two lists, or with the six-star preloads, do no harm, because
		// PreloadCharacterImage(int) checks ContainsKey first.
		foreach( int aHeroId in HeroIdList ){			
			PreloadCharacterImage(aHeroId);	
		}
		
		foreach( int aHeroId in monsterHeroIdList ){			
			PreloadCharacterImage(aHeroId);	
		}
	}

	/// <summary>
	/// Adds one id to the existing cache without clearing it, unlike PreloadCharacterImage_Hunter.
	/// </summary>
	public void PreloadSingleCharacterImage(int heroID)
	{
		PreloadCharacterImage (heroID);
	}
		
}
