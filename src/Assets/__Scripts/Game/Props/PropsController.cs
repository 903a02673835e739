/*
 * Keeps the live props of a wave, builds them from server data, and steps them through each
 * round's move, attack and special phases. getInstance lazily creates a single scene object
 * holding the scene controller and camera. A round starts from heroPropStart, monsterPropsStart or
 * normalPropsStart; actionControl advances propsFlow, sets action to the prop count, and
 * dispatches every prop; each prop answers through reportOneEnd, and once the count reaches zero
 * the next phase begins, until COUNT reports the round's end back to the scene controller. The
 * remaining methods fan game events out to every prop in list order or search the list for one
 * prop's state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Stage;

public class PropsController : MonoBehaviour {
	/// <summary>
	/// Receives the props dropped by removeAllProps; they are deactivated there rather than
	/// destroyed.
	/// </summary>
	public List<Props> oldPropsList = new List<Props> ();
	public List<Props> propsList = new List<Props> ();
	/// <summary>
	/// Holds battle objects that heroes may strike, such as the attack object an all-round cannon
	/// registers for itself.
	/// </summary>
	public List<BattleObject> heroCanAttackList = new List<BattleObject>(); 
	public List<BattleObject> enemyCanAttackList = new List<BattleObject>(); 

	private GameObject tempRangeObject;
	private HpBar tempHpBar;
	/// <summary>
	/// Number of props still expected to report for the current phase; reset to propsList.Count on
	/// every phase change.
	/// </summary>
	private int action;
	private PropsRoundType propsRoundType;
	private enum PropsRoundType {
		HERO,
		MONSTER,
		NORMAL
	}
	private PropsFlow propsFlow;
	private enum PropsFlow {
		NO,
		MOVE,
		ATTACK,
		SPECIAL,
		COUNT	//the flowCount
	}

	private TempSceneController tempSceneController;
	private BattleFieldCamera battleFieldCamera;
	//=========================================================
	private static PropsController propsController;
	public static PropsController getInstance(){
		if(propsController == null){
			// The instance is created on first use, and the scene controller and camera are
			// captured once at that moment.
			propsController = new GameObject("PropsController").AddComponent<PropsController>();
			propsController.transform.localPosition = new Vector3(0, 0, 0);
			propsController.tempSceneController = TempSceneController.GetInstance();
			propsController.battleFieldCamera = BattleFieldCamera.getInstance();
		}
		return propsController;
	}
	//=========================================================
	public void setup(List<PropsServerData> propsData){
		// A null or empty list adds nothing, but afterSetup still runs for any props already in
		// propsList.
		if(propsData != null && propsData.Count > 0){
			for(int i=0 ; i<propsData.Count ; i++){
				add(propsData[i]);
			}
		}
		// afterSetup runs only after every prop exists, so a prop can look up others by id during
		// it.
		for(int i=0 ; i<propsList.Count ; i++){
			propsList[i].afterSetup();
		}
	}
	
	public void add(Props newProps){
		newProps.setup();
		propsList.Add(newProps);
	}
	
	public void add(PropsServerData propsData){
		// Props tagged for a hunter map are kept only on the matching wave; for example
		// hunterMapId 2 is built only when wave is 1.
		if(propsData.param != null && propsData.param.ContainsKey("hunterMapId")){
			int hunterMapId = (int)propsData.param["hunterMapId"];
			if(hunterMapId - 1 != tempSceneController.wave){
				return;
			}
		}
		
		Props newProps = null;
		// Each type instantiates its prefab and takes the matching component; types not listed
		// leave newProps null, so nothing is added to the list.
		switch(propsData.type){
		case PropsType.BUG_DAMAGE_CIRCLE:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_DamageCircle>();
			break;
		case PropsType.BUG_DAMAGE_CIRCLE_SWITCH:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_DamageCircleSwitch>();
			break;
		case PropsType.HP_OBJECT:
			// HP objects and HP damage props load fixed prefab names and ignore propsData.prefab.
			newProps = getPrefab("Props_HpObject").GetComponent<Props_HpObject>();
			break;
		case PropsType.MAGIC_CIRCLE:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_MagicCircle>();
			break;
		case PropsType.COLLIDE_TOWER_THUNDER:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_CollideTower_Thunder>();
			break;
		case PropsType.COLLIDE_TOWER_FROZEN:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_CollideTower_Frozen>();
			break;
		case PropsType.COLLIDE_TOWER_LAVA:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_CollideTower_Lava>();
			break;
		case PropsType.SPAWN_MONSTER:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_SpawnMonster>();
			break;
		case PropsType.peace:
			newProps = getPrefab(propsData.prefab).GetComponent<Props>();
			break;
		case PropsType.MOVE_BLOCK:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_MoveBlock>();
			break;
		case PropsType.MOVE_DOOR:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_MoveWall>();
			break;
		case PropsType.MOVE_DOOR_SWITCH:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_MoveWallSwitch>();
			break;
		case PropsType.MAGIC_CIRCLE_SWITCH:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_MagicCircleSwitch>();
			break;
		case PropsType.CIRCLE:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_Circle>();
			break;
		case PropsType.ON_OFF_CONST:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_OnOffConst>();
			break;
		case PropsType.ON_OFF_CIRCLE:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_OnOffCircle>();
			break;
		case PropsType.ON_OFF_TOWER:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_OnOffTower>();
			break;
		case PropsType.WALL:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_Wall>();
			break;
		case PropsType.COLLIDER_DAMAGE:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_ColliderDamage>();
			break;
		case PropsType.HP_DAMAGE:
			newProps = getPrefab("Props_HpDamage").GetComponent<Props_HpDamage>();
			break;
		case PropsType.HUNTER_PORTAL:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_HunterPortal>();
			break;
		case PropsType.HUNTER_PORTAL_COLL_SWITCH:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_HunterPortalCollSwitch>();
			break;
		case PropsType.HUNTER_PORTAL_BUTTON_SWITCH:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_HunterPortalButtonSwitch>();
			break;
		case PropsType.CANNON:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_Cannon>();
			break;
		case PropsType.ICE_BLOCK_CONTROLLER:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_IceBlockController>();
			break;
		case PropsType.BLACK_HOLE:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_BlackHole>();
			break;
		case PropsType.MONSTER_DISAPPEAR:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_MonsterDisappear>();
			break;
		case PropsType.CATCH_ANIMAL_CONTROLLER:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_CatchAnimalController>();
			break;
		case PropsType.CATCH_ANIMAL:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_CatchAnimal>();
			break;
		case PropsType.TRANSLATE_POINT_CONTROLLER:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_TranslatePointController>();
			break;
		case PropsType.TRANSLATE_POINT:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_TranslatePoint>();
			break;
		case PropsType.ALL_ROUND_CANNON:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_AllRoundCannon>();
			break;
		case PropsType.EMPTY_POINT:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_EmptyPoint>();
			break;
		case PropsType.ICE_BLOCK:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_IceBlock>();
			break;
		case PropsType.SPRING:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_Spring>();
			break;
		case PropsType.PULL_CIRCLE_CONTROLLER:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_PullCircleController>();
			break;
		case PropsType.PUSH_CIRCLE_CONTROLLER:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_PushCircleController>();
			break;
    	case PropsType.BOUNCE:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_Bounce>();
			break;
    	case PropsType.TUTOR_TIPS_CIRCLE:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_TutorTips>();
			break;
    	case PropsType.BOMB:
			newProps = getPrefab(propsData.prefab).GetComponent<Props_BombController>();
			break;
		}
		if(newProps != null){
			newProps.setup(propsData);
			newProps.transform.SetParent(transform);
			propsList.Add(newProps);
		}
	}
	
	public GameObject getPrefab(string prefab){
		// Loads the prefab from the resource folder and instantiates it on each call; the load is
		// not cached here.
		return (GameObject)Instantiate(Resources.Load<GameObject>("Props/CoinObject/" + prefab));
	}
	public GameObject getRangeObject(){
		// The loaded prefab is cached and a fresh copy is instantiated on every call.
		if(tempRangeObject == null){
			tempRangeObject = Resources.Load<GameObject>("Props/CoinObject/PropsCircleRange");
		}
		return (GameObject)Instantiate(tempRangeObject);
	}

	public HpBar getHpBar(){
		if(tempHpBar == null){
			tempHpBar = Resources.Load<HpBar>("Prefabs/BattleUI/BattlePropsHpBar");
		}
		return (HpBar)Instantiate(tempHpBar);
	}
	
	public void heroPropStart(){
		propsRoundType = PropsRoundType.HERO;
		start();
	}
	
	public void monsterPropsStart(){
		propsRoundType = PropsRoundType.MONSTER;
		start();
	}
	
	public void normalPropsStart(){
		propsRoundType = PropsRoundType.NORMAL;
		start();
	}
	
	private void start(){
		// With no props the phase flow is skipped and the round's end callback fires at once.
		if(propsList.Count == 0){
			end();
			return;
		}
		// Starting from NO makes the first increment in actionControl land on MOVE.
		propsFlow = PropsFlow.NO;
		actionControl();
	}
	
	private void end(){
		switch (propsRoundType) {
		case PropsRoundType.HERO:
			tempSceneController.heroPropsEnd();
			break;
		case PropsRoundType.MONSTER:
			tempSceneController.monsterPropsEnd();
			break;
		case PropsRoundType.NORMAL:
			tempSceneController.normalPropsEnd();
			break;
		}
	}
	
	private void actionControl(){
		battleFieldCamera.removeAllTarget();
		//1. flow ++
		propsFlow = (PropsFlow)((int)propsFlow + 1);
		//2. init actionCount
		action = propsList.Count;
		switch (propsFlow) {
		case PropsFlow.MOVE:
			moveControl();
			break;
		case PropsFlow.ATTACK:
			attackControl();
			break;
		case PropsFlow.SPECIAL:
			specialControl();
			break;
		case PropsFlow.COUNT:
			end();
			break;
		}
	}
	
	private void moveControl(){
		for(int i=0 ; i<propsList.Count ; i++){
			// Unspawned props still report so the countdown can reach zero.
			if(!propsList[i].spawned){
				reportOneEnd();
				continue;
			}
			switch (propsRoundType) {
			case PropsRoundType.HERO:
				propsList[i].heroPropsStart_move();
				break;
			case PropsRoundType.MONSTER:
				propsList[i].monsterPropsStart_move();
				break;
			case PropsRoundType.NORMAL:
				propsList[i].normalPropsStart_move();
				break;
			}
		}
	}

	private void attackControl(){
		for(int i=0 ; i<propsList.Count ; i++){
			if(!propsList[i].spawned){
				reportOneEnd();
				continue;
			}
			switch (propsRoundType) {
			case PropsRoundType.HERO:
				propsList[i].heroPropsStart_attack();
				break;
			case PropsRoundType.MONSTER:
				propsList[i].monsterPropsStart_attack();
				break;
			case PropsRoundType.NORMAL:
				propsList[i].normalPropsStart_attack();
				break;
			}
		}
	}

	private void specialControl(){
		for(int i=0 ; i<propsList.Count ; i++){
			// The special phase also skips props whose component is disabled or inactive, counting
			// them as finished.
			if(!propsList[i].spawned || !propsList[i].isActiveAndEnabled){
				reportOneEnd();
				continue;
			}
			switch (propsRoundType) {
			case PropsRoundType.HERO:
				propsList[i].heroPropsStart_special();
				break;
			case PropsRoundType.MONSTER:
				propsList[i].monsterPropsStart_special();
				break;
			case PropsRoundType.NORMAL:
				propsList[i].normalPropsStart_special();
				break;
			}
		}
	}
	
	public void reportOneEnd(){
		// Each call marks one prop done; when the count reaches zero the next phase starts, so a
		// phase can advance from inside a prop's callback.
		action --;
		if(action <= 0){
			actionControl();
		}
	}
	//========================next round save props
	public List<PropsSaveData> save(){
		List<PropsSaveData> saveList = new List<PropsSaveData>();
		// One save entry per prop, in list order; load relies on that same order.
		for(int i=0 ; i<propsList.Count ; i++){
			saveList.Add(propsList[i].save());
		}
		return saveList;
	}

	public void load(List<PropsSaveData> propsSaveDataList){
		for(int i=0 ; i<propsSaveDataList.Count ; i++){
			// Entries are applied by position, so the list must hold at least as many props, in
			// the same order as when saved.
			propsList[i].load(propsSaveDataList[i]);
		}
	}
	
	//================================
	public void beforeAttack(Coins coin){
		for(int i=0 ; i<propsList.Count ; i++){
			propsList[i].beforeAttack(coin);
		}
	}

	public void beforeAllHeroAttack(){
		for(int i=0 ; i<propsList.Count ; i++){
			propsList[i].beforeAllHeroAttack();
		}
	}
	
	public void afterAllHeroAttack(){
		for(int i=0 ; i<propsList.Count ; i++){
			propsList[i].afterAllHeroAttack();
		}
	}
	public float beforeDamage(Coins coin, float damage){
		for(int i=0 ; i<propsList.Count ; i++){
			// Damage is threaded through each prop in turn, so every prop receives the value
			// already changed by those before it.
			damage = propsList[i].beforeDamage(coin, damage);
		}
		return damage;
	}
	
	public void onStartGame(){
		for(int i=0 ; i<propsList.Count ; i++){
			propsList[i].onStartGame();
		}
	}
	public void afterUseSkill(Heros hero, SuperSkills superSkill){
		for(int i=0 ; i<propsList.Count ; i++){
			propsList[i].afterUseSkill(hero, superSkill);
		}
	}
	public void onMonsterStartSelfRoundButNoAttack(Coins coin){
		for(int i=0 ; i<propsList.Count ; i++){
			propsList[i].onMonsterStartSelfRoundButNoAttack(coin);
		}
	}
	public void coinsDie(Coins coin){
		for(int i=0 ; i<propsList.Count ; i++){
			propsList[i].coinsDie(coin);
		}
	}
	
	public void afterDisableCollider(BattleObject battleObject){
		for(int i=0 ; i<propsList.Count ; i++){
			propsList[i].afterDisableCollider(battleObject);
		}
	}
	public void enableProps(int id)
	{
		for(int i=0 ; i<propsList.Count ; i++){
			// Every unspawned prop with this id is activated, so several props sharing an id
			// appear together; already spawned ones are left alone.
			if(propsList[i].id == id && !propsList[i].spawned)
			{
				propsList[i].gameObject.SetActive(true);
				propsList[i].spawned = true;
			}
		}
	}
	
	public Props getPropsById(int id)
	{
		for(int i=0 ; i<propsList.Count ; i++){
			// Returns the first prop with the id, skipping destroyed entries, or null when none
			// matches.
			if(propsList[i] != null && propsList[i].id == id)
			{
				return propsList[i];
			}
		}
		return null;
	}
	
	public int numOfHeroReachedCircle()
	{
		int count = 0;
		for(int i=0 ; i<propsList.Count ; i++){
			// Sums trigger counts over all circles flagged for heroes; a circle flagged for
			// several sides also counts in the other totals.
			if(propsList[i] != null && propsList[i].propsType == PropsType.CIRCLE)
			{
				Props_Circle circle = (propsList[i] as Props_Circle);
				if(circle.forHero)
				{
					count += circle.getTriggerTime();
				}
			}
		}
		return count;
	}
	
	public int numOfEnemyReachedCircle()
	{
		int count = 0;
		for(int i=0 ; i<propsList.Count ; i++){
			if(propsList[i] != null && propsList[i].propsType == PropsType.CIRCLE)
			{
				Props_Circle circle = (propsList[i] as Props_Circle);
				if(circle.forMonster)
				{
					count += circle.getTriggerTime();
				}
			}
		}
		return count;
	}
	
	public int numOfNpcReachedCircle()
	{
		int count = 0;
		for(int i=0 ; i<propsList.Count ; i++){
			if(propsList[i] != null && propsList[i].propsType == PropsType.CIRCLE)
			{
				Props_Circle circle = (propsList[i] as Props_Circle);
				if(circle.forNpc)
				{
					count += circle.getTriggerTime();
				}
			}
		}
		return count;
	}
	
	public bool isOnOffCircleOn(int id)
	{
		for(int i=0 ; i<propsList.Count ; i++){
			if(propsList[i] != null && propsList[i].propsType == PropsType.ON_OFF_CIRCLE)
			{
				Props_OnOffCircle onOffCircle = (propsList[i] as Props_OnOffCircle);
				if(onOffCircle.id == id)
				{
					// The first switch circle with this id decides; it counts as on once it has
					// been triggered at least once, and a missing id reads as off.
					return onOffCircle.getTriggerCount() > 0;
				}
			}
		}
		return false;
	}
	
	public bool isOnOffTowerOn(int id)
	{
		for(int i=0 ; i<propsList.Count ; i++){
			if(propsList[i] != null && propsList[i].propsType == PropsType.ON_OFF_TOWER)
			{
				Props_OnOffTower onOffCircle = (propsList[i] as Props_OnOffTower);
				if(onOffCircle.id == id)
				{
					// Reports whether the first switch tower with this id has been struck; a
					// missing id reads as false.
					return onOffCircle.collidsed;
				}
			}
		}
		return false;
	}
	
	public bool isHpObjectDie(int id)
	{
		for(int i=0 ; i<propsList.Count ; i++){
			if(propsList[i] != null && propsList[i].propsType == PropsType.HP_OBJECT)
			{
				Props_HpObject hpObject = (propsList[i] as Props_HpObject);
				if(hpObject.id == id)
				{
					// A missing id reads as not dead.
					return hpObject.isDie();
				}
			}
		}
		return false;
	}

	/// hunter portal
	public IEnumerator beforeRoundEnd(){
		// Waiting on the nested coroutine makes the round end pause until every portal reveal has
		// finished.
		yield return StartCoroutine(checkShowHunterPortal());
	}

	public IEnumerator checkShowHunterPortal(){
		for(int i=0 ; i<propsList.Count ; i++){
			if(propsList[i].propsType == PropsType.HUNTER_PORTAL){
				Props_HunterPortal props = (propsList[i] as Props_HunterPortal);
				// Each portal decides from the monsters killed so far and the current props
				// whether it should appear.
				bool show = props.checkShowCondition(tempSceneController.killedMonsterList, propsList);
				if(show){
					battleFieldCamera.removeAllTarget();
					battleFieldCamera.addTarget(props.transform);
					// The camera focuses, waits, reveals, then waits again, so each portal shown
					// adds about 1.4 seconds and portals appear one after another.
					yield return new WaitForSeconds(0.7f);
					props.show();
					yield return new WaitForSeconds(0.7f);
				}
			}
		}
	}

	public Props_HunterPortal isAnyHeroInHunterPortal(){
		for(int i=0 ; i<propsList.Count ; i++){
			if(propsList[i].propsType == PropsType.HUNTER_PORTAL){
				Props_HunterPortal props = (propsList[i] as Props_HunterPortal);
				// Only portals already shown count; the first one holding a hero is returned, or
				// null.
				if(props.showed && props.isAnyHeroInHunterPortal()){
					return props;
				}
			}
		}
		return null;
	}
	public void removeAllProps(){
	    // Props move to oldPropsList and are only deactivated, while the attack target lists are
	    // emptied along with propsList.
	    oldPropsList.AddRange(propsList);
		for(int i=propsList.Count - 1 ; i >= 0 ; i--){
			propsList[i].gameObject.SetActive(false);
		}
		propsList.Clear();
		heroCanAttackList.Clear();
		enemyCanAttackList.Clear();
	}
	//===========================================
}
