/*
 * Drives one player-side battle piece on top of Coins: it folds base, equipment, captain, link,
 * passive, prop and status modifiers into the stats that combat reads, and runs the hero's turn.
 * The turn goes from StartSelfRound through ToMove (a flick or a walk), gathering targets with
 * getTargetInRange, the ProgressAttack coroutine, and EndAction. Passive skills are read as
 * dictionaries from passiveList and checked by key at each event, which is how SP gains,
 * move-again rolls and stat boosts are found. Hits, kills, blocks and hero-to-hero collisions add
 * to hitCount; at 30 the hero enters hyper mode, which installs a temporary passive and deals area
 * damage. SetUp must run before anything else, because it resets every buff, then applies
 * equipment and then passives. save and load round-trip the per-hero turn and hyper state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Most overrides call the Coins implementation first, so shared bookkeeping is done before the
/// hero-specific SP gains, statistics and UI updates are added on top.
/// </summary>
public class Heros : Coins {
	/// <summary>
	/// Threshold for hyper mode, compared with hitCount in checkHyperLevel and willHyper. It is
	/// also the divisor that turns hitCount into a bar fraction: 15 hits fill 15 / 30 = 0.5 of the
	/// bar, and anything from 30 up is clamped to 1.
	/// </summary>
	public const float hyper_mode_hit = 30;
	/// <summary>
	/// Assigned to the collider when ToMove takes the flick path. FlyControl puts
	/// groundCoinsMaterial back once the flight time has passed.
	/// </summary>
	public PhysicsMaterial2D flyCoinsMaterial;
	public PhysicsMaterial2D groundCoinsMaterial;

	private Transform mFlickStartEffect;
	/// <summary>
	/// Created on first read, and only while the attack effect controller reports force-flick mode;
	/// otherwise it stays null and every reader must check for that. Once built it is parented to
	/// the hero and left inactive. Reading it in EndSelfRound is enough to create it.
	/// </summary>
	public Transform flickStartEffect {
		get {
			if (mFlickStartEffect == null && AttackEffectController.getInstance().getIsForceFlickMode()) {
				mFlickStartEffect = (GameObject.Instantiate(Resources.Load("EffectsFX/Prefabs/fx_flick_start")) as GameObject).transform;
				mFlickStartEffect.SetParent(this.transform);;
				mFlickStartEffect.position = transform.position;
				mFlickStartEffect.gameObject.SetActive(false);
			}
			return mFlickStartEffect;
		}
	}

	/// <summary>
	/// Turn state machine. StartSelfRound moves it to READYMOVE, BeforeMove to ONMOVE, and
	/// EndSelfRound, StopSelfRound and skipTurn return it to ENDACTION.
	/// </summary>
	private BattleProcess.HeroActionStates mStates = BattleProcess.HeroActionStates.ENDACTION;
	public HeroDisplayControl mDisplayController;
	public HeroDisplayControl heroDisplayController {
		get {
			return mDisplayController;
		}
	}
	/// <summary>
	/// True while the hero slides on the ground, so OnMove runs MoveFrictionTrace. A flick clears
	/// it until FlyControl ends, AfterMove clears it, and KnockedBack sets it again. GetIsFlying
	/// reports its inverse.
	/// </summary>
	private ObscuredBool traceFriction = true;
	/// <summary>
	/// Set by SetEndAction and cleared by SetCanAction (the move-again paths) or setActioned. It is
	/// written into save data and restored by load.
	/// </summary>
	private ObscuredBool mActioned;
	public ObscuredBool actioned {
		get {
			return mActioned;
		}
	}
	private ObscuredInt mTeamID;
	private ObscuredInt mBagID;
	public ObscuredInt teamID {
		get {
			return mTeamID;
		}
	}
	public ObscuredInt bagID {
		get {
			return mBagID;
		}
	}
	/// <summary>
	/// Position snapshot taken by SetXY at BeforeMove. AfterMove restores it with ReSetXY when the
	/// hero stops outside the map bounds, and save and load persist it.
	/// </summary>
	private ObscuredFloat X;
	private ObscuredFloat Y;

	public ObscuredFloat mX {
		get {
			return X;
		}
	}
	public ObscuredFloat mY {
		get {
			return Y;
		}
	}
	private ObscuredInt mCapSkill;
	public ObscuredInt captainSkill {
		get {
			return mCapSkill;
		}
	}
	private ObscuredInt mSupSkill;
	public ObscuredInt superSkill {
		get {
			return mSupSkill;
		}
	}
	private ObscuredInt mSupSkillLevel;
	public ObscuredInt superSkillLevel {
		get {
			return mSupSkillLevel;
		}
	}
	public SuperSkills mSuperSkillControl;
	/// <summary>
	/// Set by Revive and cleared at the next BeforeMove (in hunter scenes for every hero). While it
	/// is set, the skill-status overload of AddStatus skips Frozen and Fire.
	/// </summary>
	public ObscuredBool mReviveRound = false;

	// captain effect
	public ObscuredFloat mCaptainHP;
	/// <summary>
	/// Only the parenthesised part is scaled, because the hidden-coin HP is added outside the
	/// product. Example: base 1000, equipment 200, passive flat 0, link 1.5, captain 1.2 and the
	/// other factors 1 give 1200 * 1.5 * 1.2 = 2160, plus the hidden value. The link multiplier is
	/// capped at 3.
	/// </summary>
	public override ObscuredFloat maxHP {
		get {
			return HiddenCoinValue.getHp(hiddenCoinValueList) + ((float)mMaxHP + (float)mEquipHp + (float)mPassiveBuffHP)
				* ((float)mLinkBuffHP > 3 ? 3 : mLinkBuffHP)
				* mCaptainHP
				* mPassiveBuffHPPercent
				* inStatusValueUp_hpp();
		}
	}
	public ObscuredFloat mCaptainAtk;
	public override ObscuredFloat attack {
		get {
			// First factor: the flat passive attack as a share of base plus equipment attack.
			// Second factor: the excess over 1 of each multiplier, stacked by addition. Example:
			// flat 100 on 500 gives 1.2; link 1.3 and passive percent 1.2, with the rest at 1,
			// give 1 + 0.3 + 0.2 = 1.5; the product is 1.8.
			float newPassiveAtkPercent = (1 + (float)mPassiveBuffAtk / ((float)mAtk + (float)mEquipAtk))
				* (1 + ((float)mLinkBuffAtk - 1) + (mPassiveBuffAtkPercent - 1) + ((float)mRoundPassiveBuffAtk - 1) + (inStatusValueUp_atkp() -1) + ((float)HpAtkEffect() - 1) + ((float)deBuffAtk - 1));
			// Caps the combined passive multiplier at 5, so however many additive bonuses stack,
			// the scaled part is at most five times larger.
			if(newPassiveAtkPercent >= 5f){
				newPassiveAtkPercent = 5f;
			}

			// The hidden-coin attack is added after the product, so none of the multipliers scale
			// it. The flat real-number, soul-link and debuff values added next also sit outside
			// the multipliers.
			float value = HiddenCoinValue.getAtk(hiddenCoinValueList) + ((float)mAtk + (float)mMagicCircleBuffAtk + (float)mEquipAtk + (float)mPropsBuffAtk)
				* (float)mFPAtk
				* mCaptainAtk
				* statusAttackFactor
				* mPropsBuffAtkp
				* mAfterKilledBuffAtk
				* newPassiveAtkPercent;

			value += (float)mRealNumAtk;
			value += (float)StatusSoulLinkAttackFactor;
			value += (float)deBuffRealAtk;
			// Attack never drops below 1, even when debuffs push the sum to zero or below.
			return value < 1 ? 1 : value;
		}
	}
	public ObscuredFloat mCaptainDef;
	public override ObscuredFloat defence {
		get {
			// Built the same way as attack's passive multiplier, capped at 5 just below.
			float newPassiveDefPercent = (1 + (float)mPassiveBuffDef / ((float)mDef + (float)mEquipDef))
				* (1 + ((float)mLinkBuffDef - 1) + (mPassiveBuffDefPercent - 1) + ((float)mRoundPassiveBuffDef - 1)  + (inStatusValueUp_defp() -1) + ((float)HpDefEffect() - 1) + ((float)deBuffDef - 1));
			if(newPassiveDefPercent >= 5f){
				newPassiveDefPercent = 5f;
			}
			// A Frozen hero keeps 70% of the scaled part only; the hidden-coin defence and the
			// flat additions after the product are not reduced. The result is floored at 1, like
			// attack.
			float value = HiddenCoinValue.getDef(hiddenCoinValueList) + ((float)mDef + (float)mEquipDef + (float)mPropsBuffDef)
				* (float)mFPDef
				* mCaptainDef
				* statusDefenceFactor
				* mPropsBuffDefp
				* (this.CheckStatus (CoinsStatus.status.Frozen) ? 0.7f : 1f)
				* mAfterKilledBuffDef
				* newPassiveDefPercent;
			value += (float)mRealNumDef;
			value += (float)StatusSoulLinkDefenceFactor;
			value += (float)deBuffRealDef;
			return value < 1 ? 1 : value;
		}
	}
	public ObscuredFloat mCaptainRec;
	public override ObscuredFloat recover {
		get {
			// Same additive stacking and cap of 5 as attack and defence, but with no HP-based
			// effect term.
			float newPassiveRecPercent = (1 + (float)mPassiveBuffRec / ((float)mRec + (float)mEquipRcv))
				* (1 + ((float)mLinkBuffRec - 1) + (mPassiveBuffRecPercent - 1) + ((float)mRoundPassiveBuffRec - 1) + (inStatusValueUp_rcvp() -1) + ((float)deBuffRec - 1));
			if(newPassiveRecPercent >= 5f){
				newPassiveRecPercent = 5f;
			}
			// There is no status factor here, and unlike attack and defence the returned value is
			// not clamped at 1.
			float value = HiddenCoinValue.getRcv(hiddenCoinValueList) + ((float)mRec + (float)mEquipRcv + (float)mPropsBuffRcv)
				* (float)mFPRec
				* mCaptainRec
				* mPropsBuffRcvp
				* mAfterKilledBuffRcv
				* newPassiveRecPercent;
			value += (float)mRealNumRec;
			value += (float)StatusSoulLinkrecoverFactor;
			value += (float)deBuffRealRec;
			return value;
		}
	}
	public ObscuredFloat mCaptainRange;
	/// <summary>
	/// Range changes only through scaled fractions of the gap between mRangeFactor and
	/// mRangeFactor2. RANGE attackers get half of each term. Example: factors 10 and 4 (gap 6),
	/// passive percent 1.2 and all other multipliers neutral give 10 + 6 * 0.2 = 11.2, or 10.6 for
	/// RANGE.
	/// </summary>
	public override ObscuredFloat rangeFactor {
		get {
			float value;
			if(attackType == AttackType.RANGE){
				value = (float)mRangeFactor + ((float)mRangeFactor - (float)mRangeFactor2)*(mPassiveBuffRangePercent -1)/2 + ((float)mRangeFactor - (float)mRangeFactor2)*((1 + mMagicCircleBuffRange) * mLinkBuffRange * mCaptainRange -1) * mPropsBuffRange1p * mRoundPassiveBuffRange * inStatusValueUp_rangep()/2 * deBuffRange;
			}
			else{
				value = (float)mRangeFactor + ((float)mRangeFactor - (float)mRangeFactor2)*(mPassiveBuffRangePercent -1) + ((float)mRangeFactor - (float)mRangeFactor2)*((1 + mMagicCircleBuffRange) * mLinkBuffRange * mCaptainRange -1) * mPropsBuffRange1p * mRoundPassiveBuffRange * inStatusValueUp_rangep() * deBuffRange;
			}
			return value;
		}
	}
	public ObscuredFloat mCaptainRange2;
	/// <summary>
	/// Mirrors rangeFactor: the same gap-based terms are subtracted from mRangeFactor2, with extra
	/// second-range multipliers, and the result is clamped at 0. With the numbers above it gives 4
	/// - 1.2 = 2.8, or 3.4 for RANGE.
	/// </summary>
	public override ObscuredFloat rangeFactor2 {
		get {
			ObscuredFloat value;
			if(attackType == AttackType.RANGE){
				value = (float)mRangeFactor2 - ((float)mRangeFactor - (float)mRangeFactor2)*(mPassiveBuffRangePercent -1)/2 - ((float)mRangeFactor - (float)mRangeFactor2)*((1 + mMagicCircleBuffRange2) * mLinkBuffRange2 * mCaptainRange2 -1) * mPassiveBuffRange2Percent * mPropsBuffRange2p * mRoundPassiveBuffRange2 * inStatusValueUp_rangep()/2 * deBuffRange2;
			}
			else{
				value = (float)mRangeFactor2 - ((float)mRangeFactor - (float)mRangeFactor2)*(mPassiveBuffRangePercent -1) - ((float)mRangeFactor - (float)mRangeFactor2)*((1 + mMagicCircleBuffRange2) * mLinkBuffRange2 * mCaptainRange2 -1) * mPassiveBuffRange2Percent * mPropsBuffRange2p * mRoundPassiveBuffRange2 * inStatusValueUp_rangep() * deBuffRange2;
			}
			if(value < 0){
				value = 0;
			}
			return value;
		}
	}
	public ObscuredFloat mCaptainCriticalChance;
	public override ObscuredFloat criticalChance {
		get {
			// The additive parts are in percent points: SetUp sets the base to 5. isCriticalHit
			// compares this plus rangeCritical against getRandomValue() * 100. The link multiplier
			// is capped at 3.
			float value = ((float)mCriticalChance + mPassiveBuffCriticalChance + mCaptainCriticalChance + mEquipCriticalChance + mPropsBuffCri + statusCriFactor)
				* ((float)mLinkBuffCriticalChance > 3 ? 3 : mLinkBuffCriticalChance)
				* mPassiveBuffCriticalChancePercent
				* mPropsBuffCrip
				* mRoundPassiveBuffCriticalChance
				* inStatusValueUp_cri()
				* deBuffCriticalChance;
			return value;
		}
	}
	public ObscuredFloat mCaptainCriticalDamage;
	public override ObscuredFloat criticalDamage {
		get {
			// SetUp sets the base multiplier to 1.25, so with no bonuses CriticalHit turns an
			// attack point of 100 into 125.
			return ((float)(mCriticalDamage + mPassiveBuffCriticalDamage + mCaptainCriticalDamage + mPropsBuffCriDamage)
				* ((float)mLinkBuffCriticalDamage > 3 ? 3 : mLinkBuffCriticalDamage)
				* mPassiveBuffCriticalDamagePercent
				* mPropsBuffCriDamagep
				* mRoundPassiveBuffCriticalDamage
				* inStatusValueUp_criDamage()
				* deBuffCriticalDamage);
		}
	}
	/// <summary>
	/// Always returns 1, so the multiplication in GainSP leaves the SP value unchanged.
	/// </summary>
	public ObscuredFloat gainSpFactor {
		get {
			float result = 1f;
			return result;
		}
	}
	/// <summary>
	/// Scales SmartRange in AdvanRange. ResetCaptainBuff sets it to 1.
	/// </summary>
	public ObscuredFloat mCaptainAdvanRange;

	private List<EquipmentsServerData> mEquipList;
	public List<EquipmentsServerData> equipList {
		get {
			return mEquipList;
		}
	}

	/// <summary>
	/// JSON of the hyper passive last built by setupHyperPassive(float). save stores it and load
	/// reinstalls it when a saved hero was in hyper mode.
	/// </summary>
	private string passiveParam = string.Empty;

	/// <summary>
	/// Targets of the current attack. AfterAttack and EndAction replace it with an empty list.
	/// </summary>
	private List<BattleObject> attackMonsterList;

	public Transform HeroObject;

	protected BattleHeroIcon iconController;

	public bool canFlyMod;
	public bool canAction;
	public bool moveAgain = false;
	public bool selfAction = false;

	public BaseData baseData;
	public int hunterPlayerIndex;
	public int rarity;
	public bool buffnextround;

	public int Hittime = 0;
	/// <summary>
	/// The fan size sent to the display controller: SmartRange scaled by the captain's AdvanRange
	/// multiplier.
	/// </summary>
	public ObscuredFloat AdvanRange{
		get{
			return SmartRange * mCaptainAdvanRange;
		}
	}
	/// <summary>
	/// Zero turns off the fan lock-on pass in GetTargetInRange. SetUp enlarges it with AdvanBuff
	/// passives, and load restores it.
	/// </summary>
	public float SmartRange = 0;
	public int SmartRangeCount = 0;
	/// <summary>
	/// Objects that the fan pass has asked to lock onto this hero. EndAction unlocks each one and
	/// clears the list.
	/// </summary>
	public List<BattleObject> SmartTarget = new List<BattleObject>();
	private Vector3 myangle = new Vector3(0,0,0);	// my rotation
	private Vector3 targetP = new Vector3(0,0,0);

	/// <summary>
	/// Has every monster release this hero as its locked target. It runs when a move begins, after
	/// an attack, and when the round stops.
	/// </summary>
	public void CloestTargetLockMe() {
		foreach (Monster mons in mBattleScene.monstersList) {
			mons.TargetUnlockMe (this);
		}
	}

	/// <summary>
	/// Order matters. The base SetUp fills the core stats that the display calls read, then all
	/// buff groups are reset to neutral, and only then are equipment and passives applied.
	/// SetUpEquip ends with mHP = maxHP, so that step is a full heal using neutral captain and link
	/// multipliers.
	/// </summary>
	public void SetUp(int theid, int capSkill, ObscuredInt supSkill, ObscuredInt supSkillLevel, List<SkillServerData> pasSkill, int theRecover, int attack, AttackType attackType, ObscuredFloat rangeFactor, ObscuredFloat rangeFactor2, ObscuredFloat theHP, ObscuredInt theDef, Nature.Element theElement, ObscuredInt theSize, ObscuredInt theCharacterID, ObscuredInt theTeamID, ObscuredInt theBagID, List<EquipmentsServerData> theEquipList, Race theRace, BaseData baseData, int hunterPlayerIndex = -1, float smartRange = 0 ,int smartRangeCount = 0)
	{
		this.hunterPlayerIndex = hunterPlayerIndex;
		mBattleScene = TempSceneController.GetInstance ();
		mTeamID = theTeamID;
		mBagID = theBagID;
		mRace = theRace;
		this.baseData = baseData;

		// mDisplayController is taken from displayController only after this call.
		SetUp(theid, attack, attackType, rangeFactor, rangeFactor2, theHP, theDef, theElement, theSize, (int)theCharacterID, theRecover, pasSkill);
		mCapSkill = (ObscuredInt)capSkill;
		mSupSkill = supSkill;
		mSupSkillLevel = supSkillLevel;
		mDisplayController = displayController as HeroDisplayControl;
		if(mDisplayController != null){
			mDisplayController.SetRange(this.attackType, this.rangeFactor, mRangeFactor2, this);
			mDisplayController.SetUp(SceneResources.GetInstance().GetMovingParticle(), this);
		}

		// These resets must come before SetUpEquip, whose final mHP = maxHP reads the captain,
		// link and passive multipliers.
		ResetPassiveBuff();
		ResetLinkBuff();
		ResetCaptainBuff();
		resetDeBuff();
		resetRoundPassiveBuff();
		attackMonsterList = new List<BattleObject>();

		mEquipList = new List<EquipmentsServerData>();
		// A null equipment list gives an empty mEquipList, so SetUpEquip adds nothing.
		if(theEquipList != null) {
			mEquipList.AddRange(theEquipList);
		}
		SetUpEquip();
		SetUpPassive();

		// temp setup
		ResetMagicCircleEffect();

		// An HP bar already present is reused, and it is parented and set up again for this hero.
		if(HpBar == null)
		{
			HpBar = (Instantiate(Resources.Load<HpBar>("Prefabs/BattleUI/BattleHeroHpBar")) as HpBar);
		}
		HpBar.transform.SetParent(transform);
		HpBar.setup(this);

		canFlyMod = true;
		canAction = true;

		// Critical defaults are written after passives are set up, so they overwrite whatever was
		// in these fields: 5 percent points for chance and 1.25 for damage.
		mCriticalChance = 5;
		mCriticalDamage = 1.25f;

		//--得知造型的MaxRarellty-
		int tchar_id = (int)characterID;
		// Two specific character ids are looked up as card 1 and have their Base child hidden. The
		// next check maps a third id to card 1 without hiding anything.
		if( tchar_id == 100101 || tchar_id == 100104 ){
			tchar_id = 1;
			HeroObject.FindChild("Base").gameObject.SetActive(false);
		}
		if(tchar_id==100103){
			tchar_id=1;
		}

		// rarity comes from the card the server connection returns for the mapped id at level 1.
		BagHeroes hero = ServerConnection.GetInstance().GetHeroCard(tchar_id, 1);
		rarity = hero.rarity;
		//---------------------------------
		// For SmartTarget - range skill calculate

		float advancValue = 0f;
		// Each applicable AdvanBuff passive adds smartRange * Range, always using the value passed
		// in, so bonuses add up instead of compounding. Example: 60 with two passives of Range 0.1
		// becomes 60 + 6 + 6 = 72.
		foreach (PassiveSkills passiveSkill in passiveList)
		{
			Dictionary<string, object> skillParam = (Dictionary<string, object>)passiveSkill.param;
			if (skillParam.ContainsKey ("AdvanBuff")) {
				Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam ["AdvanBuff"];
				if (checkCanApplyPassive (this, pSkill)) { 	//如果沒有條件/myself/被攻擊方(非生命隨機)	
					float adavanvalue = Parser.JsonParse<float> (pSkill.ContainsKey ("Range") ? pSkill ["Range"] : 0);
					advancValue += (smartRange * adavanvalue);
				}
			}
		}
		if (advancValue > 0) {
			smartRange += advancValue;
		}
		SmartRange = smartRange;
		SmartRangeCount = smartRangeCount;
		// Sends AdvanRange and SmartRangeCount to the display controller even when both are zero.
		setSmartRange ();

		// Preloads the image for every BeastFrom passive's CharaID, using id 0 when the key is
		// missing.
		foreach (PassiveSkills passive in passiveList) {
			Dictionary<string, object> skillParam = (Dictionary<string, object>)passive.param;
			if (skillParam.ContainsKey ("BeastFrom")) {
				Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam ["BeastFrom"];		
				int chara_id = Parser.JsonParse<int> (pSkill.ContainsKey ("CharaID") ? pSkill ["CharaID"] : 0);
				SceneResources.GetInstance ().PreloadSingleCharacterImage (chara_id);
			}
		}

	}

	/// <summary>
	/// Uses the captain-scaled AdvanRange, so call it again after mCaptainAdvanRange changes.
	/// </summary>
	public void setSmartRange(){
		mDisplayController.InputSmartRange (AdvanRange,SmartRangeCount);
	}
	public override void resetRoundPassiveBuff(){
		base.resetRoundPassiveBuff ();
	}
	protected override void setBattleObjectType()
	{
		battleObjectType = BattleObject.BattleObjectType.HERO;
	}

	public void AssignSuperSkill(SuperSkills theSkill)
	{
		mSuperSkillControl = theSkill;
	}
	/// <summary>
	/// Recomputes equipment totals from zero on each call, counting only positive values. Revive
	/// passes false so that equipment skills already in mPasSkill are not added twice.
	/// </summary>
	protected void SetUpEquip(bool setupPassive = true)
	{
		mEquipHp = 0;
		mEquipAtk = 0;
		mEquipDef = 0;
		mEquipRcv = 0;
		mEquipCriticalChance = 0;
		foreach(EquipmentsServerData equip in equipList)
		{
			if(equip.hp > 0) {
				mEquipHp += equip.hp;
			}
			if(equip.atk > 0) {
				mEquipAtk += equip.atk;
			}
			if(equip.def > 0) {
				mEquipDef += equip.def;
			}
			if(equip.rcv > 0) {
				mEquipRcv += equip.rcv;
			}
			if((int)equip.critical > 0) {
				mEquipCriticalChance += (int)equip.critical;
			}
			if(setupPassive && equip.skill != null)
			{
				mPasSkill.Add(equip.skill);
			}
			// tempLowerHp
			if(equip.param != null && equip.param != string.Empty) {
				// Equipment param text is parsed as JSON. Every number in its attackID array is
				// appended to attackIdList, which is created on first use.
				Dictionary<string, object> skillParam = (Dictionary<string, object>)Json.Deserialize(equip.param);
				if(skillParam != null && skillParam.ContainsKey("attackID")) {
					List<object> attack = (List<object>)skillParam["attackID"];
					if(attackIdList == null) {
						attackIdList = new List<int>();
					}
					for(int i = 0; i < attack.Count; i++) {
						attackIdList.Add((int)attack[i]);
					}
				}
			}
		}

		// Leaves the hero at full HP for the stats as they stand when this runs.
		mHP = maxHP;
	}

	/// <summary>
	/// Multipliers go back to 1 and additive critical bonuses to 0. Captain and friend passives are
	/// uninstalled, walking the list backwards so RemoveAt does not skip the next entry. The range
	/// display is refreshed because the range multipliers changed.
	/// </summary>
	public void ResetCaptainBuff()
	{
		mCaptainHP = 1;
		mCaptainAtk = 1;
		mCaptainDef = 1;
		mCaptainRec = 1;
		mCaptainRange = 1;
		mCaptainRange2 = 1;
		mCaptainCriticalChance = 0;
		mCaptainCriticalDamage = 0;
		mCaptainAdvanRange = 1f;
		if(mPassiveList != null) {
			for(int i = mPassiveList.Count - 1; i >= 0 ; i--)
			{
				if(mPassiveList[i].isCaptainSkillPassive || mPassiveList[i].isFriendSkillPassive) {
					mPassiveList[i].Uninstall();
					mPassiveList.RemoveAt(i);
				}
			}
		}
		UpdateDisplayRange();
	}

	public BattleProcess.HeroActionStates GetStates()
	{
		return mStates;
	}

	/// <summary>
	/// Incoming damage passes through a pipeline in which each step gets the previous step's
	/// output, so reductions compound. The steps are: the Coins adjustment, the own captain skill
	/// (only while hero slot 0 is alive), the friend captain (only when the friend flag is set and
	/// slot 4 is alive), then the magic circle.
	/// </summary>
	protected override ObscuredFloat BeforeAttacked(Coins from, ObscuredFloat attackPoint, bool isSuperSkill, Nature.Element element)
	{
		attackPoint = base.BeforeAttacked(from, attackPoint, isSuperSkill, element);
		if(mBattleScene.heroesList[0] != null && mBattleScene.heroesList[0].surival && mBattleScene.theOwnCaptainSkill != null) {
			int myHunterPlayerIndex = hunterPlayerIndex;
			// A hunterPlayerIndex of -1 selects the first captain skill entry.
			if (myHunterPlayerIndex == -1) { // negative -1 for default index 0, for TempSceneController use
				myHunterPlayerIndex = 0;
			}
			attackPoint = mBattleScene.theOwnCaptainSkill [myHunterPlayerIndex].CaptainSkillApplyBeforeDamage (from, attackPoint);
		}
		if(mBattleScene.gameData.friendIsFriend && mBattleScene.heroesList[4] != null && mBattleScene.heroesList[4].surival && mBattleScene.theFdCaptainSkill != null) {
			attackPoint = mBattleScene.theFdCaptainSkill.CaptainSkillApplyBeforeDamage(from, attackPoint);
		}
		
		if(mBattleScene.magicCircleController != null) 
		{
			attackPoint = mBattleScene.magicCircleController.onHeroBeforeDamage(this, attackPoint, from.element);
		}
		return attackPoint;
	}

	/// <summary>
	/// A hero that is hit gains 20 SP plus every matching attackedSPGain passive. A matching race2
	/// bypasses the condition check. Example: base 20 plus keys 1 and 2 with params 10 and 5 gives
	/// 35, which GainSP turns into Mathf.RoundToInt(3.5) = 4 points.
	/// </summary>
	protected override void OnAttacked(Coins from, bool isCri, bool isBlock)
	{
		base.OnAttacked(from, isCri, isBlock);
		// get SP
		int spValue = 20;
		foreach(PassiveSkills passive in passiveList) {
			Dictionary<string, object> skillParam = (Dictionary<string, object>)passive.param;
			// Numbered keys are read from 1 upward until the first gap, so attackedSPGain3 is
			// ignored when attackedSPGain2 is missing. The loop also stops after key 100.
			for(int i = 1; ; ++i)
			{
				string skillKey = "attackedSPGain" + i.ToString();
				if(skillParam.ContainsKey(skillKey)) 
				{
					Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam[skillKey];
					int race2 = Parser.JsonParse<int>(pSkill.ContainsKey("race2") ? pSkill["race2"] : 0);
					if(checkCanApplyPassive(this, pSkill, from) || (int)race == race2) {
						int paramValue = Parser.JsonParse<int>(pSkill["param"]);
						spValue += paramValue;
					}
				}
				else
				{
					break;
				}
				if (i >= 100) { //防呆
					break;
				}
			}
			// The unnumbered key is checked as well, so it stacks with the numbered ones.
			if(skillParam.ContainsKey("attackedSPGain"))
			{
				Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam["attackedSPGain"];
				int race2 = Parser.JsonParse<int>(pSkill.ContainsKey("race2") ? pSkill["race2"] : 0);
				if(checkCanApplyPassive(this, pSkill, from) || (int)race == race2) {
					int paramValue = Parser.JsonParse<int>(pSkill["param"]);
					spValue += paramValue;
				}
			}
		}
		GainSP(spValue, true);
		BattleUIController.getInstance().sharkIcon(this, true);
		mBattleScene.comboReduce_monsterAttacked(isCri, isBlock);
	}
	/// <summary>
	/// A block grants the same base 20 SP but reads only the unnumbered attackedSPGain key,
	/// checking conditions without the attacker. It reports the combo reduction as blocked and adds
	/// one hyper hit.
	/// </summary>
	protected override void OnBlocked(bool isCri)
	{
		base.OnBlocked(isCri);
		// get SP
		int spValue = 20;
		foreach(PassiveSkills passive in passiveList) {
			Dictionary<string, object> skillParam = (Dictionary<string, object>)passive.param;
			if(skillParam.ContainsKey("attackedSPGain"))
			{
				Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam["attackedSPGain"];
				int race2 = Parser.JsonParse<int>(pSkill.ContainsKey("race2") ? pSkill["race2"] : 0);
				if(checkCanApplyPassive(this, pSkill) || (int)race == race2) {
					int paramValue = Parser.JsonParse<int>(pSkill["param"]);
					spValue += paramValue;
				}
			}
		}
		GainSP(spValue, true);
		BattleUIController.getInstance().sharkIcon(this, true);
		mBattleScene.comboReduce_monsterAttacked(isCri, true);

		onBlock_hyper();
	}
	/// <summary>
	/// Order: the Coins death handling, then collision lines are dropped, then statistics and icon,
	/// then the hunter score.
	/// </summary>
	protected override void AfterKilled()
	{
		base.AfterKilled();
		CollisionLineControl.GetInstance().onHeroDie(this);

		AfterKilled2();
		mBattleScene.hunterScore_onDie (this);
	}
	/// <summary>
	/// Virtual so derived pieces can replace the death statistic and icon without changing the rest
	/// of AfterKilled.
	/// </summary>
	protected virtual void AfterKilled2(){
		StatisticController.GetInstance().AddToBattleStat(BattleStatName.Number_Of_Died, 1);
		BattleUIController.getInstance().setIconDie(this);
	}
	/// <summary>
	/// Releases monster locks, empties the target list and resets the face once the Coins
	/// after-attack logic has run.
	/// </summary>
	protected override void AfterAttack(int attackCount)
	{
		base.AfterAttack(attackCount);
		CloestTargetLockMe();
		attackMonsterList = new List<BattleObject>();
		mDisplayController.SetFace(CoinsDisplayControl.FaceType.NORMAL);
	}

	/// <summary>
	/// SetXY runs before anything else so the snapshot holds the pre-move position. Input is
	/// disabled, the revive-round flag clears (for every hero in hunter scenes), the combo resets,
	/// and the state becomes ONMOVE.
	/// </summary>
	protected override void BeforeMove()
	{
		SetXY();
		base.BeforeMove();
		CloestTargetLockMe();
		spawned = true;
		spawned2 = true;
		mBattleScene.userInputController.SetDisable();
		mDisplayController.HideCanMove();
		mReviveRound = false;
		if (TempSceneController.GetInstance () is TempSceneController_Hunter) {
			List<Heros> mHeroes = TempSceneController.GetInstance ().getMyHeroList ();
			foreach (Heros hero in mHeroes) {
				if (hero != null && hero.mReviveRound) {
					hero.mReviveRound = false;
				}
			}
		}
		mBattleScene.ResetCombo();
		mStates = BattleProcess.HeroActionStates.ONMOVE;
		foreach (PassiveSkills passive in passiveList)
		{
			Dictionary<string, object> skillParam = (Dictionary<string, object>)passive.param;
			// A maxSpBuff passive sets checkSp when the current SP ratio has reached its SPPer
			// threshold at the moment the move starts.
			if (skillParam.ContainsKey ("maxSpBuff")) {
				Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam ["maxSpBuff"];
				float SPPer = Parser.JsonParse<float> (pSkill.ContainsKey ("SPPer") ? pSkill ["SPPer"] : 0);
				float tmpSp = mSuperSkillControl.currentSP / mSuperSkillControl.maxSP;
				if (tmpSp >= SPPer) { 
					checkSp = true;
				}
			}
		}
	}
	protected override void OnMove()
	{
		// Friction is traced only while the hero is on the ground.
		if(traceFriction) {
			MoveFrictionTrace();
		}
	}
	protected override void OnMoved()
	{
		base.OnMoved();
	}
	/// <summary>
	/// If the hero stops on or beyond any map edge it is moved back to the BeforeMove snapshot.
	/// Friction tracing and dust stop, then after-move passives and the lava check run.
	/// </summary>
	protected override void AfterMove()
	{
		bool bounce = false;
		if(transform.position.x <= TempSceneController.GetInstance().mapLeft)
		{
			bounce = true;
		}
		else if(transform.position.x >= TempSceneController.GetInstance().mapRight)
		{
			bounce = true;
		}
		else if(transform.position.y <= TempSceneController.GetInstance().mapBottom)
		{
			bounce = true;
		}
		else if(transform.position.y >= TempSceneController.GetInstance().mapTop)
		{
			bounce = true;
		}
		if(bounce) {
			ReSetXY();
		}
		traceFriction = false;
		mDisplayController.StopDust();
		AfterMovePassive();
		RoundEndCheckInLava ();
	}

	/// <summary>
	/// Without a display controller nothing happens. A hero that is not moving starts dust. Only
	/// heroes other than the current one reach the Coins CallMoved.
	/// </summary>
	protected override void CallMoved()
	{
		if(mDisplayController == null) {
			return;
		}
		if(!moving) {
			mDisplayController.StartDust();
		}
		if(mBattleScene.currentHeroID != mTeamID ) {
			mDisplayController.StartDust();
			base.CallMoved();
		}
	}
	/// <summary>
	/// After the Coins handling, dust stops and the lava check runs.
	/// </summary>
	protected override void AfterMoved()
	{
		base.AfterMoved();
		mDisplayController.StopDust();
		CheckInLava(); //水面下的人少在溫泉掉血
	}

	/// <summary>
	/// Dead heroes return after the base call and get no move or attack indicators. STARTACTION is
	/// replaced by READYMOVE at once, so outside readers only see READYMOVE.
	/// </summary>
	public override void StartSelfRound() {
		base.StartSelfRound();
		if(!surival) {
			return;
		}
		mStates = BattleProcess.HeroActionStates.STARTACTION;
		mDisplayController.DisplayCanMove();
		mDisplayController.DisplayCanAttack();
		mStates = BattleProcess.HeroActionStates.READYMOVE;
		BattleUIController.getInstance().onHeroStartSelfRound();
	}
	/// <summary>
	/// Ends the round without EndAction: no hyper check, combo bonus or attack report.
	/// </summary>
	public void StopSelfRound()
	{
		CloestTargetLockMe();
		mDisplayController.HideCanMove();
		mDisplayController.HideCanAttack();
		mStates = BattleProcess.HeroActionStates.ENDACTION;
	}

	/// <summary>
	/// Spawn coroutine. One character id first plays a summon camera and circle effect and waits
	/// 2.5 s. A hero already at unit scale only gets its HP bar shown. Otherwise it is optionally
	/// hidden for delay seconds, then pops in with a legacy animation before the HP bar, range
	/// depth and boss aim are updated.
	/// </summary>
	public IEnumerator StartEffect(float delay = 0)
	{
		if((int)characterID == 100104) {
			BattleFieldCamera.getInstance().SummonSkill(this, this.transform);
			attackEffectController.playEffectByPath("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/SkillWaterCircleM_2364", transform.position, 2.5f, null, 0);
			yield return new WaitForSeconds(2.5f);
		}

		// random pos
		Vector3 pos = transform.localPosition;
		// Small jitter on each axis of (random - 0.5) / 100; a random value of 0.9 moves the hero
		// by 0.004.
		pos.x += (mBattleScene.getRandomValue() - 0.5f) / 100;
		pos.y += (mBattleScene.getRandomValue() - 0.5f) / 100;
		transform.localPosition = pos;
		// Early exit: a hero already at full scale skips the pop-in animation.
		if(transform.localScale.x == 1)
		{
			HpBar.gameObject.SetActive(true);
			yield break;
		}
		transform.localScale = new Vector3(1, 1, 1);
		// fromScale is (1,1,1) here because the scale was just set. The hero is shrunk to 0 for
		// the delay and then restored.
		if(delay > 0)
		{
			Vector3 fromScale = transform.localScale;
			transform.localScale = new Vector3(0, 0, 0);

			yield return new WaitForSeconds(delay);
			transform.localScale = fromScale;
		}
		const float STARTEFFECTDELAY = 0.35f;
		const float STARTEFFECTTIME = 0.5f;
		Animation animation = HeroObject.GetComponent<Animation>();
		float fromScaleX = HeroObject.localScale.x;
		float fromScaleY = HeroObject.localScale.y;
		float fromScaleZ = HeroObject.localScale.z;
		// The values read above are replaced with 1, so the curves always aim at unit scale.
		fromScaleX = 1f;
		fromScaleY = 1f;
		fromScaleZ = 1f;
		AnimationCurve curveScaleX = new AnimationCurve();
		AnimationCurve curveScaleY = new AnimationCurve();
		AnimationCurve curveScaleZ = new AnimationCurve();

		// Width stays 0 for 0.35 s, reaches 1 at 0.65 s, overshoots to 1.2 at 0.75 s and settles
		// to 1 at 0.85 s.
		curveScaleX.AddKey(0, 0);
		curveScaleX.AddKey(STARTEFFECTDELAY, 0);
		curveScaleX.AddKey(STARTEFFECTDELAY + STARTEFFECTTIME * 0.6f, fromScaleX);
		curveScaleX.AddKey(STARTEFFECTDELAY + STARTEFFECTTIME * 0.8f, fromScaleX * 1.2f);
		curveScaleX.AddKey(STARTEFFECTDELAY + STARTEFFECTTIME, fromScaleX);

		// Height starts on the same schedule but overshoots earlier: 1.2 at 0.65 s, 0.9 at 0.75 s,
		// 1 at 0.85 s.
		curveScaleY.AddKey(0, 0);
		curveScaleY.AddKey(STARTEFFECTDELAY, 0);
		curveScaleY.AddKey(STARTEFFECTDELAY + STARTEFFECTTIME * 0.6f, fromScaleY * 1.2f);
		curveScaleY.AddKey(STARTEFFECTDELAY + STARTEFFECTTIME * 0.8f, fromScaleY * 0.9f);
		curveScaleY.AddKey(STARTEFFECTDELAY + STARTEFFECTTIME, fromScaleY);

		curveScaleZ.AddKey(0, fromScaleZ);
		curveScaleZ.AddKey(STARTEFFECTDELAY, fromScaleZ);
		curveScaleZ.AddKey(STARTEFFECTDELAY + STARTEFFECTTIME, fromScaleZ);
		
		AnimationClip animationClip = new AnimationClip();
		animationClip.legacy = true;
		animationClip.SetCurve(string.Empty, typeof(RectTransform), "localScale.x", curveScaleX);
		animationClip.SetCurve(string.Empty, typeof(RectTransform), "localScale.y", curveScaleY);
		animationClip.SetCurve(string.Empty, typeof(RectTransform), "localScale.z", curveScaleX);
		animation.AddClip(animationClip, "anim");
		animation.Play("anim");

		BattleFieldUICamera.GetInstance().PlayHeroSpawnEffect(new Vector2(transform.position.x, transform.position.y));
		// Waits for the whole 0.85 s curve before showing the HP bar.
		yield return new WaitForSeconds(STARTEFFECTDELAY + STARTEFFECTTIME);
		HpBar.gameObject.SetActive(true);
		mDisplayController.UpdatedRangeDisplayDepth();
		mBattleScene.checkBossAim ();
	}

	/// <summary>
	/// Checks water, then attacks whatever getTargetInRange finds at that moment.
	/// </summary>
	public void AfterMoveAction(bool isAttackAgain = false)
	{
		CheckInWater ();
		StartCoroutine(ProgressAttack(isAttackAgain));
	}
	public IEnumerator ProgressAttack(bool isAttackAgain = false)
	{
		// Stores the gathered targets in the field, which is then passed on, so the Clear and
		// AddRange calls in the other overload change this field.
		attackMonsterList = getTargetInRange();
		yield return StartCoroutine(ProgressAttack(attackMonsterList, isAttackAgain));
	}
	public void AfterMoveAction(List<BattleObject> attackMonsterList, bool isAttackAgain = false)
	{
		CheckInWater ();
		StartCoroutine(ProgressAttack(attackMonsterList, isAttackAgain));
	}
	/// <summary>
	/// Main attack coroutine. It resets the per-attack hyper counters, waits the optional delay and
	/// one frame, then takes one of three paths: heart control, the normal attack, or the miss path
	/// at the end. Each path finishes with EndAction, or with a ReportOneFinishedAttack when
	/// isAttackAgain is set.
	/// </summary>
	public IEnumerator ProgressAttack(List<BattleObject> attackMonsterList, bool isAttackAgain = false, float delay = 0)
	{
		resetHyperBeforeAttack();
		if(delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		
		yield return 0; // wait for speed OnMove

		turnComboHitCount = 0;
		bool skipAction = false;
		// Dead, stunned or frozen heroes skip the normal attack and fall through to the miss path.
		if(mHP <= 0 || CheckStatus(CoinsStatus.status.Stunned) || CheckStatus(CoinsStatus.status.Frozen)) {
			skipAction = true;
		}
		// Heart control always marks the action as skipped. For each heartControl status, living
		// spawned heroes of another team in range replace the targets; if there are none the list
		// is emptied, so monsters are not attacked either.
		if (!CheckStatus (CoinsStatus.status.Frozen) && CheckStatus (CoinsStatus.status.heartControl)) {
			skipAction = true;
			int totalAttackCount = 0;
			bool isHeartcontrol = false;
			if (TempSceneController.GetInstance ().heroesList.Count > 0) {
				foreach (CoinsStatus status in this.statusList) {
					if (status.theStatus == CoinsStatus.status.heartControl) {
						List<BattleObject> objList = new List<BattleObject> ();
						foreach (Heros bobj in TempSceneController.GetInstance().heroesList) {
							if (bobj != null && bobj.surival && (int)bobj.teamID != (int)this.teamID && bobj.spawned) {
								if (Ranger.CheckInRange (this, bobj)) {
									objList.Add (bobj.battleObject);
									print("objList.Add this.teamID: "+this.teamID +" bobj.teamID: "+bobj.teamID);
								}
							}
						}
						if(objList.Count > 0){
							BattleFieldCamera.getInstance().heroAttackHero(this,objList);
							// Clear and AddRange change the list the caller passed in, not a copy.
							attackMonsterList.Clear();
							attackMonsterList.AddRange(objList);
							totalAttackCount = objList.Count;
							print ("attackMonsterList.Add objList");
							isHeartcontrol = true;
						}else{
							attackMonsterList.Clear();
						}
					}
				}
			}
			// The full attack sequence: range passives on both sides, camera, 0.2 s pause,
			// statistics, BeforeAttack, the attack animation, then waiting on fixed updates until
			// the animator reports it has finished.
			if (attackMonsterList.Count > 0 || isHeartcontrol) {
				foreach (Monster monster in mBattleScene.monstersList) {
					if (monster != null && monster.gameObject.activeSelf == true) {
						monster.inHeroRangeBuffPassive (this);
					}	
				}
				totalAttackCount = attackMonsterList.Count;
				inMonsterRangeBuffPassive (mBattleScene.monstersList);
				BattleFieldCamera.getInstance ().heroAttack (this, attackMonsterList);	// 要放在全部檢查完才使用防止monster移動
				yield return new WaitForSeconds (0.2f);


				// calculate status attack
				StatisticController.GetInstance ().AddToBattleStat (BattleStatName.Number_Of_Attacked, attackMonsterList.Count);
				BeforeAttack ();
				yield return StartCoroutine (tempAttackAnimator.Gogogo (this, attackMonsterList));
				yield return new WaitForFixedUpdate ();
				while (!tempAttackAnimator.GetFinishAnimationAttack ()) {
					yield return new WaitForFixedUpdate ();
				}
				mDisplayController.HideCanAttack ();
				// after attack events
				AfterAttack (totalAttackCount);

				if (!isAttackAgain) {
					EndAction ();
				} else {
					ResetMagicCircleEffect ();
					mBattleScene.ReportOneFinishedAttack (this, true);
				}
				yield break;
			}
		}
		// Normal path for a hero that can act.
		if (!skipAction) { //暈眩& 凍結
			displayController.DisplayCanAttack ();
			// init property
			numOfAttackEnemies = (ObscuredInt)attackMonsterList.Count;

			// No targets: buffnextround is set and noAttackBuffV2 passives apply with factor 1,
			// before the list can gain confused targets.
			if (numOfAttackEnemies == 0) {
				buffnextround = true;
				foreach (PassiveSkills passive in passiveList) {
					Dictionary<string, object> skillParam = (Dictionary<string, object>)passive.param;
					if (skillParam.ContainsKey ("noAttackBuffV2")) {
						Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam ["noAttackBuffV2"];
						if (checkCanApplyPassive (this, pSkill)) {	
							passiveBuff (pSkill, 1);
						}
					}		
				}
			}

			// attack must be at least to targets
			if (attackMonsterList.Count == 1 && attackType == AttackType.MAGE) {
				// A lone target of a mage is added twice, so the list holds 2 entries.
				// numOfAttackEnemies was set before this and stays at 1.
				attackMonsterList.Add (attackMonsterList [0]);
			}
				
			int totalAttackCount = 0;
			bool isConfusion = false;
			// Unlike heart control, confusion adds heroes of other teams to the monster targets
			// instead of replacing them.
			if (TempSceneController.GetInstance ().heroesList.Count > 0 && !CheckStatus (CoinsStatus.status.Frozen)) {
				foreach (CoinsStatus status in this.statusList) {
					if (status.theStatus == CoinsStatus.status.Confusion) {
						List<BattleObject> objList = new List<BattleObject> ();
						foreach (Heros bobj in TempSceneController.GetInstance().heroesList) {
							if (bobj != null && bobj.surival && (int)bobj.teamID != (int)this.teamID && bobj.spawned) {
								if (Ranger.CheckInRange (this, bobj)) {
									objList.Add (bobj.battleObject);
								}
							}
						}
						if (objList.Count > 0) {
							BattleFieldCamera.getInstance ().heroAttackHero (this, objList);
							attackMonsterList.AddRange (objList);
							totalAttackCount = objList.Count;
							isConfusion = true;
						}
					}
				}
			}
			if (attackMonsterList.Count > 0 || isConfusion) {
				foreach (Monster monster in mBattleScene.monstersList) {
					if (monster != null && monster.gameObject.activeSelf == true) {
						monster.inHeroRangeBuffPassive (this);
					}	
				}
				// Counts every list entry, including repeats from sweet distance and the mage
				// duplicate.
				totalAttackCount = attackMonsterList.Count;
				inMonsterRangeBuffPassive (mBattleScene.monstersList);
				BattleFieldCamera.getInstance ().heroAttack (this, attackMonsterList);	// 要放在全部檢查完才使用防止monster移動
				yield return new WaitForSeconds (0.2f);
				// calculate status attack
				StatisticController.GetInstance ().AddToBattleStat (BattleStatName.Number_Of_Attacked, attackMonsterList.Count);
				BeforeAttack ();
				yield return StartCoroutine (tempAttackAnimator.Gogogo (this, attackMonsterList));
				yield return new WaitForFixedUpdate ();
				while (!tempAttackAnimator.GetFinishAnimationAttack ()) {
					yield return new WaitForFixedUpdate ();
				}
				mDisplayController.HideCanAttack ();
				// after attack events
				AfterAttack (totalAttackCount);

				if (!isAttackAgain) {
					EndAction ();
				} else {
					ResetMagicCircleEffect ();
					mBattleScene.ReportOneFinishedAttack (this, true);
				}
				yield break;
			}
		}
		// Miss path. If the range indicator is showing, it waits 0.85 s before hiding it, then
		// records a miss and ends the action with attackedSomething false.
		if (mDisplayController.ranger != null && mDisplayController.ranger.gameObject.activeSelf == true) {
			yield return new WaitForSeconds (0.85f);
		}
		mDisplayController.HideCanAttack ();
		// after attack events
		StatisticController.GetInstance ().AddToBattleStat (BattleStatName.Number_Of_Missed, 1);
		mDisplayController.SetFace(CoinsDisplayControl.FaceType.NORMAL);
		if (!isAttackAgain) {
			EndAction (false);
		} else {
			ResetMagicCircleEffect ();
			mBattleScene.ReportOneFinishedAttack (this, false);
		}
	}

	public override ObscuredBool isCriticalHit(Coins source)
	{
		// Example: a critical chance of 5 and no range bonus means a crit needs getRandomValue() *
		// 100 below 5.
		return mBattleScene.getRandomValue() * 100 < criticalChance + rangeCritical;
	}
	public override ObscuredFloat CriticalHit(ObscuredFloat attackPoint)
	{
		return attackPoint = attackPoint * criticalDamage;
	}
	/// <summary>
	/// Direct-damage path used by the hyper effects. Damage is attack squared over 4.5 times the
	/// target's defence, capped at attack, then adjusted for element and scaled by damageFactor.
	/// Example: attack 900 against defence 400 gives 810000 / 1800 = 450; against defence 100 it
	/// gives 1800, capped to 900.
	/// </summary>
	public void ReportDoDamageOn(BattleObject target, float damageFactor, bool countCombo)
	{
		float power = (float)attack;
		float damage = power * power / (4.5f * target.defence);

		if (damage > power)
			damage = power;

		damage = Nature.elementEffectDamage (element, target.element, damage);
		damage *= damageFactor;

		int result = target.Attacked (this, damage, false, false, countCombo);
		mBattleScene.hunterScore_onAttack (this, result);
	}
	/// <summary>
	/// After the Coins damage, the hero gains 10 SP plus each matching attackSPGain passive, shown
	/// at the target's position. A passive of type 3 (the default) counts for every attack type;
	/// other types must equal attackType. The same numbered and unnumbered key rules as OnAttacked
	/// apply.
	/// </summary>
	public override int ReportDoDamageOn(BattleObject target, Coins source, int isDoubleHit, bool isDoubleHitFirstHit, bool checkHyperAttackSkill = false, bool isFirst = false)
	{
		int damage = base.ReportDoDamageOn (target, source, isDoubleHit, isDoubleHitFirstHit, checkHyperAttackSkill, isFirst);

		int spValue = 10;
		foreach(PassiveSkills passive in passiveList) {
			Dictionary<string, object> skillParam = (Dictionary<string, object>)passive.param;
 			// attackSPGain
			for(int i = 1; ; ++i)
			{
				string skillKey = "attackSPGain" + i.ToString();
				if(skillParam.ContainsKey(skillKey)) 
				{
					Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam[skillKey];
					if(checkCanApplyPassive(this, pSkill, target as Coins)) {
						int type = Parser.JsonParse<int>(pSkill.ContainsKey("type") ? pSkill["type"] : 3);
						if(type == 3) {
							int paramValue = Parser.JsonParse<int>(pSkill["param"]);
							spValue += paramValue;
						} else {
							if((int)attackType == type) {
								int paramValue = Parser.JsonParse<int>(pSkill["param"]);
								spValue += paramValue;
							}
						}
					}
				}
				else
				{
					break;
				}
				if (i >= 100) { //防呆
					break;
				}
			}
			if(skillParam.ContainsKey("attackSPGain"))
			{
				Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam["attackSPGain"];
				if(checkCanApplyPassive(this, pSkill, target as Coins)) {
					int type = Parser.JsonParse<int>(pSkill.ContainsKey("type") ? pSkill["type"] : 3);
					if(type == 3) {
						int paramValue = Parser.JsonParse<int>(pSkill["param"]);
						spValue += paramValue;
					} else {
						if((int)attackType == type) {
							int paramValue = Parser.JsonParse<int>(pSkill["param"]);
							spValue += paramValue;
						}
					}
				}
			}
		}
		GainSP(spValue, target.transform.position, true);

		// The hyper follow-up needs damage above 0, the caller's flag, a HERO type and an active
		// hyper mode. Mages trigger it only when the target is among the three nearest found by
		// checkInMegaHyperList; other attack types always trigger it.
		if(damage > 0) { // 有攻擊到東西才算
			if(checkHyperAttackSkill && battleObjectType == BattleObjectType.HERO && isHyper) {
				bool isHyperHit = false;
				if(attackType == AttackType.MAGE && !checkInMegaHyperList(target)) {
					isHyperHit = true;
				}
				if(!isHyperHit)
					hyperAttackSkill(target, damage);
				// Only the first hit of a double hit feeds the escalating double-hit count.
				if (isDoubleHit > 0 && isDoubleHitFirstHit) {
					onDoubleHit_hyper ();
				}
			}
		}

		//---------
		mBattleScene.hunterScore_onAttack (this, damage);

		return damage;
	}
	/// <summary>
	/// Picks up to three nearest entries from getTargetInRange, measured from HeroObject. Remove
	/// drops only one occurrence, so a target listed more than once for sweet distance can fill
	/// several of the three slots. Calling getTargetInRange also runs the fan lock pass as a side
	/// effect.
	/// </summary>
	public bool checkInMegaHyperList(BattleObject targetObj){
		List<BattleObject> targetList = getTargetInRange ();
		List<BattleObject> megaTargetList = new List<BattleObject>();
		int megaTarget = 3;
		for (int i = 0; i < megaTarget; i++) {
			if (targetList.Count > 0) {
				BattleObject nearObj = targetList[0];
				for(int j=0;j<targetList.Count;j++){
					// Strict less-than keeps the earliest entry when two distances are equal.
					if(Vector2.Distance(targetList[j].transform.position,this.HeroObject.position) < Vector2.Distance(nearObj.transform.position,this.HeroObject.position)){
						nearObj = targetList[j];
					}
				}
				megaTargetList.Add (nearObj);
				targetList.Remove (nearObj);
			}
		}
		if (megaTargetList.Contains (targetObj)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Refreshes the low-HP icon after every heal.
	/// </summary>
	public override void Heal(float healPoint, bool showHealText = true) {
		base.Heal(healPoint, showHealText);
		BattleUIController.getInstance().checkIconLowHp(this);
	}

	/// <summary>
	/// Targets from monsters and from props are added once per sweet-distance level, so one object
	/// can appear up to three times, and each entry becomes a separate attack. Example: a
	/// sweet-distance result of 3 adds the same prop three times. The list is then ordered by angle
	/// around HeroObject.
	/// </summary>
	public List<BattleObject> getTargetInRange()
	{
		List<BattleObject> result = new List<BattleObject>();
		if (mBattleScene.monstersList != null) {
			result.AddRange(GetTargetInRange(mBattleScene.monstersList));
		}

		List<BattleObject> iAttackList = new List<BattleObject>();
		iAttackList.AddRange(PropsController.getInstance().heroCanAttackList);
		for(int i = 0; i < iAttackList.Count; i++)
		{
			if(!iAttackList[i].surival)
				continue;
			if(Ranger.CheckInRange(this, iAttackList[i]))
			{
				result.Add(iAttackList[i]);
				int temp = Ranger.CheckInSweetDistance(this, iAttackList[i]);
				if(temp > 1)
				{
					result.Add(iAttackList[i]);
					if(temp > 2)
					{
						result.Add(iAttackList[i]);
					}
				}
			}
		}
					
		result = sortTargetAngle(this.HeroObject, result);
		return result;
	}

	//點怪物一次=多罐多次抽到怪物
	private List<BattleObject> GetTargetInRange(List<Monster> allMonster)
	{
		// result holds the repeated entries that are returned; target holds each in-range monster
		// once, for the fan pass, which never changes result.
		List<BattleObject> result = new List<BattleObject>();
		List<BattleObject> target = new List<BattleObject>();
		for(int i = 0; i < allMonster.Count; i++)
		{
			if(!allMonster[i].surival || !allMonster[i].gameObject.activeSelf)
				continue;
			if(Ranger.CheckInRange(this, allMonster[i]))
			{
				result.Add(allMonster[i]);
				target.Add(allMonster[i]);
				if(Ranger.CheckInSweetDistance(this, allMonster[i]) > 1)
				{
					result.Add(allMonster[i]);
					if(Ranger.CheckInSweetDistance(this, allMonster[i]) > 2)
					{
						result.Add(allMonster[i]);
					}
				}
			}
		}
		// The fan lock runs only when the hero is not frozen and SmartRange is nonzero. Under
		// heart control monsters are skipped.
		if (!CheckStatus (CoinsStatus.status.Frozen) && SmartRange != 0 && target !=null) {
			for (int i = 0; i < target.Count; i++) {
				if (this is Heros && CheckStatus (CoinsStatus.status.heartControl) && target [i] is Monster) {
					continue;
				}

				// Half of the display controller's fan angle is compared with the angle between
				// the fan direction and the target.
				float rf = heroDisplayController.SmartRange / 2;
				float target_rotationZ = heroDisplayController.FanObj.GetChild (0).rotation.eulerAngles.z;
				Vector2 targetPos = new Vector2 (target [i].transform.position.x, target [i].transform.position.y);
				Vector2 mypos = new Vector2(transform.position.x,transform.position.y);
				float disToTarget = Vector2.Distance (targetPos, mypos);

				Vector2 targetDir = new Vector2 (targetPos.x - mypos.x, targetPos.y - mypos.y).normalized;
				// Subtracting 90 matches the fan's z rotation, where 0 points up. A target
				// straight to the right gives atan2 = 0, then -90, normalised to 270.
				float angle_to_target = Mathf.Atan2 (targetDir.y, targetDir.x) * Mathf.Rad2Deg - 90;
				if (angle_to_target > 360)
					angle_to_target -= 360;
				else if (angle_to_target < 0)
					angle_to_target += 360;					
				
				// Folded into 0..180 so that, for example, 350 against 10 counts as 20 degrees
				// apart.
				float angleDiff = Mathf.Abs (angle_to_target - target_rotationZ);	// 偏移幾度
				if (angleDiff > 180)
					angleDiff = 360 - angleDiff;
				// Beyond half the range factor plus a quarter of the target's coin size, the
				// target is out of reach.
				if (disToTarget > rangeFactor / 2 + (float)target[i].coinSize/4) { // 不在距離內
					continue;
				}
				if(angleDiff < rf){	// 在圓心角前 ,以左邊右邊判斷魔物有一半在圓心角接近一半不在
					if(!SmartTarget.Contains(target[i])){
						SmartTarget.Add(target[i]);
						target[i].TargetLockMe (this);
					}
				}else{
					// Outside the fan angle, the target can still lock if its body reaches the fan
					// edge: the perpendicular distance sin(excess) * distance must be below a
					// quarter of coinSize. Example: excess 10 degrees at distance 8 gives about
					// 1.39, which locks a target of size 8 (limit 2).
					float range_diff = angleDiff - rf;
					if(range_diff > 90){// 不管怎麼調整都不可能觸碰到怪物物件
						continue;
					}
					float counter_side = Mathf.Sin (range_diff * Mathf.Deg2Rad) * disToTarget;
					if (counter_side < (float)target[i].coinSize/4 && !SmartTarget.Contains(target[i])) {
						SmartTarget.Add (target[i]);	// 只會多鎖/正常在OverKilll判斷是否自己有被鎖定，復位
						target[i].TargetLockMe(this);
					}
				}
			}
		}
		return result;
	}

	//單純檢查，抽不抽多罐.
	public List<Monster> getMonsterInRange()
	{
		// Checks reach only, with the same repeat rule but no activeSelf check and no fan locks.
		// The result is typed as monsters.
		List<Monster> allMonster = mBattleScene.monstersList;
		List<Monster> result = new List<Monster>();
		if(allMonster != null) {
			for(int i = 0; i < allMonster.Count; i++)
			{
				if(!allMonster[i].surival)
					continue;
				if(Ranger.CheckInRange(this, allMonster[i]))
				{
					result.Add(allMonster[i]);
					if(Ranger.CheckInSweetDistance(this, allMonster[i]) > 1)
					{
						result.Add(allMonster[i]);
						if(Ranger.CheckInSweetDistance(this, allMonster[i]) > 2)
						{
							result.Add(allMonster[i]);
						}
					}
				}
			}
		}
		return result;
	}
	private List<BattleObject> GetTargetInRange(List<BattleObject> allMonster)
	{
		// Same repeat rule for a general object list. Only survival is checked, not activeSelf.
		List<BattleObject> result = new List<BattleObject>();
		for(int i = 0; i < allMonster.Count; i++)
		{
			if(!allMonster[i].surival)
				continue;
			if(Ranger.CheckInRange(this, allMonster[i]))
			{
				result.Add(allMonster[i]);
				if(Ranger.CheckInSweetDistance(this, allMonster[i]) > 1)
				{
					result.Add(allMonster[i]);
					if(Ranger.CheckInSweetDistance(this, allMonster[i]) > 2)
					{
						result.Add(allMonster[i]);
					}
				}
			}
		}
		return result;
	}

	public List<Heros> GetTeamateInRangeChain()
	{
		// Orders nearby teammates by distance from HeroObject by repeatedly taking the nearest
		// remaining one. The source list does not exclude this hero.
		List<Heros> result = Common.convertCoinToHero(getTeamateInCircleRange(SuperSkillRange.MIDDLE)); //讀取技能config (半徑)
		List<Heros> tempResult = new List<Heros>();
		while(result.Count > 0) {
			Heros frontMost = result[0];
			for(int i = 0; i < result.Count; i++) { //循序找出 friend ,距離 手射心比較近
				Vector2 disTree = new Vector2(result[i].transform.position.x, result[i].transform.position.y);
				Vector2 disRock = new Vector2(frontMost.transform.position.x, frontMost.transform.position.y);
				Vector2 disPlayer = new Vector2(HeroObject.transform.position.x, HeroObject.transform.position.y);
				if(Vector2.Distance(disPlayer,disTree) < Vector2.Distance(disPlayer, disRock)) {
					frontMost = result[i];
				}
			}
			tempResult.Add(frontMost);
			result.Remove(frontMost);
		}
		return tempResult;
	}

	/// <summary>
	/// A teammate is included when its distance from HeroObject is within half the configured
	/// circle size plus a quarter of its coin size. Null, inactive and dead heroes are skipped.
	/// </summary>
	public override List<Coins> getTeamateInCircleRange(SuperSkillRange rangeSize)
	{
		List<Heros> heroList = TempSceneController.GetInstance().heroesList;
		List<Coins> result = new List<Coins>(); //宣告宣告.

		for(int i=0;i<heroList.Count; i++) //這裡遍歷所有一方
		{
			if(heroList[i] == null || heroList[i].gameObject.activeSelf==false || heroList[i].surival==false)
				continue;
			if(Vector2.Distance(new Vector2(HeroObject.position.x, HeroObject.position.y), new Vector2(heroList[i].transform.position.x, heroList[i].transform.position.y)) <= SuperSkillDefine.GetSuperSkillRange(SuperSkillRangeType.CIRCLE, rangeSize)/2 + (float)heroList[i].coinSize/4f)
			{
				result.Add(heroList[i]); 
			}
		}

		return result;
	}
	private void checkPassiveBonusCombo(){
		foreach (PassiveSkills passive in passiveList)
		{
			Dictionary<string, object> skillParam	= (Dictionary<string, object>)passive.param;
			// When a passive has both keys, bonusAttackCombo is used. Its param is added to the
			// scene-wide passiveBonusCombo counter, and a missing param adds 0.
			if (skillParam.ContainsKey ("bonusAttackCombo") || skillParam.ContainsKey ("passiveBonusCombo")) { //docombo
				Dictionary<string, object> pSkill = null;
				if (skillParam.ContainsKey ("bonusAttackCombo")) {
					pSkill = (Dictionary<string, object>)skillParam ["bonusAttackCombo"]; //檢查LV.!!!
				} else {
					pSkill = (Dictionary<string, object>)skillParam ["passiveBonusCombo"]; //檢查LV.!!!
				}
				if (checkCanApplyPassive (this, pSkill)) {	//If there is no condition / myself / attacked	
					int passivebonusCombo = Parser.JsonParse<int> (pSkill.ContainsKey ("param") ? pSkill ["param"] : 0); 
					TempSceneController instance = TempSceneController.GetInstance (); 
					instance.passiveBonusCombo = instance.passiveBonusCombo + passivebonusCombo;
				}	
			}
		}
	}
	/// <summary>
	/// Order: rotate the fan, release and clear fan locks, add combo bonuses only after a real
	/// attack, notify the magic circle, end the round, reset circle effects, run status
	/// end-of-action hooks for the current hero, update the HP bar, report to the scene, and hide
	/// the force bar.
	/// </summary>
	public void EndAction(bool attackedSomething = true)
	{
		mDisplayController.randomRotaZ ();
		for (int i = 0; i < SmartTarget.Count; i++) {
			SmartTarget [i].TargetUnlockMe (this);
		}
		SmartTarget.Clear ();
		if (attackedSomething) {
			checkPassiveBonusCombo ();
		}
		attackMonsterList = new List<BattleObject> ();
		if (mBattleScene.magicCircleController != null) {
			mBattleScene.magicCircleController.onHeroEndAction(this);
		}
		EndSelfRound();
		ResetMagicCircleEffect();
		if ((int)mBattleScene.currentHeroID == (int)mTeamID) {
			List<CoinsStatus> allStatus = new List<CoinsStatus> ();
			// Loops over a copy so the loop stays valid even if a status changes statusList during
			// OnEndAction.
			allStatus.AddRange (statusList);
			foreach (CoinsStatus status in allStatus) {
				status.OnEndAction ();
			}
		}
		if (mFPBug > 0) {
			HpBar.UpdateBugHpBar (this,mFPBug);
		} else {
			HpBar.HideBugHpBar ();
		}
		mBattleScene.ReportOneFinishedAttack(this, attackedSomething);
		mBattleScene.battleUIController.setForceBar(false, 0f);
	}
	/// <summary>
	/// Hyper mode ends at the end of every round this hero plays, before the Coins round-end logic
	/// runs.
	/// </summary>
	public override void EndSelfRound()
	{
		mStates = BattleProcess.HeroActionStates.ENDACTION;
		checkHyperEnd();
		base.EndSelfRound();
		selfAction = false;

		if(flickStartEffect != null && flickStartEffect.gameObject.activeSelf) {
			flickStartEffect.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Only resets state and the self-action flag; indicators, hyper mode and locks are left as
	/// they are.
	/// </summary>
	public void skipTurn()
	{
		mStates = BattleProcess.HeroActionStates.ENDACTION;
		selfAction = false;
	}
	/// <summary>
	/// Applies only when a passive set moveAgain. It re-enables action, shows the text and tells
	/// the scene; the flag clears so it fires once.
	/// </summary>
	public override void MoveAgain()
	{
		if(moveAgain) {
			SetCanAction();
			AttackEffectController.getInstance().playMoveAgainTextEffect(transform, 0);
			BattleUIController.getInstance().setIconNormal(this);
			moveAgain = false;
			mBattleScene.onHeroMoveAgain (this);
		}
	}
	/// <summary>
	/// Same as MoveAgain, but the text effect is delayed by 0.6 s.
	/// </summary>
	private void overKillMoveAgain(){
		if(moveAgain) {
			SetCanAction();
			AttackEffectController.getInstance().playMoveAgainTextEffect(transform, 0.6f);
			BattleUIController.getInstance().setIconNormal(this);
			moveAgain = false;
			mBattleScene.onHeroMoveAgain (this);
		}
	}

	/// <summary>
	/// &amp;&amp; binds tighter than ||, so holdFlick alone forces the flight path. Otherwise a
	/// fast, short, left-up flick is needed while fly mode is allowed and force flick is off.
	/// </summary>
	public override void ToMove(Vector2 direction, ObscuredFloat speed, ObscuredFloat flickTime, ObscuredBool leftUp,bool holdFlick = false)
	{
		BattleFieldCamera.getInstance().objectMove (this);
		mBattleScene.moveCount++;

		if((float)speed > 5 && (float)flickTime < 0.21f && canFlyMod && leftUp && !(bool) GlobalData.GetInstance().gameSetting.isForceFlick || holdFlick) {
			// check full 40, anymore force as full 40
			if((float)speed > 40) {
				// Flight speed is capped at 40, which is also the full mark on the force bar.
				speed = 40;
			}
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_hi_flick");
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_swipe");
			BattleUIController.getInstance().setForceBar(true, (float)speed / 40f);
			traceFriction = false;
			mRigiBody.drag = 0.3f;

			mCollider.sharedMaterial = flyCoinsMaterial;
			mCurrentFriction = -999;
			base.ToMove(direction, speed, false);
			// Flight time grows with speed: 40 gives 0.51 s and 20 gives 0.3315 s.
			StartCoroutine(FlyControl((float)speed / 40f * 0.357f + 0.153f));	//flyTime
		} else {
			const float speedUp = 1.8f; //日後若需要調走路速度 需拉backgroud一起調
			// Walking speed is multiplied by 1.8 and capped at 72, and the force bar is shown
			// relative to 72.
			speed = (float)speed * speedUp;
			if((float)speed > 40 * speedUp) {
				speed = 40 * speedUp;
			}
			isFlying = false;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_swipe");
			BattleUIController.getInstance().setForceBar(false, (float)speed / (40f * speedUp));
			traceFriction = true;
			mDisplayController.StartDust();
			base.ToMove(direction, speed, false);
		}
		// Speed is already scaled on the walk path, so a walk at input 30 (54 after scaling)
		// passes 1.35 here.
		passive_BuffByMove((float)speed / 40f);
	}
	/// <summary>
	/// During the flight time the object sits on the PlayerFlying layer and isFlying is true.
	/// Afterwards the Player layer, the ground material, friction tracing and dust come back, and
	/// afterJump passives apply.
	/// </summary>
	private IEnumerator FlyControl(float flyTime)
	{
		tempAttackAnimator.FlyAnimation(flyTime);
		isFlying = true;
		gameObject.layer = LayerMask.NameToLayer("PlayerFlying");
		yield return new WaitForSeconds(flyTime);
		isFlying = false;
		attackEffectController.playJumpEffect(transform.position);
		gameObject.layer = LayerMask.NameToLayer("Player");
		mCollider.sharedMaterial = groundCoinsMaterial;
		traceFriction = true;
		mDisplayController.StartDust();
		checkAfterJumpPassive ();
	}
	/// <summary>
	/// Each landing adds the afterJump values to the link buffs, so they add up with every jump
	/// until the link buffs are reset. The range display refreshes only when range changed.
	/// </summary>
	private void checkAfterJumpPassive(){
		foreach (PassiveSkills passive in passiveList) {
			Dictionary<string, object> skillParam	= (Dictionary<string, object>)passive.param;
			if (skillParam.ContainsKey ("afterJump")) {
				Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam ["afterJump"];
				float hp = pSkill.ContainsKey ("hp") ? Parser.JsonParse<float> (pSkill ["hp"]) : 0;
				float atk = pSkill.ContainsKey ("atk") ? Parser.JsonParse<float> (pSkill ["atk"]) : 0;
				float def = pSkill.ContainsKey ("def") ? Parser.JsonParse<float> (pSkill ["def"]) : 0;
				float rcv = pSkill.ContainsKey ("rcv") ? Parser.JsonParse<float> (pSkill ["rcv"]) : 0;
				float cri = pSkill.ContainsKey ("cri") ? Parser.JsonParse<float> (pSkill ["cri"]) : 0;
				float criDamage = pSkill.ContainsKey ("criDamage") ? Parser.JsonParse<float> (pSkill ["criDamage"]) : 0;
				float range = pSkill.ContainsKey ("range") ? Parser.JsonParse<float> (pSkill ["range"]) : 0;
				mLinkBuffHP += hp;
				mLinkBuffAtk += atk;
				mLinkBuffDef += def;
				mLinkBuffRec += rcv;
				mLinkBuffCriticalChance += cri;
				mLinkBuffCriticalDamage += criDamage;
				mLinkBuffRange += range;
				mLinkBuffRange2 += range;
				if (range != 0) {
					UpdateDisplayRange ();
				}
				showStatusIcon (hp, atk, def, rcv, cri, criDamage, range);
			}		
		}
	}
	/// <summary>
	/// Moves the hero to the CoinsUI layer, updates any linked six-star circles, plays HeroDie for
	/// its full clip length, then restores visuals and deactivates the object.
	/// </summary>
	protected override IEnumerator DieAnim()
	{
		gameObject.layer = LayerMask.NameToLayer("CoinsUI");
		if (this is Summon && (int)mCharacterID == 100101 && ((Summon)this).sixFlower != null) {
			// 卡莉絲六花大招判斷用
			((Summon)this).sixFlower.gameObject.GetComponent<MagicCircle_SIXSTARCIRCLEPROPS> ().summondie = true;
			((Summon)this).sixFlower.gameObject.GetComponent<MagicCircle_SIXSTARCIRCLEPROPS> ().FlowerDie ();
		}

		// 海姆大招: 7大范围法阵产生主角死亡
		if (this is Heros && this is Summon == false && mSuperSkillControl.CheckTransformChild("skillWaterMagicCircle6star") != 0) {
			// CheckTransformChild returns a child index, and the guard above treats 0 as no circle
			// present.
			transform.GetChild (mSuperSkillControl.CheckTransformChild("skillWaterMagicCircle6star")).gameObject.
				GetComponent<MagicCircle_SIXSTARSUPERCIRCLE> ().heroDie = true;
			transform.GetChild (mSuperSkillControl.CheckTransformChild("skillWaterMagicCircle6star")).gameObject.
				GetComponent<MagicCircle_SIXSTARSUPERCIRCLE> ().HeroDie();
		}

		SetHurtFace ();
		GetComponent<Animation>().Play("HeroDie");
		yield return new WaitForSeconds(GetComponent<Animation>().GetClip("HeroDie").length);
		resetBeforeRevive();
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Undoes the death visuals: layer, scale, collider, HP bar and colours. Summons keep their
	/// hyper state.
	/// </summary>
	private void resetBeforeRevive(){
		gameObject.layer = LayerMask.NameToLayer("Player");
		transform.localScale = new Vector3(1f, 1f, 1f);
		GetComponent<CircleCollider2D>().enabled = true;
		HpBar.gameObject.SetActive(true);
		displayController.CoinFaceSprite.color = new Color(1f, 1f, 1f, 1f);
		objectDisplay.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		if (this.battleObjectType != BattleObjectType.SUMMON) {
			setHyperDisable();
		}
	}

	public bool AvailableForTeamWork() {
		// Both an active object and survival are required.
		if(!gameObject.activeSelf || !surival) { // can't does nothing
			return false;
		}
		return true;
	}
	// hp = 0 -> revive at 50%
	public override void Revive(float hp)
	{
		// Death visuals are undone before the base revive. All buff groups are then reset, so
		// captain and passive effects are rebuilt from scratch below.
		resetBeforeRevive();
		base.Revive(hp);
		bool isCurrentHero = mBattleScene.isCurrentHero(this);
		if (isCurrentHero) {
			attackEffectController.playReviveEffect(transform.position);
		}
		// reset buff
		ResetCaptainBuff();
		ResetPassiveBuff();
		ResetLinkBuff();
		resetRoundPassiveBuff();

		StopCoroutine("DieAnim");
		GetComponent<Animation>().Stop("HeroDie");
		displayController.CoinFaceSprite.transform.localScale = new Vector3(1, 1, 1);
		displayController.CoinFaceSprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		transform.localScale = new Vector3(1, 1, 1);
		transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

		// Statuses are cleared, so poison or stun does not carry over a revive.
		statusList.Clear();

		// before SetUpPassive are going to reset passive -> clear list
		mPassiveList.Clear();
		setHyperDisable();
		// Equipment is recomputed without re-adding equipment skills, and the method ends by
		// setting mHP to maxHP.
		SetUpEquip(false);
		SetUpPassive();

		// revive effect
		mReviveRound = true;
		BattleUIController.getInstance().setIconNormal(this);
		// Only the current hero shows the revive at once; other heroes are shrunk, hidden and
		// marked unspawned so they spawn later.
		if (isCurrentHero) {
			StartCoroutine(StartEffect(0.5f));
		} else {
			transform.localScale = new Vector3(0, 0, 0);
			gameObject.SetActive(false);
			spawned = false;
		}

		float atkP = 0;
		float defP = 0;
		float recP = 0;
		float hpP = 0;
		// Adds the percent bonuses of every ValueUpBySP passive whose SP ratio threshold is met.
		// Example: 400 of 500 SP is 0.8, which passes an SPbar of 0.5.
		foreach (PassiveSkills passive in passiveList) 
		{
			Dictionary<string, object> skillParam = (Dictionary<string, object>)passive.param;
			if (skillParam.ContainsKey("ValueUpBySP")) {
				Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam ["ValueUpBySP"];
				float SPbar = Parser.JsonParse<float>(pSkill.ContainsKey("SPbar") ? pSkill["SPbar"] : 0);
				float hpPercent = Parser.JsonParse<float>(pSkill.ContainsKey("hpp") ? pSkill["hpp"] : 0);
				float atkPercent = Parser.JsonParse<float>(pSkill.ContainsKey("atkp") ? pSkill["atkp"] : 0);
				float defPercent = Parser.JsonParse<float>(pSkill.ContainsKey("defp") ? pSkill["defp"] : 0);
				float rcvPercent = Parser.JsonParse<float>(pSkill.ContainsKey("rcvp") ? pSkill["rcvp"] : 0);

				float currentSP = mSuperSkillControl.currentSP;
				float maxSP = mSuperSkillControl.maxSP;
				float spFactor = currentSP / maxSP;

				if (spFactor >= SPbar) {
					hpP += hpPercent;
					atkP += atkPercent;
					defP += defPercent;
					recP += rcvPercent;
				}
			}		
		}
		if (hpP > 0 || atkP > 0 || defP > 0 || recP > 0) {
			mPassiveBuffHPPercent += hpP;
			mHP += maxHP - hp;
			mPassiveBuffAtkPercent += atkP;
			mPassiveBuffDefPercent += defP;
			mPassiveBuffRecPercent += recP;
			if (!mSuperSkillControl.SPBuff) {
				mSuperSkillControl.SPBuff = true;
			}
		}
		updateZ();
	}
	protected override void playReviveSound()
	{
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/light_circle");
	}
	// --------- Function --------- 
	public bool GetIsFlying()
	{
		// True whenever friction tracing is off, which includes the time after AfterMove as well
		// as flights.
		return !traceFriction;	//!traceFriction!!!
	}
	protected override void OnColiEffect(Collision2D coll)
	{
		base.OnColiEffect(coll);
		Coins collCoin = coll.gameObject.GetComponent<Coins>();
		if(collCoin != null){
			if (mBattleScene != null && mBattleScene.roundState == BattleProcess.RoundStates.HEROINACTION) {
				// During the heroes' action phase every collision gives 30 SP at the first contact
				// point, which GainSP turns into 3 points. Heroes and hero NPCs trigger link
				// passives; bosses and monsters trigger enemy link passives.
				GainSP (30, new Vector3(coll.contacts[0].point.x,coll.contacts[0].point.y, transform.position.z), true);
				if (collCoin.battleObjectType == BattleObjectType.HERO || collCoin.battleObjectType == BattleObjectType.HERO_NPC) {
					StatisticController.GetInstance ().AddToBattleStat (BattleStatName.Collide_With_Team, 1);
					LinkPassive (collCoin);
				}else if(collCoin.battleObjectType == BattleObjectType.BOSS || collCoin.battleObjectType == BattleObjectType.MONSTER){
					LinkPassive_enemy (collCoin);
				}
			}
		} else {
			// A collision with something that is not a coin still gives SP during the action
			// phase, and is always counted as a monster collision in the statistics.
			if (mBattleScene != null && mBattleScene.roundState == BattleProcess.RoundStates.HEROINACTION) {
				GainSP (30, new Vector3 (coll.contacts [0].point.x, coll.contacts [0].point.y, transform.position.z), true);
			}
			StatisticController.GetInstance().AddToBattleStat(BattleStatName.Collide_With_Monster, 1);
		}
	}
	/// <summary>
	/// No SP is gained in practice mode. The value becomes Mathf.RoundToInt(value * 0.1) points,
	/// each worth 10 SP. Example: 20 gives 2 points (20 SP), and 25 gives RoundToInt(2.5) = 2. The
	/// statistic uses the truncated product instead.
	/// </summary>
	protected virtual void GainSP(int value, Vector3 position, bool addStat, bool withEffect = true)
	{
		if (mBattleScene is PracticeModeSceneController) { 
			return;
		}
		value = (int)((float)value * gainSpFactor);
		float everyPointValue = 0.1f;
		if (addStat)
		{
			StatisticController.GetInstance().AddToBattleStat(BattleStatName.Total_SP, (int)((float)value * everyPointValue));
		}

		if(!attackEffectController.getEnableEffect()) {
			withEffect = false;
		}

		float fromSpPoint = ((float)value * everyPointValue);
		value = Mathf.RoundToInt(fromSpPoint);
		// With effects on, each point is a soul that flies from position to the skill control;
		// otherwise the points are added at once.
		if(withEffect) {
			for(int i = 0; i < value; i++)
			{
				SoulPoint soul = BattleFieldUICamera.GetInstance().GetHeroSpEffect();
				soul.transform.position = position;
				soul.GoSoul(this, mSuperSkillControl, iconController, 10);
			}
		} else {
			if(mSuperSkillControl != null) {
				for(int i = 0; i < value; i++) {
					mSuperSkillControl.GainSP(10);
				}
			}
		}
		// Sound and UI updates run even when the rounded value is 0.
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/star_eat");
		BattleUIController.getInstance().updateSp(this);
		BattleUIController.getInstance().playIconGainSpAnim(this);
	}
	public void GainSpFull(Vector3 fromPos, bool addStat, bool withEffect = false){
		float fillSP = 0;
		// Tops up the gap between current and max SP. Example: a gap of 37 gives RoundToInt(3.7) =
		// 4 points, which is 40 SP.
		fillSP = mSuperSkillControl.maxSP - mSuperSkillControl.currentSP;
		GainSP ((int)fillSP, fromPos, addStat, withEffect);
	}
	public void GainSP(int value, bool addStat, bool withEffect = true)
	{
		GainSP(value, transform.position, addStat, withEffect);
	}
	public void GainSPP(float value, Vector3 fromPos, bool addStat, bool withEffect = true)
	{
		int maxSP = 0;

		maxSP = mSuperSkillControl.maxSP;

		// value is a fraction of max SP. Example: 0.3 of 500 gives 150, which is 15 points.
		// Results above max SP are clamped.
		int mSP = (int)((float)maxSP * value);
		if(mSP > maxSP) {
			mSP = maxSP;
		}

		GainSP(mSP, transform.position, addStat, withEffect);
	}
	public void UpdateSPBar()
	{
		BattleUIController.getInstance().updateSp(this);
	}
	public void SetCanAction()
	{
		mActioned = false;
	}
	/// <summary>
	/// Marks this hero as done, then gives each living active hero whose moveAgain flag is set its
	/// extra move. The current hero uses the delayed overkill version when overkilled monsters
	/// exist. monsterinrangedie triggers one extra MoveAgain for the first hero reached and then
	/// clears.
	/// </summary>
	public void SetEndAction()
	{
		mActioned = true;
		foreach(Heros mHero in mBattleScene.heroesList)
		{
			if(mHero != null && mHero.surival && mHero.gameObject.activeSelf == true)
			{
				if((int)mHero.teamID == (int)mBattleScene.currentHeroID && mBattleScene.overKillMonsterList.Count > 0) {
					mHero.overKillMoveAgain();
				} else {
					mHero.MoveAgain();
				}
				if (monsterinrangedie) {
					mHero.MoveAgain ();
					monsterinrangedie = false;
				}
			}
		}
	}
	protected override void OnCollisionExit2D(Collision2D coll)
	{
		// The current hero reports the end of its contact to the scene instead of using the Coins
		// handling.
		if ((int)teamID != (int)mBattleScene.currentHeroID) {
			base.OnCollisionExit2D(coll);
		} else {
			mBattleScene.reportCoinsCollisionEnd(this);
		}
	}
	/// <summary>
	/// Builds a status from saved data, choosing the class by enum value. Existing statuses are not
	/// removed, and an unknown value installs nothing.
	/// </summary>
	public override void AddStatus(CoinsStatusData data, int index = -1)
	{
		if(AntiStatus(data.mStatus)) {
			return;
		}
		CoinsStatus oCoinStatus = null;
		switch(data.mStatus)
		{
		case CoinsStatus.status.Posion:
			oCoinStatus = new StatusPoison(this, data);
			break;
		case CoinsStatus.status.Frozen:
			oCoinStatus = new StatusFrozen(this, data);
			break;
		case CoinsStatus.status.Stunned:
			oCoinStatus = new StatusStun(this, data);
			break;
		case CoinsStatus.status.Stopped:
			oCoinStatus = new StatusStopped(this, data);
			break;
		case CoinsStatus.status.Stopped_Dark:
			oCoinStatus = new StatusStoppedDark(this, data);
			break;
		case CoinsStatus.status.Stopped_Light:
			oCoinStatus = new StatusStoppedLight(this, data);
			break;
		case CoinsStatus.status.AtkUp:
			oCoinStatus = new StatusAtkUpBuff(this, data);
			break;
		case CoinsStatus.status.AtkDown:
			oCoinStatus = new StatusAtkDownBuff(this, data);
			break;
		case CoinsStatus.status.DefUp:
			oCoinStatus = new StatusDefUpBuff(this, data);
			break;
		case CoinsStatus.status.DefDown:
			oCoinStatus = new StatusDefDownBuff(this, data);
			break;
		case CoinsStatus.status.FlowerPowder:
			oCoinStatus = new StatusFlowerPowder(this, data);
			break;
		case CoinsStatus.status.Bug:
			oCoinStatus = new StatusBug(this, data);
			break;
		case CoinsStatus.status.ElementDamageDown:
			oCoinStatus = new StatusElementDeduction(this, data);
			break;
		case CoinsStatus.status.ElementNoDamage:
			oCoinStatus = new StatusElementDeduction(this, data);
			break;
		case CoinsStatus.status.Fire:
			oCoinStatus = new StatusFire(this, data);
			break;
		case CoinsStatus.status.RaceDamageDown:
			oCoinStatus = new StatusRaceDeduction(this, data);
			break;
		case CoinsStatus.status.AttackTypeDamageDown:
			oCoinStatus = new StatusAttackTypeDeduction(this, data);
			break;
		case CoinsStatus.status.CriUp:
			oCoinStatus = new StatusCriUpBuff(this, data);
			break;
		case CoinsStatus.status.Marking:
			oCoinStatus = new StatusMarking(this, data);
			break;
		case CoinsStatus.status.Confusion:
			oCoinStatus = new StatusConfusion (this,data);
			break;
		case CoinsStatus.status.Bleeding:
			oCoinStatus = new StatusBleeding (this,data);
			break;
		case CoinsStatus.status.MissAttack:
			oCoinStatus = new StatusMissAttack (this,data);
			break;
		case CoinsStatus.status.heartControl:
			oCoinStatus = new StatusheartControl (this,data);
			break;
		case CoinsStatus.status.HealSuckDown:
			oCoinStatus = new StatusHealSuckDown (this, data);
			break;
		case CoinsStatus.status.SkipSkill:
			oCoinStatus = new StatusSkipSkill (this, data);
			break;
		case CoinsStatus.status.SoulLink:
			oCoinStatus = new StatusSoulLink (this, data);
			break;
		}
		if(oCoinStatus != null) {
			InstallStatus(oCoinStatus, false, index);
		}
	}
	/// <summary>
	/// Each status has its own stacking rule. Poison, Frozen and Fire replace any existing one.
	/// Most others are ignored if already present. Bug, FlowerPowder and Marking install once, and
	/// Marking otherwise updates in place. Frozen, Fire and Stunned use fixed durations of 2, 3 and
	/// 1 instead of remain.
	/// </summary>
	public override void AddStatus(Coins Adder, CoinsStatus.status statuID, int remain = 3, float param = 0)
	{
		if (AntiStatus (statuID)) {
			return;
		}
		switch (statuID) {
		case CoinsStatus.status.Posion:
			RemoveStatus (CoinsStatus.status.Posion);
			CoinsStatus statusPosion = new StatusPoison (this, Adder.attack, remain);
			InstallStatus (statusPosion);
			break;
		case CoinsStatus.status.Frozen:
			RemoveStatus (CoinsStatus.status.Frozen);
			CoinsStatus statusFrozen = new StatusFrozen (this,2);
			InstallStatus (statusFrozen);
			break;
		case CoinsStatus.status.Fire:
			RemoveStatus (CoinsStatus.status.Fire);
			CoinsStatus statusFire = new StatusFire (this,3);
			InstallStatus (statusFire);
			break;
		case CoinsStatus.status.Stunned:
			if (CheckStatus (CoinsStatus.status.Stunned)) {
				return;
			}
			CoinsStatus statusStunned = new StatusStun (this,1);
			InstallStatus (statusStunned);
			break;
		case CoinsStatus.status.Stopped:
			if (CheckStatus (CoinsStatus.status.Stopped)) {
				return;
			}
			CoinsStatus statusStopped = new StatusStopped (this,remain);
			InstallStatus (statusStopped);
			break;
		case CoinsStatus.status.Stopped_Light:
			break;
		case CoinsStatus.status.Stopped_Dark:
			break;
		case CoinsStatus.status.AtkUp:
			break;
		case CoinsStatus.status.AtkDown:
			if (CheckStatus (CoinsStatus.status.AtkDown)) {
				return;
			}
			CoinsStatus statusAtkDown = new StatusAtkDownBuff (this, 0.5f, remain);
			InstallStatus (statusAtkDown);
			break;
		case CoinsStatus.status.DefUp:
			break;
		case CoinsStatus.status.DefDown:
			if (CheckStatus (CoinsStatus.status.DefDown)) {
				return;
			}
			CoinsStatus statusDefDown = new StatusDefDownBuff (this, 0.5f, remain);
			InstallStatus (statusDefDown);
			break;
		case CoinsStatus.status.ElementDamageDown:
			break;
		case CoinsStatus.status.ElementNoDamage:
			break;
		case CoinsStatus.status.AttackNoDamage:
			break;
		case CoinsStatus.status.Bug:
			if (!CheckStatus (CoinsStatus.status.Bug)) {
				CoinsStatus statusBug = new StatusBug (this, 0.5f);
				InstallStatus (statusBug);
			}
			break;
		case CoinsStatus.status.FlowerPowder:
			if (!CheckStatus (CoinsStatus.status.FlowerPowder)) {
				CoinsStatus statusFlowerPowder = new StatusFlowerPowder (this, 0.5f);
				InstallStatus (statusFlowerPowder);
			}
			break;
		case CoinsStatus.status.Bleeding:
			if (CheckStatus (CoinsStatus.status.Bleeding)) {
				return;
			}
			CoinsStatus statusBleeding = new StatusBleeding (this,0.01f,0.5f,remain);
			InstallStatus (statusBleeding);
			break;
		case CoinsStatus.status.HealSuckDown:
			if (CheckStatus (CoinsStatus.status.HealSuckDown)) {
				return;
			}
			CoinsStatus statusHealSuckDown = new StatusHealSuckDown (this,0.5f,remain);
			InstallStatus (statusHealSuckDown);
			break;
		case CoinsStatus.status.SkipSkill:
			if (CheckStatus (CoinsStatus.status.SkipSkill)) {
				return;
			}
			CoinsStatus statusSkipSkill = new StatusSkipSkill (this, 1);
			InstallStatus (statusSkipSkill);
			break;
		case CoinsStatus.status.SoulLink:
			RemoveStatus (CoinsStatus.status.SoulLink);
			CoinsStatus statusSoulLink = new StatusSoulLink (this, Adder, (Adder as Heros).mSuperSkillControl.star6Dmg1,remain);
			InstallStatus (statusSoulLink);
			// SoulLink returns before the HP bar refresh that the other cases reach.
			return;
		case CoinsStatus.status.MissAttack:
			if (CheckStatus (CoinsStatus.status.MissAttack)) {
				return;
			}
			CoinsStatus statusMissAttack = new StatusMissAttack (this,0.5f, remain);
			InstallStatus (statusMissAttack);
			break;
		case CoinsStatus.status.heartControl:
			if (CheckStatus (CoinsStatus.status.heartControl)) {
				return;
			}
			// Heart control removes confusion, and the Confusion case below refuses to apply while
			// heart control is present, so the two never coexist through this method.
			if (CheckStatus (CoinsStatus.status.Confusion)) {
				RemoveStatus (CoinsStatus.status.Confusion);
			}
			CoinsStatus statusheartControl = new StatusheartControl (this,remain);
			InstallStatus (statusheartControl);
			break;
		case CoinsStatus.status.Marking:
			if (!CheckStatus (CoinsStatus.status.Marking)) {
				CoinsStatus status = new StatusMarking (this, Adder.element);
				InstallStatus (status);
			}else{
				foreach (CoinsStatus status in statusList) {
					if (status.theStatus == CoinsStatus.status.Marking) {
						(status as StatusMarking).updateMarking(this, Adder.element);
					}
				}
			}
			break;
		case CoinsStatus.status.Confusion:
			if (CheckStatus (CoinsStatus.status.Confusion) || CheckStatus (CoinsStatus.status.heartControl)) {
				return;
			}
			CoinsStatus statusConfusion = new StatusConfusion (this,remain);
			InstallStatus (statusConfusion);
			break;
		}
		HpBar.UpdateCoinStatus (statusList); //利用這隻API做行為更新.
	}
	/// <summary>
	/// Skill statuses mostly replace any existing instance with fresh parameters from
	/// superSkillStatus. Frozen and Fire are skipped during a revive round, and any of the three
	/// Stopped variants clears all three first.
	/// </summary>
	public override void AddStatus(Coins Adder, CoinsStatus.status statuID, SuperSkillStatus superSkillStatus, Nature.Element element = Nature.Element.NO, bool ignoreEffect = false)
	{
		if(AntiStatus(statuID)) {
			return;
		}

		switch(statuID)
		{
		case CoinsStatus.status.Posion:
			RemoveStatus(CoinsStatus.status.Posion);
			CoinsStatus statusPosion = new StatusPoison(this, Adder.attack, superSkillStatus.remain);
			InstallStatus(statusPosion, ignoreEffect);
			break;
		case CoinsStatus.status.Frozen:
			if(!mReviveRound) {
				RemoveStatus(CoinsStatus.status.Frozen);
				CoinsStatus statusFrozen = new StatusFrozen(this, superSkillStatus.remain);
				InstallStatus(statusFrozen, ignoreEffect);
			}
			break;
		case CoinsStatus.status.Stunned:
			if(CheckStatus(CoinsStatus.status.Stunned)) {
				return;
			}
			CoinsStatus statusStunned = new StatusStun(this, superSkillStatus.remain);
			InstallStatus(statusStunned, ignoreEffect);
			break;
		case CoinsStatus.status.Stopped:
			RemoveStatus(CoinsStatus.status.Stopped);
			RemoveStatus(CoinsStatus.status.Stopped_Dark);
			RemoveStatus(CoinsStatus.status.Stopped_Light);
			CoinsStatus statusStopped = new StatusStopped(this, superSkillStatus.remain);
			InstallStatus(statusStopped, ignoreEffect);
			break;
		case CoinsStatus.status.Stopped_Dark:
			RemoveStatus(CoinsStatus.status.Stopped);
			RemoveStatus(CoinsStatus.status.Stopped_Dark);
			RemoveStatus(CoinsStatus.status.Stopped_Light);
			CoinsStatus statusStoppedDark = new StatusStoppedDark(this, superSkillStatus.remain);
			InstallStatus(statusStoppedDark, ignoreEffect);
			break;
		case CoinsStatus.status.Stopped_Light:
			RemoveStatus(CoinsStatus.status.Stopped);
			RemoveStatus(CoinsStatus.status.Stopped_Dark);
			RemoveStatus(CoinsStatus.status.Stopped_Light);
			CoinsStatus statusStoppedLight = new StatusStoppedLight(this, superSkillStatus.remain);
			InstallStatus(statusStoppedLight, ignoreEffect);
			break;
		case CoinsStatus.status.AtkUp:
			// Only one opposite is removed, because of the else-if: if AtkUp is present it is
			// replaced, and an AtkDown already there stays alongside the new buff.
			if(CheckStatus(CoinsStatus.status.AtkUp)) {
				RemoveStatus(CoinsStatus.status.AtkUp);
			} else if(CheckStatus(CoinsStatus.status.AtkDown)) {
				RemoveStatus(CoinsStatus.status.AtkDown);
			}

			CoinsStatus statusAtkUp = new StatusAtkUpBuff(this, superSkillStatus.param, superSkillStatus.remain);
			InstallStatus(statusAtkUp, ignoreEffect);
			break;
		case CoinsStatus.status.AtkDown:
			if(CheckStatus(CoinsStatus.status.AtkUp)) {
				RemoveStatus(CoinsStatus.status.AtkUp);
			} else if(CheckStatus(CoinsStatus.status.AtkDown)) {
				RemoveStatus(CoinsStatus.status.AtkDown);
			}

			CoinsStatus statusAtkDown = new StatusAtkDownBuff(this, superSkillStatus.param, superSkillStatus.remain);
			InstallStatus(statusAtkDown, ignoreEffect);
			break;
		case CoinsStatus.status.DefUp:
			if(CheckStatus(CoinsStatus.status.DefUp)) {
				RemoveStatus(CoinsStatus.status.DefUp);
			} else if(CheckStatus(CoinsStatus.status.DefDown)) {
				RemoveStatus(CoinsStatus.status.DefDown);
			}

			CoinsStatus statusDefUp = new StatusDefUpBuff(this, superSkillStatus.param, superSkillStatus.remain);
			InstallStatus(statusDefUp);
			break;
		case CoinsStatus.status.DefDown:
			if(CheckStatus(CoinsStatus.status.DefUp)) {
				RemoveStatus(CoinsStatus.status.DefUp);
			} else if(CheckStatus(CoinsStatus.status.DefDown)) {
				RemoveStatus(CoinsStatus.status.DefDown);
			}

			CoinsStatus statusDefDown = new StatusDefDownBuff(this, superSkillStatus.param, superSkillStatus.remain);
			InstallStatus(statusDefDown, ignoreEffect);
			break;
		case CoinsStatus.status.FlowerPowder:
			if(!CheckStatus(CoinsStatus.status.FlowerPowder)) {
				CoinsStatus statusFlowerPowder = new StatusFlowerPowder(this, 0.5f);
				InstallStatus(statusFlowerPowder, ignoreEffect);
			}
			break;
		case CoinsStatus.status.Bug:
			if(!CheckStatus(CoinsStatus.status.Bug)) {
				CoinsStatus statusBug = new StatusBug(this, 0.5f);
				InstallStatus(statusBug, ignoreEffect);
			}
			break;
		case CoinsStatus.status.ElementDamageDown:
			RemoveStatus(CoinsStatus.status.ElementDamageDown);
			CoinsStatus statusMarkingDown = new StatusElementDeduction(this, element, superSkillStatus.param, superSkillStatus.remain, false);
			InstallStatus(statusMarkingDown, ignoreEffect);
			break;
		case CoinsStatus.status.ElementNoDamage:
			RemoveStatus(CoinsStatus.status.ElementNoDamage);
			CoinsStatus statusElementNoDamage = new StatusElementDeduction(this, element, superSkillStatus.param, superSkillStatus.remain, false);
			InstallStatus(statusElementNoDamage, ignoreEffect);
			break;
		case CoinsStatus.status.AttackNoDamage:
			RemoveStatus(CoinsStatus.status.AttackNoDamage);
			CoinsStatus statusAttackNoDamage = new StatusElementDeduction(this, element, superSkillStatus.param, superSkillStatus.remain, true);
			InstallStatus(statusAttackNoDamage, ignoreEffect);
			break;
		case CoinsStatus.status.Fire:
			if(!mReviveRound) {
				RemoveStatus(CoinsStatus.status.Fire);
				CoinsStatus statusFire = new StatusFire(this, superSkillStatus.remain);
				InstallStatus(statusFire);
			}
			break;
		case CoinsStatus.status.RaceDamageDown:
			RemoveStatus(CoinsStatus.status.RaceDamageDown);
			CoinsStatus statusRaceDown = new StatusRaceDeduction(this, (Race)(int)superSkillStatus.param2, superSkillStatus.param, superSkillStatus.remain);
			InstallStatus(statusRaceDown, ignoreEffect);
			break;
		case CoinsStatus.status.AttackTypeDamageDown:
			RemoveStatus(CoinsStatus.status.AttackTypeDamageDown);
			CoinsStatus statusAttackTypeDown = new StatusAttackTypeDeduction(this, (AttackType)(int)superSkillStatus.param2, superSkillStatus.param, superSkillStatus.remain);
			InstallStatus(statusAttackTypeDown, ignoreEffect);
			break;
		case CoinsStatus.status.CriUp:
			if(CheckStatus(CoinsStatus.status.CriUp)) {
				RemoveStatus(CoinsStatus.status.CriUp);
			}
			CoinsStatus statusCriUp = new StatusCriUpBuff(this, superSkillStatus.param, superSkillStatus.remain);
			InstallStatus(statusCriUp, ignoreEffect);
			break;
		case CoinsStatus.status.Marking:
			if (!CheckStatus (CoinsStatus.status.Marking)) {
				CoinsStatus status = new StatusMarking (this, superSkillStatus.element);
				InstallStatus (status, ignoreEffect);
			}else{
				foreach (CoinsStatus status in statusList) {
					if (status.theStatus == CoinsStatus.status.Marking) {
						(status as StatusMarking).updateMarking(this, superSkillStatus.element);
					}
				}
			}
			break;
		case CoinsStatus.status.Confusion:
			if (CheckStatus (CoinsStatus.status.heartControl)) {
				return;
			}
			if (CheckStatus (CoinsStatus.status.Confusion)) {
				RemoveStatus (CoinsStatus.status.Confusion);
			}
			CoinsStatus statusConfusion = new StatusConfusion (this,superSkillStatus.remain);
			InstallStatus (statusConfusion, ignoreEffect);
			break;
		case CoinsStatus.status.Bleeding:
			if (CheckStatus (CoinsStatus.status.Bleeding)) {
				RemoveStatus (CoinsStatus.status.Bleeding);
			}
			CoinsStatus statusBleeding = new StatusBleeding (this,superSkillStatus.param,superSkillStatus.param2,superSkillStatus.remain);
			InstallStatus (statusBleeding, ignoreEffect);
			break;
		case CoinsStatus.status.MissAttack:
			if (CheckStatus (CoinsStatus.status.MissAttack)) {
				RemoveStatus (CoinsStatus.status.MissAttack);
			}
			CoinsStatus statusMissAttack = new StatusMissAttack (this,superSkillStatus.param, superSkillStatus.remain);
			InstallStatus (statusMissAttack, ignoreEffect);
			break;
		case CoinsStatus.status.heartControl:
			if (CheckStatus (CoinsStatus.status.heartControl)) {
				RemoveStatus (CoinsStatus.status.heartControl);
			}
			if (CheckStatus (CoinsStatus.status.Confusion)) {
				RemoveStatus (CoinsStatus.status.Confusion);
			}
			CoinsStatus statusheartControl = new StatusheartControl (this,superSkillStatus.remain);
			InstallStatus (statusheartControl, ignoreEffect);
			break;
		case CoinsStatus.status.HealSuckDown:
			if (CheckStatus (CoinsStatus.status.HealSuckDown)) {
				RemoveStatus (CoinsStatus.status.HealSuckDown);
			}
			CoinsStatus statusHealSuckDown = new StatusHealSuckDown (this,0.5f,superSkillStatus.remain);
			InstallStatus (statusHealSuckDown, ignoreEffect);
			break;
		case CoinsStatus.status.SkipSkill:
			if (CheckStatus (CoinsStatus.status.SkipSkill)) {
				RemoveStatus (CoinsStatus.status.SkipSkill);
			}
			CoinsStatus statusSkipSkill = new StatusSkipSkill (this, superSkillStatus.remain);
			InstallStatus (statusSkipSkill, ignoreEffect);
			break;
		case CoinsStatus.status.SoulLink:
			// Removes SoulLink from every active non-summon hero first, so only one hero on the
			// team carries it at a time. It installs with its effect suppressed.
			List<Heros> hlist = TempSceneController.GetInstance ().getActiveHeroList ();
			foreach (Heros h in hlist) {
				if (!(h is Summon)) {
					if (h.CheckStatus (CoinsStatus.status.SoulLink)) {
						h.RemoveStatus (CoinsStatus.status.SoulLink);
					}
				}
			}
			CoinsStatus statusSoulLink = new StatusSoulLink (this, Adder, (Adder as Heros).mSuperSkillControl.star6Dmg1, 1);
			InstallStatus (statusSoulLink, true);
			return;
		}
		HpBar.UpdateCoinStatus (statusList); //利用這隻API做行為更新.
	}
	public bool canRevive() {
		// Only dead heroes can revive, and only during the HEROSTART round state.
		return surival == false && mBattleScene.roundState == BattleProcess.RoundStates.HEROSTART;
	}
	/// <summary>
	/// Moves the transform by linear interpolation over time seconds. The last step may push i past
	/// 1, which Vector3.Lerp clamps.
	/// </summary>
	private IEnumerator MoveObject (Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
	{
		float i = 0.0f;
		float rate = 1.0f / time;
		while (i < 1.0f)
		{
			i += Time.deltaTime * rate;
			Vector3 pos = Vector3.Lerp(startPos, endPos, i);
			thisTransform.position = pos;
			yield return 0;
		}
	}

	public IEnumerator pull(float delayTime, List<Monster> targetList, List<Bomb> bombList, float force, bool withDefaultEffect = true) 
	{
		yield return new WaitForSeconds(delayTime);
		foreach(Monster monster in targetList) {
			if(monster != null && !monster.isDie()) {
				Vector3 target = transform.position - monster.transform.position;
				// Pull strength is the gap between the two bodies scaled by force. Example: 10
				// apart, monster size 8 and hero size 4 give (10 - 2 - 1) * 0.5 = 3.5 at force
				// 0.5.
				float distance = (Vector3.Distance(transform.position, monster.transform.position) - (float)monster.coinSize / 4 - (float)coinSize / 4) * force;
				monster.KnockedBack(target.normalized,distance);
			}
		}

		foreach(Bomb bomb in bombList) {
			if(bomb != null && !bomb.isDie()) {
				Vector3 target = transform.position - bomb.transform.position;
                float distance = (Vector3.Distance(transform.position, bomb.transform.position) - (float)bomb.coinSize / 4 - (float)coinSize / 4) * force;
				bomb.KnockedBack(target.normalized, distance);
			}	
		}

		if(withDefaultEffect) {
			// With the six-pull flag the coroutine waits 0.1 s, plays the six-pull effect and
			// waits for the skill's second pull, reusing its pullList.
			if(mSuperSkillControl.SIXPULL == true) {
				yield return new WaitForSeconds(0.1f);
				attackEffectController.playSixpullEffect(transform.position);
				if(mSuperSkillControl.SIXPULL == true) {
					mSuperSkillControl.SixPulllist = mSuperSkillControl.pullList;
					mSuperSkillControl.pullpull = true;
					yield return StartCoroutine(mSuperSkillControl.superpull2(mSuperSkillControl.SixPulllist)); 
				}
			} else {
				attackEffectController.playPullEffect(transform.position);
			}
		}

		// Polls every 0.01 s until the scene reports all monsters steady, so callers can yield on
		// this coroutine.
		while(!mBattleScene.CheckAllSteadyMonsterMove()) {
			yield return new WaitForSeconds(0.01f);
		}
	}	
	public IEnumerator push(float delayTime, List<Monster> targetList, List<Bomb> bombList, bool withDefaultEffect)
	{
		yield return new WaitForSeconds(delayTime);
		for(int i=0; i<targetList.Count; i++)
		{
			if(targetList[i] != null)
			{
				Monster monster = targetList[i];
				if(monster != null && !monster.isDie()) {
					Vector3 target = monster.transform.position - transform.position;	// 怪怪裡面才有knockBack function
					float distance = Vector3.Distance(transform.position, monster.transform.position);
					// Push strength falls off with distance from 20 and ignores body sizes: 12
					// apart gives 8, and 20 or more gives 0.
					monster.KnockedBack(target.normalized, 20 - distance < 0 ? 0 : 20 - distance);
				}
			}
		}

		foreach(Bomb bomb in bombList) {
			if(bomb != null && !bomb.isDie()) {
				Vector3 target = bomb.transform.position - transform.position;
				float distance = Vector3.Distance(transform.position, bomb.transform.position);
				bomb.KnockedBack(target.normalized, 20 - distance < 0 ? 0 : 20 - distance);
			}	
		}

		if(withDefaultEffect) {
			attackEffectController.playPushEffect(transform.position);
		}
	}
	/// <summary>
	/// Knockback is always a ground slide with friction traced, using the Coins move so the flick
	/// rules in ToMove are skipped.
	/// </summary>
	public override void KnockedBack(Vector2 direction, ObscuredFloat force)
	{
		traceFriction = true;
		mDisplayController.StartDust();
		base.ToMove(direction, force, false);
	}
	public override bool isDie()
	{
		// A hero still playing its death animation is active, so it does not count as dead until
		// DieAnim deactivates it.
		return !gameObject.activeSelf && (!surival || mHP <= 0) && spawned;
	}
	/// <summary>
	/// Only during this hero's own action, each applicable moveAgain passive rolls against factor /
	/// 100. The scene is consulted through ReportMoveAgain only when the roll passes.
	/// </summary>
	public override void criPassive(){
		base.criPassive ();
		if (selfAction) {
			foreach(PassiveSkills passive in passiveList)
			{
				Dictionary<string, object> skillParam	= (Dictionary<string, object>)passive.param;
				if (skillParam.ContainsKey ("moveAgain")) {
					Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam ["moveAgain"];
					if (checkCanApplyPassive (this, pSkill)) {	//If there is no condition / myself / attacked	
						float factor = Parser.JsonParse<float> (pSkill.ContainsKey ("factor") ? pSkill ["factor"] : 0);
						if(mBattleScene.getRandomValue() <= factor / 100f && mBattleScene.ReportMoveAgain(false)) {
							moveAgain = true;
						}
					}	
				}
			}
		}
	}
	/// <summary>
	/// After-move passives fire only for the hero that made the move.
	/// </summary>
	public override void AfterMovePassive(){
		if (selfAction) {
			base.AfterMovePassive ();
		}
	}

	protected override List<Coins> GetTeamateInRange()
	{
		// Teammates in attack reach, taken from the scene's attackable hero list, skipping null,
		// inactive and dead entries.
		List<BattleObject> heroList = TempSceneController.GetInstance().getCanAttackHeroList();
		List<Coins> result = new List<Coins>();

		for(int i = 0; i < heroList.Count; i++)
		{
			if(heroList[i] == null) {
				continue;
			}
			if(!heroList[i].gameObject.activeSelf || !heroList[i].surival || heroList[i].isDie())
				continue;
			if(Ranger.CheckInRange(this, heroList[i])) {
				result.Add(heroList[i] as Coins);
			}
		}
		return result;
	}
	/// <summary>
	/// Applies the raw amount as normal, element-free damage, bypassing BeforeAttacked. It returns
	/// the requested amount rather than what Damage reports.
	/// </summary>
	public override float DirectDamage(float attackPoint, bool gainSp = true, DamageText.DamageType damageType = DamageText.DamageType.NORMAL)
	{
		Damage(attackPoint, DamageText.DamageType.NORMAL, Nature.Element.NO, null, true);
		OnAttacked_DirectDamage(null, gainSp);
		AfterAttacked();
		return attackPoint;
	}
	/// <summary>
	/// Like OnAttacked, but the SP gain can be turned off and only the unnumbered attackedSPGain
	/// key is read.
	/// </summary>
	private void OnAttacked_DirectDamage(Coins from, bool gainSp = true) {
		base.OnAttacked(coin, false, false);
		if(gainSp)
		{
			int spValue = 20;
			foreach(PassiveSkills passive in passiveList) {
				Dictionary<string, object> skillParam = (Dictionary<string, object>)passive.param;
				if(skillParam.ContainsKey("attackedSPGain"))
				{
					Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam["attackedSPGain"];
					int race2 = Parser.JsonParse<int>(pSkill.ContainsKey("race2") ? pSkill["race2"] : 0);
					if(checkCanApplyPassive(this, pSkill, from) || (int)race == race2) {
						int paramValue = Parser.JsonParse<int>(pSkill["param"]);
						spValue += paramValue;
					}
				}
			}
			GainSP(spValue, true);
		}

		mBattleScene.comboReduce_monsterAttacked(false, false);
	}

	public override void actionAgain(){
		// Started by method name, so it can be stopped with the same name.
		StartCoroutine ("MonsterAction",true);
	}

	protected override void OnCollisionEnter2D(Collision2D coll){
		base.OnCollisionEnter2D (coll);
		if (coll.gameObject.GetComponent<Coins> () != null) {
			// Collisions involving a summon on either side are ignored.
			if (coll.gameObject.GetComponent<Coins> ().battleObjectType != BattleObjectType.SUMMON && battleObjectType != BattleObjectType.SUMMON) {
				Coins attackCoin = coll.gameObject.GetComponent<Coins> ();

				//infectFire
				if (attackCoin is Heros || attackCoin is Monster) {
					// A burning hero spreads Fire to heroes and monsters it touches, except Ghosts
					// and those that refuse infection. Each infected coin is listed, and the
					// list-clearing coroutine restarts so its timer begins again.
					if (!(attackCoin is Ghost) && CheckStatus (CoinsStatus.status.Fire) && attackCoin.canInfectFire (this)) {
						attackCoin.AddStatus (this, CoinsStatus.status.Fire, new SuperSkillStatus (SuperSkillStatusType.ATKDOWN, 3), Nature.Element.NO, false);
						infectedFireCoinList.Add (attackCoin);
						StopCoroutine ("clearInfectFireList");
						StartCoroutine ("clearInfectFireList");
					}
				}

				// During the action phase each non-summon hero records the heroes it touches. A
				// connecting line is requested only by the first of a pair to record the other.
				if (this is Summon == false && mBattleScene.roundState == BattleProcess.RoundStates.HEROINACTION) {
					if (attackCoin != null && attackCoin is Heros) {
						Heros collidedHero = attackCoin as Heros; 
						if (collidedHeroList == null) {
							collidedHeroList = new List<Heros> ();
						}
						if (!collidedHeroList.Contains (collidedHero)) {
							collidedHeroList.Add (collidedHero);
							if (!collidedHero.collidedHeroList.Contains (this) && mBattleScene.roundState == BattleProcess.RoundStates.HEROINACTION) {
								CollisionLineControl.GetInstance ().requireLine (transform, collidedHero.transform, collidedHeroList.Count);
							}
						}
					}
				}
			}
		}
	}
	public override ObscuredBool isBlock()
	{
		// While a team-wide block counter is positive, every hit on a hero counts as blocked.
		if(mBattleScene.allHeroBlockRemain > 0) {
			return true;
		}
		return base.isBlock();
	}
	public void setToLayer(string layerName){
		// Moves the body, both hyper face sprites and the face sprite to the named layer; the HP
		// bar has its own method.
		int layerInt = LayerMask.NameToLayer(layerName);
		objectDisplay.gameObject.layer = layerInt;
		for(int i=0;i<hyperCharSprite.Count;i++){
			hyperCharSprite [i].gameObject.layer = layerInt;
		}
		displayController.CoinFaceSprite.gameObject.layer = layerInt;
	}
	public void setHpBarToLayer(string layerName){
		Common.setLayer (layerName, HpBar.gameObject);
	}
	public void setActioned(bool actioned)
	{
		mActioned = actioned;
	}
	public void SetHP(float hp){
		mHP = hp;
	}
	public void SetXY()
	{
		X = transform.position.x;
		Y = transform.position.y;
	}
	public void ReSetXY()
	{
		// Restores x and y from the snapshot but keeps the current z.
		transform.position = new Vector3(X, Y, transform.position.z);
	}
	public override void safeDestroy(){
		// Drops this hero from every monster's attackedMeDict before the Coins teardown.
		for (int j = 0; j < mBattleScene.monstersList.Count; j++) {
			if (mBattleScene.monstersList [j].attackedMeDict.ContainsKey (this as Heros)) {
				mBattleScene.monstersList [j].attackedMeDict.Remove (this as Heros);
			}
		}
		base.safeDestroy();
	}
	/// <summary>
	/// Hero state goes into a one-element heroData list. The step-effect visibility is stored only
	/// when a step effect exists, so it defaults otherwise.
	/// </summary>
	public override BattleObjectData save(){
		BattleObjectData data = base.save ();
		data.heroData = new List<HeroData>();
		data.heroData.Add (new HeroData());
		data.heroData [0].mActioned = mActioned;
		data.heroData [0].canAction = canAction;
		data.heroData [0].moveAgain = moveAgain;
		data.heroData [0].isHyper = isHyper;
		data.heroData [0].hitCount = hitCount;
		data.heroData [0].SmartRange = SmartRange;
		data.heroData [0].X = X;
		data.heroData [0].Y = Y;
		if (mSuperSkillControl) {
			data.heroData [0].sp = mSuperSkillControl.currentSP;
		}
		data.heroData [0].passiveParam = passiveParam;
		if(stepEffect){
			data.heroData [0].isShowStepEffect = isShowStepEffect;
		}
		return data;
	}
	public override void load(BattleObjectData data) {
		isHyper = data.heroData [0].isHyper;
		hitCount = data.heroData [0].hitCount;
		passiveParam = data.heroData [0].passiveParam; //string

		// A saved hyper hero is restored only if no hyper passive is installed. The effects replay
		// without the area damage, the saved passive JSON is reinstalled, and the count is forced
		// onto the bar without animation.
		if (isHyper) { // load受傷時為高效模式下歸為1,10,5
			if (checkCanApplyHyper ()) { 		//沒有input被動技能可以更動高效模式補正
				updateHyperEffect (false);		//透過此將紀錄下來的數值1,10,5..etc.套用.
				setupHyperPassive (passiveParam);
				setHitCount (hitCount, true, false, true);
			}
		} else {				//下次load可能為zero.
			float fVal = 0;
			// Outside hyper mode the bar is set straight to hitCount / 30, clamped at 1; 12 hits
			// give 0.4.
			fVal = hitCount / hyper_mode_hit;
			if (fVal > 1) {
				fVal = 1;
			}
			HpBar.setSpBarNoAnim (fVal);
		}
		base.load (data);
		// Soul links are reloaded after the Coins load has restored the status list.
		if (CheckStatus (CoinsStatus.status.SoulLink)) {
			for (int i = 0; i < mStatusList.Count; i++) {
				if (mStatusList [i].theStatus == CoinsStatus.status.SoulLink) {
					mStatusList [i].ReLoad ();
				}
			}
		}
		mActioned = data.heroData [0].mActioned;
		canAction = data.heroData [0].canAction;
		moveAgain = data.heroData [0].moveAgain;
		SmartRange = data.heroData [0].SmartRange;
		X = data.heroData [0].X;
		Y = data.heroData [0].Y;
		heroDisplayController.redArrow.SetActive (false);
		if (SmartRange != 0) {
			setSmartRange ();
		}
		if (mSuperSkillControl) {
			mSuperSkillControl.setSP (data.heroData [0].sp);
		}
		// Six-star circles in the scene also reload.
		foreach (MagicCircle mc in TempSceneController.GetInstance().magicCircleController.magicCircleList) {
			if (mc.type == Stage.FunctionalAreaType.SIXSTARCIRCLEPROPS) {
				MagicCircle_SIXSTARCIRCLEPROPS six = mc.gameObject.GetComponent<MagicCircle_SIXSTARCIRCLEPROPS> ();
				if (six != null) {
					six.ReLoad ();
				}
			}
		}
		if (!data.heroData [0].isShowStepEffect) {
			if (stepEffect) {
				stepEffect.hide ();
			}
		}

		if (mBattleScene.battleUIController != null) {
			mBattleScene.battleUIController.checkIconLowHp (this);
		}
	}
	public override ObscuredInt Damage(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NORMAL, Nature.Element element = Nature.Element.NO, Coins from = null, bool countCombo = true, bool fixDamage = false) {
		// Reports the damage actually dealt to the hunter score.
		int damage = base.Damage (attackPoint, damageType, element, from, countCombo, fixDamage);
		mBattleScene.hunterScore_onHurt (this, damage);
		return damage;
	}
		
	public GameObject hyperEffect1;
	public GameObject hyperEffect2;
	public Animation heroHyperAnim;
	public List<SpriteRenderer> hyperCharSprite;
	private HyperStepEffect stepEffect;
	private GameObject hyperEffect;
	private GameObject hitCountEffect;
	public bool isHyper = false;
	private bool isShowStepEffect = false;
	/// <summary>
	/// Per-attack counters for hyper hits, cleared by resetHyperBeforeAttack. The kill and
	/// double-hit counters make each further event in one attack worth one more hit.
	/// </summary>
	private int blockCount = 0;
	private int killEmenyCount = 0;
	private int skillKillEmenyCount = 0;
	private int doubleHitCount = 0;
	private int attackCount = 0;
	/// <summary>
	/// The skill kill counter has its own reset, resetHyperBeforeSkill.
	/// </summary>
	protected void resetHyperBeforeAttack(){
		blockCount = 0;
		killEmenyCount = 0;
		doubleHitCount = 0;
		attackCount = 0;
	}
	public void resetHyperBeforeMove(){
		// Assumes collidedHeroList has been created.
		collidedHeroList.Clear ();
	}
	public void resetHyperBeforeSkill(){
		skillKillEmenyCount = 0;
	}
	public void forTesting(){
		addHitCount (11, true, true, true , false);
	}
	/// <summary>
	/// hitCount always grows. The bar and step effect update only when the scene counts hits or
	/// force is set. Of the callers here only onBlock_hyper asks for the hyper level check.
	/// </summary>
	protected void addHitCount(int add, bool force = false, bool withAnim = true, bool withStepEffect = true, bool isCheckHyperLevel = false){ 
		mBattleScene.hunterScore_onAddHitCount (this, add);
		hitCount += add;
		if (attackEffectController.getEnableEffect ()) {
			playHitCountEffect ();
		}
		setHitCount (hitCount, force, withAnim, withStepEffect);
		if (isCheckHyperLevel) {
			checkHyperLevel ();
		}
	}
	protected void onBlock_hyper(){
		if (this is Summon) {
			return;
		}
		// Summons gain nothing from blocking. For heroes, each block is one forced hit and may
		// start hyper mode at once.
		blockCount ++;
		addHitCount (1,true,true,false,true);
	}
	public void onKillEmeny_hyper(){ //有想過用.remove beforeattack中的怪物, 但killEmenyCount,會是累積例如殺1,殺2.判斷上也不好 人工
		if (!mBattleScene.countHitCount) {
			return;
		}
		// Kills in one attack add 1, then 2, then 3, so three kills give 6 hits.
		killEmenyCount ++;
		addHitCount (killEmenyCount,false,true,true,false);
	}
	public void onSkillKillEmeny_hyper(){
		// Escalates like normal kills but is forced, so skill kills still reach the bar when the
		// scene is not counting hits.
		skillKillEmenyCount ++;
		addHitCount (skillKillEmenyCount,true,true,false, false);
	}
	public void onOverHit_hyper(){ //連擊2下
		if (!mBattleScene.countHitCount) {
			return;
		}
		// A flat 2 hits per overhit.
		addHitCount (2,false,true,true, false);
	}
	protected void onDoubleHit_hyper(){ 
		if (!mBattleScene.countHitCount) {
			return;
		}
		// Escalates per double hit within one attack: 1, then 2, and so on.
		doubleHitCount ++;
		addHitCount (doubleHitCount,false,true,true, false); 
	}
	public void onFullTeamCombo_hyper(int teamCount){
		if (!mBattleScene.countHitCount) {
			return;
		}
		addHitCount (teamCount,false,true,true, false);
	}
	public void onAttackCount_hyper(){
		if (!mBattleScene.countHitCount) {
			return;
		}
		// Counts attacks this turn. onAttackAdd_hyper converts the count, and collidedHero_hyper
		// uses it to tell whether a linked hero attacked.
		attackCount ++; //判斷是否有攻擊到要用
	}
	public void onAttackAdd_hyper(){
		if (!mBattleScene.countHitCount) {
			return;
		}
		if (attackCount > 0) { //有被攻擊到
			// One hit, plus one more per full five attacks: 4 attacks give 1, 5 give 2, 12 give 3.
			addHitCount (attackCount/5 +1,false,true,true, false); //第5下開始 +1
		}
	}
	public List<Heros> collidedHeroList;
	public void collidedHero_hyper(){ // 會進來好幾次
		if (!mBattleScene.countHitCount) {
			return;
		}
		// The list built by calTotalCollHero can include this hero through a partner, so a count
		// above 1 means at least one other hero was linked, and count - 1 leaves self out.
		// Example: three linked heroes give 2 hits if any of them attacked.
		if (collidedHeroList.Count>1) { //有碰到才算
			bool Attacked = false; //有攻擊才算
			for (int i = 0; i < collidedHeroList.Count; i++) {
				if (collidedHeroList [i].attackCount > 0) {
					Attacked = true;
				}
			}
			if (Attacked) {
				addHitCount (collidedHeroList.Count - 1, false, true, true, false); //目前數量-1
			}
		}
	}
	public void SetStartUpHyperValue(float value){ //CONFIG.
		// Grants a share of the threshold without animation or step effect; 0.5 gives 15 hits.
		addHitCount(((int)(hyper_mode_hit * value)),false, false, false, false);
	}
	public void calTotalCollHero(){ //總共碰到幾個英雄, nested找連鎖碰到的英雄, 實現傳遞性
		collidedHeroList = getCollList (new List<Heros>());
	}
	/// <summary>
	/// Depth-first walk over collision partners, sharing one visited list so each hero is added
	/// once and cycles end. Heroes that are inactive, unspawned or dead are skipped and not
	/// explored.
	/// </summary>
	private List<Heros> getCollList(List<Heros> list){
		if (collidedHeroList == null) {
			return list;
		} else if (collidedHeroList.Count == 0) {
			return list;
		}
		for (int i = 0; i < collidedHeroList.Count; i++) {
			if (collidedHeroList [i] != null && collidedHeroList [i].gameObject.activeSelf &&
			    collidedHeroList [i].spawned && !collidedHeroList [i].isDie () && !list.Contains (collidedHeroList [i])) {
				list.Add (collidedHeroList [i]);
				list = collidedHeroList [i].getCollList (list);
			}
		}
		return list;
	}
	public float attackDamage_link(float damage){ //連鎖傷害 5% 5.25% 5.5% 5.75 6%
		Heros theHero = this;
		float linkplus = 0;
		foreach (PassiveSkills passive in theHero.passiveList)
		{
			Dictionary<string, object> skillParam = (Dictionary<string, object>)passive.param;
			if (skillParam.ContainsKey ("ChainLinkDmgBuff")) {
				Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam ["ChainLinkDmgBuff"];
				float value = Parser.JsonParse<float> (pSkill.ContainsKey ("factor") ? pSkill ["factor"] : 0);
				linkplus +=  value;
			}
		}
		// The result is a damage factor for ReportDoDamageOn, not a damage amount. Example: factor
		// 0.1 in hyper mode with 3 linked heroes gives 0.1 * (1 + 0.15 * 3) = 0.145.
		float factor = 0.05f;
		if (isHyper) {
			factor = 0.15f;
		}
		factor += linkplus;
		int linkHeroNum = collidedHeroList.Count;
		return damage * (1 + (factor) * (float)linkHeroNum); //(factor)要先換算 , 否則顯示上錯誤
	}
	public void attackSameTarget_hyper(int count){
		if (!mBattleScene.countHitCount) {
			return;
		}
		addHitCount (count,false,true,true, false);
	}
	//hyper
	public void setHyperFace(Sprite sprite){
		// Expects at least two hyper sprites.
		hyperCharSprite [0].sprite = sprite;
		hyperCharSprite [1].sprite = sprite;
	}
	public void setHyperEnable(){
		isHyper = true;
		applyHyper ();
	}
	private void applyHyper(){
		// Entering hyper installs the hyper passive at factor 0.5, plays the effects with area
		// damage, then resets hitCount and the bar to zero.
		setupHyperPassive (0.5f);
		updateHyperEffect ();
		hitCount = 0;
		setHitCount (0, true, true, true);
	}
	public void updateHyperEffect(bool withDamage = true){
		// The looping hyper visuals show only while isHyper is set. Any previous hyper effect
		// object is hidden before a new one replaces it. load passes false to skip the damage.
		if (isHyper) {
			heroHyperAnim.Play("heroHyper3");
			HpBar.setGlowActive (true);
			((SpriteRenderer)hyperCharSprite [0]).gameObject.SetActive (true);
			((SpriteRenderer)hyperCharSprite [1]).gameObject.SetActive (true);
			hyperEffect1.SetActive (true);
			hyperEffect2.SetActive (true);
		}
		if (hyperEffect != null && hyperEffect.gameObject.activeSelf) {
			hyperEffect.SetActive (false);
		}
		hyperEffect = attackEffectController.playHeroHyperEffect (this,3);
		attackEffectController.playHyperWakeUpText(transform);

		if (withDamage) {
			hyperDamage ();
		}
	}
	private void hyperDamage(){ //點踩輪通通做到整塊罐子, passive技能中的比較精確 (近戰系統左右範圍)(遠程扇形)輪流(魔導)看目標技能可不可以攻擊.
		// Living, active attackable monsters within 15 of the hero take damage factor 0.1, scaled
		// by the link bonus, after a 0.3 s pause.
		List<BattleObject> target = mBattleScene.getCanAttackMonsterList ();
		for (int i = target.Count - 1; i >= 0 ; i--) {
			if(!(target[i] != null) || target[i].isDie() || !target[i].gameObject.activeSelf) {
				target.RemoveAt(i);
			}
		}
		target = Ranger.checkInRange(transform.position, 15, target);
		BattleFieldCamera.getInstance().addTarget(target);
		StartCoroutine (hyperDamageOn (0.3f, target, 0.1f)); //停頓(*1.5)！
		if (attackEffectController.getEnableEffect ()) {
			attackEffectController.playHeroHyperDamageEffect (this);
		}
	}
	private void checkHyperEnd(){
		if (isHyper) {
			setHyperDisable ();
		}
	}
	/// <summary>
	/// Hides all hyper visuals and the step effect. The hyper passive is removed only if hyper was
	/// active, and the flag is always cleared.
	/// </summary>
	public void setHyperDisable(){
		heroHyperAnim.Stop();
		HpBar.setGlowActive(false);
		((SpriteRenderer)hyperCharSprite [0]).gameObject.SetActive (false);
		((SpriteRenderer)hyperCharSprite [1]).gameObject.SetActive (false);
		hyperEffect1.SetActive (false);
		hyperEffect2.SetActive (false);
		if (stepEffect != null) {
			stepEffect.hide ();
			isShowStepEffect = false;
		}
		if (hyperEffect != null) {
			hyperEffect.gameObject.SetActive (false);
		}
		if(isHyper){
			resetHyperPassive();
		}
		isHyper = false;
	}
	/// <summary>
	/// Delayed and immediate overloads for lists and single targets. All of them end in the
	/// single-target version, which applies the link bonus before dealing damage.
	/// </summary>
	private IEnumerator hyperDamageOn(float delay, List<BattleObject> target, float damage, bool countCombo = false){
		yield return new WaitForSeconds (delay);
		hyperDamageOn (target, damage, countCombo);
	}
	private IEnumerator hyperDamageOn(float delay, BattleObject target, float damage, bool countCombo = false){
		yield return new WaitForSeconds (delay);
		hyperDamageOn (target, damage, countCombo);
	}
	private void hyperDamageOn(List<BattleObject> targetList, float damage, bool countCombo = false){
		for (int i = 0; i < targetList.Count; i++) {
			hyperDamageOn (targetList[i], damage, countCombo);
		}
	}
	private void hyperDamageOn(BattleObject target, float damage, bool countCombo = false){
		damage = attackDamage_link (damage);
		ReportDoDamageOn (target, damage, countCombo);
	}
	public bool checkHyperLevel(){
		// Returns whether the threshold was reached even when hyper is not applied because a hyper
		// passive is already installed. The step effect is hidden either way.
		bool doHyper = hitCount >= hyper_mode_hit;
		if (checkCanApplyHyper () && doHyper) {
			setHyperEnable ();
		}
		if(stepEffect != null){
			isShowStepEffect = false;
			stepEffect.hide ();
		}
		return doHyper;
	}
	public bool checkCanApplyHyper(){
		// Any installed hyper passive blocks a new one, so hyper cannot stack.
		bool toApply = true;
		if (mPassiveList != null) {
			for (int i = mPassiveList.Count - 1; i >= 0; i--) {
				if (mPassiveList [i].isHyperPassive) {
					toApply = false;
				}
			}
		}
		return toApply;
	}
	public bool willHyper(int hitCount){
		return hitCount >= hyper_mode_hit;
	}
	/// <summary>
	/// Unless forced, nothing shows while the scene is not counting hits. The step effect is
	/// fetched and attached the first time it is needed.
	/// </summary>
	public void setHitCount(int hit, bool force = false, bool withAnim = true, bool withStepEffect = true){
		if (!mBattleScene.countHitCount && !force) {
			return;
		}
		if (attackEffectController.getEnableEffect() && withStepEffect) {
			if (stepEffect == null) {
				stepEffect = attackEffectController.getHyperStepEffect ();
				if (stepEffect != null) {
					stepEffect.transform.SetParent (transform);
					stepEffect.transform.localPosition = new Vector3(0, 0, 0);
					stepEffect.gameObject.SetActive (true);
				}
			}
			isShowStepEffect = true;
			stepEffect.show (hit);
		}
		float spBar = 0;
		spBar = hit / hyper_mode_hit;
		if(spBar > 1){
			spBar = 1;
		}
		if (withAnim) {
			HpBar.setSpBar (spBar);
		} else {
			HpBar.setSpBarNoAnim(spBar);
		}
	}
	private void playHitCountEffect(){
		// Attached to the coin sprite on first use. It is switched off and on again so the effect
		// restarts on every hit.
		if (hitCountEffect == null) {
			Transform effect = attackEffectController.getHitCountEffect ();
			if (effect != null) {
				effect.SetParent (tempAttackAnimator.CoinSprite.transform);
				effect.localScale = new Vector3 (1, 1, 1);
				effect.localPosition = new Vector3 (0, 0, 0.1f); //UI須讓他在正確位置上.
				effect.gameObject.SetActive (false);
				hitCountEffect = effect.gameObject;
			}
		}
		hitCountEffect.gameObject.SetActive (false);
		hitCountEffect.gameObject.SetActive (true);
	}
	/// <summary>
	/// Each applicable buffByHyper passive adds to the base factor per stat; 0.5 plus an atk of 0.2
	/// gives atkp_hyper 0.7. Numbers are formatted with the invariant culture so the JSON always
	/// uses '.' as the decimal point. The text is kept in passiveParam for save and load.
	/// </summary>
	public void setupHyperPassive(float factor = 0.5f){ //破壞式
		float atkAdd = factor;
		float defAdd = factor;
		float rcvAdd = factor;
		float rangeAdd = factor;
		foreach (PassiveSkills passive in passiveList)
		{
			Dictionary<string, object> skillParam	= (Dictionary<string, object>)passive.param;
			if (skillParam.ContainsKey ("buffByHyper")) {
				Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam ["buffByHyper"];
				if (checkCanApplyPassive (this, pSkill)) { 
					atkAdd += Parser.JsonParse<float> (pSkill.ContainsKey ("atk") ? pSkill ["atk"] : 0);
					defAdd += Parser.JsonParse<float> (pSkill.ContainsKey ("def") ? pSkill ["def"] : 0);
					rcvAdd += Parser.JsonParse<float> (pSkill.ContainsKey ("rcv") ? pSkill ["rcv"] : 0);
					rangeAdd += Parser.JsonParse<float> (pSkill.ContainsKey ("range") ? pSkill ["range"] : 0);
				}
			}
		}	
		string paramText = "{\"valueUpElement\":{\"atkp_hyper\":"+atkAdd.ToString(CultureInfo.InvariantCulture)+",\"defp_hyper\":"+defAdd.ToString(CultureInfo.InvariantCulture)+",\"rcvp_hyper\":"+rcvAdd.ToString(CultureInfo.InvariantCulture)+",\"rangep_hyper\":"+rangeAdd.ToString(CultureInfo.InvariantCulture)+"}}";
		passiveParam = paramText;
		setupHyperPassive (paramText);
	}
	private void setupHyperPassive(string s){
		// An empty string installs nothing, which load relies on when no hyper passive was saved.
		if (s != string.Empty) { 
			Dictionary<string, object> param = (Dictionary<string, object>)Json.Deserialize(s);
			setupOnePassive(-1,param,false,false,true);
		}
	}
	public void resetHyperPassive(){
		if (mPassiveList != null) {
			// Walks backwards so RemoveAt does not skip the next entry.
			for (int i = mPassiveList.Count - 1; i >= 0; i--) {
				if (mPassiveList [i].isHyperPassive) {
					mPassiveList [i].Uninstall ();
					mPassiveList.RemoveAt (i);
				}
			}
		}
	}

	public void hyperAttackSkill(BattleObject target, float damage){
		// Chooses the hyper follow-up by attack type; other types do nothing.
		switch (attackType) {
		case AttackType.MELEE: 	hyperAttackSkill_Melee(target, damage); 	break;
		case AttackType.RANGE: 	hyperAttackSkill_Range(target, damage); 	break;
		case AttackType.MAGE: 	hyperAttackSkill_Mage(target, damage); 		break;
		}
	}
	protected void hyperAttackSkill_Melee(BattleObject target, float damage){
		float range = 2.5f;
		// Attackable objects within the given reach of the hit target (2.5 doubled) take damage
		// factor 0.1 after 0.2 s.
		List<BattleObject> hitTarget = Ranger.checkInRange (target.transform.position, range * 2, mBattleScene.getHeroCanAttackList());
		StartCoroutine (hyperDamageOn (0.2f, hitTarget, 0.1f, false));
		attackEffectController.playHyperAttackSkillEffect_Melee (target.transform.position);
	}
	protected void hyperAttackSkill_Range(BattleObject target, float damage){
		StartCoroutine(_hyperAttackSkill_Range(target, damage));
	}
	protected IEnumerator _hyperAttackSkill_Range(BattleObject target, float damage){
		List<BattleObject> allTarget = getTargetInRange ();
		// Three projectiles at the same target, 0.1 s apart, each dealing its damage on arrival.
		for(int i=0;i<3;i++){
			yield return new WaitForSeconds (0.1f);
			StartCoroutine(rangeAttackSkill (target));
		}
	}
	private IEnumerator rangeAttackSkill(BattleObject to){
		Transform effect = attackEffectController.GetEffect("EffectsFX/Prefabs/BattleAttack/NormalAttack/Range/LongAttack"+AttackEffectController.GetElementString(Nature.Element.WATER)+"_small");
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_hyper_range_V02");

		Vector3 p0 = transform.position;
		// The control point is offset randomly around the hero by up to half of rand, so each
		// projectile bends differently.
		float rand = 10 + mBattleScene.getRandomValue () * 10;
		Vector3 p1 = p0 + new Vector3 (rand * (mBattleScene.getRandomValue() - 0.5f ), rand * (mBattleScene.getRandomValue () - 0.5f), 0);
		Vector3 p3 = to.transform.position;
		Vector3 p2 = p3 + new Vector3 (rand * (mBattleScene.getRandomValue() -0.5f), rand * (mBattleScene.getRandomValue () -0.5f), 0);
		effect.gameObject.SetActive (true);
		float animTime = 0.5f;
		float time = 0f;
		while (time < animTime) {
			// Moves along the curve in fixed steps for 0.5 s, snaps to the target, then deals
			// damage factor 0.03.
			effect.position = CalculateBezierPoint(time/animTime, p0, p1, p3, p3 );
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
		}
		effect.position = p3;
		yield return new WaitForFixedUpdate();
		effect.gameObject.SetActive (false);
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/hyper_rrange_V02");
		//damage
		hyperDamageOn(to, 0.03f, false);
	}
	protected void hyperAttackSkill_Mage(BattleObject target, float damage){
		StartCoroutine(magicAttackSkill(target));
	}
	private IEnumerator magicAttackSkill(BattleObject target){
		// A beam from the hero to the target, 1.3 wide. Objects hit by either of two parallel
		// raycasts on the beam's edges that are also attackable take damage factor 0.1 after 0.3
		// s; the effect is hidden 1 s later.
		HyperMagicSkill effect = attackEffectController.GetEffect ("EffectsFX/Prefabs/BattleFX_combo/fx_hyper_magicHit_" + AttackEffectController.GetElementString2 (Nature.Element.WATER)).GetComponent<HyperMagicSkill>();
		StartCoroutine (effect.play (transform, target.transform));
		float dis = Vector2.Distance (transform.position, target.transform.position);
		List<BattleObject> allTarget = mBattleScene.getHeroCanAttackList();
		Vector3 dir = (target.transform.position - transform.position).normalized;
		float laserWidth = 1.3f;
		// Rotating the direction 90 degrees about z gives the perpendicular: for a direction of
		// (1,0) the first ray starts 0.65 above the effect position and the second 0.65 below.
		Vector3 from1 = effect.transform.position + (Quaternion.Euler(0, 0, 90) * dir * laserWidth / 2f);
		Vector3 from2 = effect.transform.position + (Quaternion.Euler(0, 0, -90) * dir * laserWidth / 2f);
		List<BattleObject> result = new List<BattleObject> ();
		List<BattleObject> from1List = raycastObject(from1, dir, dis);
		List<BattleObject> from2List = raycastObject(from2, dir, dis);
		for (int i = 0; i < from1List.Count; i++) {
			if (!result.Contains (from1List [i])) {
				if (allTarget.Contains (from1List [i])) {
					result.Add (from1List [i]);
				}
			}
		}
		for (int i = 0; i < from2List.Count; i++) {
			if (!result.Contains (from2List [i])) {
				if (allTarget.Contains (from2List [i])) {
					result.Add (from2List [i]);
				}
			}
		}
		yield return new WaitForSeconds (0.3f);
		hyperDamageOn (result, 0.1f, false);
		yield return new WaitForSeconds (1f);
		effect.gameObject.SetActive (false);
	}
	private List<BattleObject> raycastObject(Vector2 from, Vector2 dir, float dis){
		List<BattleObject> result = new List<BattleObject> ();
		// Keeps only hits whose transform has a BattleObject.
		RaycastHit2D[] targets = Physics2D.RaycastAll(from, dir, dis);
		if (targets != null) {
			for (int i = 0; i < targets.Length; i++) {
				BattleObject obj = targets [i].transform.GetComponent<BattleObject> ();
				if (obj != null) {
					result.Add (obj);
				}
			}
		}
		return result;
	}
	//貝茲算法
	public static Vector3 CalculateBezierPoint(float t,Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3) 
	{
		// Cubic Bernstein form: t = 0 gives p0, t = 1 gives p3, and t = 0.5 weights the four
		// points 0.125, 0.375, 0.375, 0.125.
		float oneMinusT = 1f - t;
		float tSquared = t * t;
		float oneMinusTSquared = oneMinusT * oneMinusT;
		float oneMinusTCubed = oneMinusTSquared * oneMinusT;
		float ttTimesT = tSquared * t;
		Vector3 result = oneMinusTCubed * p0;
		result += 3 * oneMinusTSquared * t * p1;
		result += 3 * oneMinusT * tSquared * p2;
		result += ttTimesT * p3;
		return result;
	}
	public void resetHitCount() {
		// Clears the bar, the counter and the label; hyper mode itself is not touched.
		if (HpBar != null) {
			HpBar.resetSpBar ();
		}
		hitCount = 0;
		if (hitCountLabel != null) {
			hitCountLabel.reset ();
		}
	}

	protected HitCountLabel hitCountLabel;
	public int hitCount;
	[HideInInspector]
	public List<BattleObject> randomAttackList = new List<BattleObject>();
	public bool checkRandomAttack(List<BattleObject> targetList){ //被動技能機率攻擊用.
		bool isRandom = false;
		float ranAtkPer = 0;
		float atkBonus = 0;
		// If several randomAtkbuffPer passives exist, the last one read wins, because the values
		// are overwritten instead of summed.
		foreach (PassiveSkills passive in passiveList)
		{
			Dictionary<string, object> skillParam	= (Dictionary<string, object>)passive.param;
			if (skillParam.ContainsKey ("randomAtkbuffPer")) {
				Dictionary<string, object> pSkill = (Dictionary<string, object>)skillParam ["randomAtkbuffPer"];
				float value = Parser.JsonParse<float> (pSkill.ContainsKey ("ranAtkPer") ? pSkill ["ranAtkPer"] : 0);
				atkBonus = Parser.JsonParse<float> (pSkill.ContainsKey ("atk") ? pSkill ["atk"] : 0);
				ranAtkPer =  value;
			}
		}
		randomAttackList.Clear ();
		List<BattleObject> lastMonsterList = new List<BattleObject>();
		// Each distinct monster is rolled once, with chance ranAtkPer / 100 + 0.1: 20 gives 0.3,
		// and with no passive the chance is 0.1.
		for (int j = 0; j < targetList.Count; j++) {
			if (targetList [j] is Monster) {
				if (!lastMonsterList.Contains (targetList [j])) {
					lastMonsterList.Add (targetList [j]);
					if (mBattleScene.getRandomValue () < (ranAtkPer / 100) + 0.1f) {
						randomAttackList.Add (targetList [j]);
						isRandom = true;
					}
				}
			}
		}
		return isRandom;
	}
}
