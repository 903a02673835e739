/*
 * Pools and plays the battle's visual effects and sounds, and times some damage and heal calls to
 * match them. A lazily created singleton GameObject keeps each pooled effect as an inactive child
 * in effectList, named by the last segment of its Resources path. GetRes reuses an inactive copy
 * of that name, clones one when all copies are busy, or loads the prefab fresh. The Preload
 * methods fill the pool before battle. The play methods place a copy, and the PlayEffect
 * coroutines activate it, wait its duration, then deactivate it and hand it back to the
 * controller. Boss prefabs live in a separate static list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class AttackEffectController : MonoBehaviour {
	#region FX Const

	private const string BATTLE_FX_PATH = "EffectsFX/Prefabs/BattleAttack/";
	private const string COINS_STATUS_FX_PATH = "EffectsFX/Prefabs/BattleStatus/";
	
	#endregion

    /// <summary>
    /// Loop counts for the preload methods: how many times each one asks GetRes for its resource.
    /// </summary>
    private const int RANGE_ATTACK_AMOUNT = 1;
    private const int MAGE_ATTACK_AMOUNT = 1;
	private const int SUPER_CHARGE_AMOUNT = 1;
	private const int SUPER_ATTACK_AMOUNT = 1;
    private const int COMBO_TEXT_AMOUNT = 1;
    private const int COMBO_MARK_AMOUNT = 1;
    private const int DAMAGE_AMOUNT = 1;
	private const int PERFECT_TEXT_AMOUNT = 1;

    /// <summary>
    /// Base path for range projectiles. GetResName appends the capitalised element from
    /// GetElementString, so a fire range attack loads ".../Range/LongAttackFire".
    /// </summary>
    private const string RANGE_ATTACK = "EffectsFX/Prefabs/BattleAttack/NormalAttack/Range/LongAttack";
	private const string RANGE_ATTACK_HIT = "EffectsFX/Prefabs/BattleAttack/NormalAttack/Range/LongAttackHit";
    /// <summary>
    /// Seconds a range projectile needs per 150 units of travel. PlayRangeNormalAttackEffect scales
    /// this by the distance.
    /// </summary>
    private const float RANGE_ATTACK_TIME = 3.3f;
    private const string MAGE_ATTACK = "EffectsFX/Prefabs/BattleAttack/NormalAttack/Mage/MagicAttack";
    /// <summary>
    /// Fixed time the mage burst stays active. The Props mage overload also returns it so the
    /// caller can time the hits.
    /// </summary>
    private const float MAGE_ATTACK_TIME = 1.5f;
    private const string SUPER_CHARGE = "EffectsFX/Prefabs/BattleAttack/SuperSkillCharge/SkillCharge";
    /// <summary>
    /// Folder prefix for super skill attack effects. GetSkillResName appends the skill's
    /// effectPrefab, or a default circle name when that is empty.
    /// </summary>
    public const string SUPER_ATTACK = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/";
    private const string COMBO_TEXT = "EffectsFX/Prefabs/BattleFX_combo/fx_combo_popup";
    /// <summary>
    /// Seconds the combo popup stays active. PreloadCombo also uses this value as the X and Y scale
    /// of the combo mark.
    /// </summary>
    private const float COMBO_TEXT_TIME = 1.2f;
    private const string COMBO_MARK = "EffectsFX/Prefabs/BattleAttack/ComboAttack/Battle Combo Mark";
	private const string COMBO_TEXT1 = "EffectsFX/Prefabs/BattleFX_combo/fx_combo_popup_lv1";
	private const string COMBO_TEXT2 = "EffectsFX/Prefabs/BattleFX_combo/fx_combo_popup_lv2";
	private const string COMBO_TEXT3 = "EffectsFX/Prefabs/BattleFX_combo/fx_combo_popup_lv3";
	private const string COMBO_TEXT4 = "EffectsFX/Prefabs/BattleFX_combo/fx_combo_popup_lv3";
	private const string COMBO_EFFECT1 = "EffectsFX/Prefabs/BattleFX_combo/fx_combo_popup_blue_lv1";
	private const string COMBO_EFFECT2 = "EffectsFX/Prefabs/BattleFX_combo/fx_combo_popup_blue_lv2";
	private const string COMBO_EFFECT3 = "EffectsFX/Prefabs/BattleFX_combo/fx_combo_popup_blue_lv3";
    /// <summary>
    /// Pooled damage number prefab. GetRes runs DamageText.Setup on copies of it that are freshly
    /// loaded from Resources.
    /// </summary>
    private const string DAMAGE = "EffectsFX/Prefabs/BattleAttack/DamageDisplay";
    private const string CRI_SPRITE = "EffectsFX/Prefabs/BattleAttack/CriSprite";
	public const string HEAL_TEXT = "Prefabs/BattleUI/HealDisplay";
	/// <summary>
	/// Folder for boss prefabs. preloadBossPrefab joins it with a slash and the prefab name.
	/// </summary>
	private const string BOSS_PREFAB_PATH = "Prefabs/Boss";
	private const string PERFECT_EFFECT = "EffectsFX/Prefabs/BattleFX_MagicCircle/fx_perfect";
	private const string PERFECT_TEXT = "EffectsFX/Prefabs/BattleFX_MagicCircle/fx_text_perfect";
	private const string GREAT_TEXT = "EffectsFX/Prefabs/BattleFX_MagicCircle/fx_text_great";
	private const string GOOD_TEXT = "EffectsFX/Prefabs/BattleFX_MagicCircle/fx_text_good";
	/// <summary>
	/// Seconds the perfect, great or good text stays active in playPerfectEffect.
	/// </summary>
	private const float PERFECT_TEXT_TIME = 1.5f;
	private const float PERFECT_EFFECT_TIME = 1.5f;

	#region FX Const New
	
	private const string GUARD_EFFECT = "EffectsFX/Prefabs/BattleFX_guard/fx_guard";
	private const string HEAL_EFFECT = "EffectsFX/Prefabs/BattleStatus/Status_Recover";
	private const string CLEARFLOWER_EFFECT = "EffectsFX/Prefabs/BattleStatus/Status_Clear";
	private const string CLEARFIRE_EFFECT = "EffectsFX/Prefabs/BattleStatus/Status_Burn_disappear";
	private const string BURN_EFFECT = "EffectsFX/Prefabs/BattleStatus/Status_Burn_hurt";
	private const string INFLOWERCIRCLE_EFFECT = "EffectsFX/Prefabs/BattleStatus/Status_Dust_appear";
	private const string INATKCIRCLE_EFFECT = "EffectsFX/Prefabs/BattleStatus/Status_AttackUp";
	private const string DEBUG_EFFECT = "EffectsFX/Prefabs/BattleStatus/Status_bug_appear";
	
	private const string TELE_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Additional/Teleport";
	private const string PULL_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Additional/absorb";
	private const string SixPuLL_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starskill/skillLightCircle_6star2";
	private const string PUSH_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Additional/dash";
	private const string FLEE_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Additional/fleeAway";
	private const string THURDER_EFFECT = "EffectsFX/Prefabs/thunder_hit";
	private const string SUCK_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Additional/bloodsuck";
	private const string SUCK_HP_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Additional/bloodTrail";
	private const string HEAL_BALL_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Additional/HealBall";
	private const string HEAL_TOUCH_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Additional/HealTouch";
	private const string MISS_EFFECT = "EffectsFX/Prefabs/BattleFX_combo/fx_miss";
	private const string MISS_RETURN_EFFECT = "EffectsFX/Prefabs/Red_hit";
	private const string FROZEN_DISAPPEAR_EFFECT = "EffectsFX/Prefabs/BattleStatus/Status_frozen_disappear";
	
	public bool finalChain = false;
	
	/// <summary>
	/// These boss bases end in an underscore and take the capitalised element name:
	/// BOSS_ATTACK_EFFECT with WATER gives ".../BossAttack_Water".
	/// </summary>
	private const string BOSS_ATTACK_EFFECT = "EffectsFx/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/BossAttack_";
	private const string BOSS_ATTACK_FULL_SCREEN_EFFECT = "EffectsFx/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/BossAttackFullScreen_";
	private const string BOSS_ATTACK_CIRCLE_EFFECT = "EffectsFx/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/BossAttackCircle_";
	private const string BOSS_ATTACK_CIRCLE_L_EFFECT = "EffectsFx/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/BossAttackCircle_L_";
	private const string BOSS_ATTACK_SPIK_ACTION_EFFECT = "EffectsFx/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/BossAttackSkipAction";
	private const string BOSS_ATTACK_CLEAR_SP_EFFECT = "EffectsFx/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/BossAttackSpClear";
	private const string BOSS_HEAL = "EffectsFx/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/BossHeal";
	private const string BOSS_ATTACK_RUSH_EFFECT = "EffectsFx/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/BossAttackRush_";
	private const string BOSS_ATTACK_RUSH_POISON_EFFECT = "EffectsFx/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/BossAttackRush_Poison";
	private const string BOSS_ATTACK_PULL_FROZEN_EFFECT = "EffectsFx/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/BossAttack_Pull_Frozen";
	private const string BOSS_ATTACK_CIRCLE_POISON_EFFECT = "EffectsFx/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/BossAttackCircle_Poison";

	private const string REVIVE_EFFECT = "EffectsFX/Prefabs/BattleStatus/Status_Revive";
	private const string CALL_MONSTER_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/skillMagicCircle";
	private const string CALL_SUMMON_DARK_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Assign/SkillDarkAssign_Monster";

	private const string JUMP_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Boss/Gound_Smoke";
	private const string CIRCLE_CLEAR_EFFECT = "EffectsFX/Prefabs/range_disappear";

	private const string CHAIN_LV1_EFFECT = "EffectsFX/Prefabs/BattleFX_combo/fx_chain_text_lv1";
	private const string CHAIN_LV2_EFFECT = "EffectsFX/Prefabs/BattleFX_combo/fx_chain_text_lv2";
	private const string CHAIN_LV3_EFFECT = "EffectsFX/Prefabs/BattleFX_combo/fx_chain_text_lv3";
	private const string CHAIN_LV4_EFFECT = "EffectsFX/Prefabs/BattleFX_combo/fx_chain_text_lv4";
	private const string HYPER_CHAIN_LV1_EFFECT = "EffectsFX/Prefabs/BattleFX_combo/fx_hyper_chain_text_lv1";
	private const string HYPER_CHAIN_LV2_EFFECT = "EffectsFX/Prefabs/BattleFX_combo/fx_hyper_chain_text_lv2";
	private const string HYPER_CHAIN_LV3_EFFECT = "EffectsFX/Prefabs/BattleFX_combo/fx_hyper_chain_text_lv3";
	private const string HYPER_CHAIN_LV4_EFFECT = "EffectsFX/Prefabs/BattleFX_combo/fx_hyper_chain_text_lv4";
	private const string FLICK_START_EFFECT = "EffectsFX/Prefabs/fx_flick_start";
	private const string LIGHTING_BALL_EFFECT = "EffectsFX/Prefabs/BattleAttack/NormalAttack/Range/LongAttackLight_passive";
	public const string LIGHT_RECOVERY = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/SkillLightAssign_Recovery";
	private const string CHAIN_BUFF_EFFECT = "EffectsFX/Prefabs/thunder_hit_passive";

	public const string LIGHT_HEAL = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/SkillLightRecovery";
	public const string DieboomCircle = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/skillFireCircle5_M";

	//superskill
	public const string SIX_STAR_BEAST = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/Beast";
	public const string SIX_STAT_EXPLOSION = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/SkillFireCircle6star";
	public const string SIX_STAR_WATER_CIRCLE = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/skillWaterCircle6star";
	public const string SIX_STAR_WATER_CIRCLE_MID = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/skillWaterCircle6star_Mid";
	public const string SIX_STAR_WOOD_CIRCLE = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/skillWoodCircle_6star2";
	public const string SIX_STAR_LIGHT_SUMMON = "EffectsFX/Prefabs/BattleFX_MagicCircle/fx_goldenChar";
	public const string SIX_STAR_LIGHT_SUMMON_START_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/SkillLightCircleL_2374";
	public const string SIX_STAR_WOOD_WIND1 = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/SkillWoodStraightL_2373_juqi";
	public const string SIX_STAR_WOOD_WIND2 = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/SkillWoodStraightL_2373_shoot";
	public const string SIX_STAR_WOOD_WIND3 = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/SkillWoodStraightL_2373_zidan";
	public const string SIX_STAR_WOOD_WIND4 = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/SkillWoodStraightL_2373_boom";
	public const string  MAY_C= "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/SkillWaterCircleM_2364_crash";
	public const string  MAY_C2= "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/SkillWaterCircleM_2364";
	public const string  MAY_C3= "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/SkillWaterCircleM_2364_Keeping";
	public const string  MAY_C4= "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/SkillWaterCircleM_2364_Ball";
	public const string  BaoGBro= "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/SkillFireCircleS_2358_crack";


	/// <summary>
	/// Effect keys for PlayStatusEffect. PlayEffect compares the key with the stopped and fire
	/// paths to decide on size scaling. Some keys name the same file. Pooling matches by file name
	/// only, so those keys share one set of instances.
	/// </summary>
	private const string _STATUS_POSION = "EffectsFX/Prefabs/BattleStatus/Status_Posion";
	private const string _STATUS_STUNNED = "EffectsFX/Prefabs/BattleStatus/Status_stun";
	private const string _STATUS_STOPPED = "EffectsFX/Prefabs/BattleStatus/Status_stop";
	private const string _STATUS_ATKUP = "EffectsFX/Prefabs/BattleStatus/Status_AttackUp_type2";
	private const string _STATUS_ATKDOWN = "EffectsFX/Prefabs/BattleStatus/Status_AttackDown";
	private const string _STATUS_DEFUP = "EffectsFX/Prefabs/BattleStatus/Status_Defense_type2";
	private const string _STATUS_DEFDOWN = "EffectsFX/Prefabs/BattleStatus/Status_DefenseDown";
	private const string _STATUS_FLOWERPOWDER = "EffectsFX/Prefabs/BattleStatus/Status_Dust";	
	private const string _STATUS_BUG = "EffectsFX/Prefabs/BattleStatus/Status_bug";
	private const string _STATUS_ELEMENTDAMAGEDOWN_WATER = "EffectsFX/Prefabs/BattleStatus/Status_Defense_Water";
	private const string _STATUS_ELEMENTDAMAGEDOWN_FIRE = "EffectsFX/Prefabs/BattleStatus/Status_Defense_Fire";
	private const string _STATUS_ELEMENTDAMAGEDOWN_WOOD = "EffectsFX/Prefabs/BattleStatus/Status_Defense_Wood";
	private const string _STATUS_ELEMENTDAMAGEDOWN_LIGHT = "EffectsFX/Prefabs/BattleStatus/Status_Defense_Light";
	private const string _STATUS_ELEMENTDAMAGEDOWN_DARK = "EffectsFX/Prefabs/BattleStatus/Status_Defense_Dark";
	private const string _STATUS_ELEMENTNODAMAGE_WATER = "EffectsFX/Prefabs/BattleStatus/Status_Defense_Water";
	private const string _STATUS_ELEMENTNODAMAGE_FIRE = "EffectsFX/Prefabs/BattleStatus/Status_Defense_Fire";
	private const string _STATUS_ELEMENTNODAMAGE_WOOD = "EffectsFX/Prefabs/BattleStatus/Status_Defense_Wood";
	private const string _STATUS_ELEMENTNODAMAGE_LIGHT = "EffectsFX/Prefabs/BattleStatus/Status_Defense_Light";
	private const string _STATUS_ELEMENTNODAMAGE_DARK = "EffectsFX/Prefabs/BattleStatus/Status_Defense_Dark";
	private const string _STATUS_STOPPED_DARK = "EffectsFX/Prefabs/BattleStatus/Status_stop_dark";
	private const string _STATUS_STOPPED_LIGHT = "EffectsFX/Prefabs/BattleStatus/Status_stop_light";
	private const string _STATUS_FROZEN = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Additional/Base_frozen";
	private const string _STATUS_FIRE = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Additional/Base_fire";
	private const string _STATUS_DAMAGEDOWN_MELEE = "EffectsFX/Prefabs/BattleStatus/Status_Guard_melee";
	private const string _STATUS_DAMAGEDOWN_RANGE = "EffectsFX/Prefabs/BattleStatus/Status_Guard_range";
	private const string _STATUS_DAMAGEDOWN_MAGE = "EffectsFX/Prefabs/BattleStatus/Status_Guard_mage";
	private const string _STATUS_ELEMENTDAMAGEDOWN_ALL = "EffectsFX/Prefabs/BattleStatus/status_defense_all";
	private const string _STATUS_CRIUP = "EffectsFX/Prefabs/BattleStatus/Status_AttackUp_type2";
	private const string _STATUS_BLEED = "EffectsFX/Prefabs/BattleStatus/Status_bleed";
	private const string _STATUS_TAUNT = "EffectsFX/Prefabs/BattleStatus/Status_taunt";

	private const string PROPS_BUG_DAMAGE_CIRCLE_DISAPPEAR_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Additional/BugCircleDisappear";
	private const string PROPS_CANNON_HIT_EFFECT = "EffectsFX/Prefabs/props_Cannon_Hit";

	private const string _DOUBLE_HIT = "EffectsFX/Prefabs/BattleFX_combo/fx_double_hit";
	private const string _TRIPLE_HIT = "EffectsFX/Prefabs/BattleFX_combo/fx_triple_hit";
	private const string _QUADRA_HIT = "EffectsFX/Prefabs/BattleFX_combo/fx_quadra_hit";
	private const string _PENTA_HIT = "EffectsFX/Prefabs/BattleFX_combo/fx_penta_hit";
	private const string _MOVE_AGAIN = "EffectsFX/Prefabs/BattleFX_combo/fx_buff_move_chi";
	/// <summary>
	/// Base path for the hyper aura. playHeroHyperEffect appends S, M or L according to the coin's
	/// size.
	/// </summary>
	private const string _HYPER_DAMAGE_EFFECT = "EffectsFX/Prefabs/BattleFX_combo/fx_hyper_hit_";
	private const string _HYPER_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/HyperSkill/fx_hyper_fire_";
	private const string _HYPER_SKILL_MELEE = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/HyperSkill/hyperSkillLight_melee";
	private const string _HYPER_SKILL_HIT_MELEE = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/HyperSkill/hyperSkillfire_melee";
	private const string _HYPER_SKILL_RANGE = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/HyperSkill/hyperSkillWater_Range";
	private const string _HYPER_SKILL_RANGE2 = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/HyperSkill/hyperSkillWater_Range_Trails";
	private const string _HYPER_SKILL_HIT_RANGE = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/HyperSkill/hyperSkillWater_Range_hit";
	private const string _HYPER_SKILL_MAGE = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/HyperSkill/hyperSkillWater_Full";
	private const string _HYPER_SKILL_HIT_MAGE = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/HyperSkill/hyperSkillWater_Full_hit";
	private const string _HYPER_SKILL_STEP = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/HyperSkill/fx_hyper_step";
	private const string _HYPER_HIT_COUNT_EFFECT = "EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/HyperSkill/hyper_count";
	private const string Hit_COUNT_LABEL = "EffectsFX/Prefabs/BattleAttack/HitCountLabel";
	//重生區
	private const string SP_IN_EFFECT = "EffectsFX/Prefabs/soulPoint_in";

	#endregion

    public bool showChain = false;

    /// <summary>
    /// Steps of an attack's visuals. The parameterless GetResName maps only DAMAGE, COMBOTEXT,
    /// COMBOMARK and the three judgement texts to a path. CHARGE and ATTACK go through
    /// GetSkillResName, and ATTACK also goes through the element and attack type overload.
    /// </summary>
    public enum AttackEffectStep
    {
        CHARGE, //裝飾圖
        ATTACK, //攻擊圖
        COMBOHIT, //combohit
        DAMAGE, //傷害numbers
        COMBOTEXT, //ComboText
        COMBOMARK, //ComboMark
        PERFECT,
        GREAT,
        GOOD
    }
    /**
     * Data
     * */
    private UnityEngine.Animation criSpriteAnim;
    /**
     * Controller
     * */
    private TempSceneController sceneController;
    /// <summary>
    /// Singleton backing field, filled by getInstance on first use.
    /// </summary>
    private static AttackEffectController instance;

	/// <summary>
	/// Static cache of boss prefabs, looked up by GameObject name. Unlike effectList it is shared
	/// by every controller instance and outlives any single instance.
	/// </summary>
	private static List<Transform> bossPrefabList = new List<Transform>();

	/// <summary>
	/// Creates the controller on the first call: a new GameObject at the origin with this component
	/// added, plus a cached scene controller. Unity's null check treats a destroyed component as
	/// null, so a destroyed controller is recreated here too.
	/// </summary>
	public static AttackEffectController getInstance()
	{
		if (instance == null) 
		{
			instance = new GameObject ("AttackEffectController").AddComponent<AttackEffectController>();
			instance.sceneController = TempSceneController.GetInstance();
		}
		
		return instance;
	}

	//for damage
	private void PreloadDamage() 
	{
		// Adds DAMAGE_AMOUNT damage texts to the pool. Passing true makes GetRes run
		// DamageText.Setup on a freshly loaded copy.
		string damageResName = GetResName(AttackEffectStep.DAMAGE);
		if (damageResName.CompareTo(string.Empty) != 0) 
		{
			for (int i = 0 ; i < DAMAGE_AMOUNT ; ++i) 
			{
				Transform damage = GetRes (damageResName, true);
			}
		}
	}

    /// <summary>
    /// Plain flags kept for callers through the setter and getter pairs near the end of the class.
    /// </summary>
    private bool COMBO_EFFECT_ON = true;
    private bool _HYPER_EFFECT_ON = true;
	
	public void DisplayDamage(Vector3 fromPos, int damage, Nature.Element element, DamageText.DamageType damageType, int isEffectDamage, string clipName) {
		// Takes a pooled damage text and lets DamageText.Play position and animate the number.
		DamageText text = GetEffect(AttackEffectStep.DAMAGE).GetComponent<DamageText> ();
		text.Play (fromPos, damage, element, damageType, isEffectDamage, clipName);
		// A blocked hit (BLOCK or BLOCKCRI) also plays the guard sound and shows the guard effect
		// at the same spot.
		if (damageType == DamageText.DamageType.BLOCK || damageType == DamageText.DamageType.BLOCKCRI) {
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/fx_guard");
			playGuardEffect(fromPos);
		}
	}
	
	public int getANIM_AMOUNT() {
		// Fetches a pooled damage text only to read its animation count. The copy is not activated
		// or placed.
		Transform _text = GetEffect (AttackEffectStep.DAMAGE);
		
		DamageText text = _text.GetComponent<DamageText> ();
		
		int a = text.getANIM_AMOUNT ();
		return a;
	}
	
	/// <summary>
	/// Fills the pool before a battle: a normal attack projectile for each non-null hero's element
	/// and attack type, then the combo, damage, crit, judgement text and heal text prefabs. It must
	/// run before PlayCri, which needs the animation PreloadCri sets up.
	/// </summary>
	public void Preload(List<Heros> heroList) {
        foreach(Heros hero in heroList) 
		{
            if (hero != null)
                Preload (true, hero.element, hero.attackType);
        }
		
      
        PreloadCombo();
		PreloadDamage();
		PreloadCri ();
		preloadPrefect ();
		preload (HEAL_TEXT);
    }
	
	
	public static Transform GetBoss(string name){
		Transform t = null;

		// The scan does not stop at the first match, so if two entries share a name the later one
		// wins.
		for (int i=0 ; i<bossPrefabList.Count ; ++i) 
		{
			if(bossPrefabList[i].gameObject.name == name){
				t = bossPrefabList[i];
			}
		}
		
		// On a cache miss the prefab is loaded and cached through the singleton, which is created
		// here if needed.
		if(t == null)
			t = getInstance().preloadBossPrefab(name);
		
		return t;
	}
	
	public bool hasBoss(string name){
		for (int i=0 ; i<bossPrefabList.Count ; ++i) 
		{
			if(bossPrefabList[i].gameObject.name == name)
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Loads a boss prefab through Common.GetResources and renames it to the file-name part of
	/// prefabName so later name lookups find it, then caches it. It returns null when that name is
	/// already cached, which is why GetBoss calls it only after its own search fails.
	/// </summary>
	public Transform preloadBossPrefab(string prefabName){
		Transform t = null;
		if(!hasBoss(prefabName)){
			t = Common.GetResources(BOSS_PREFAB_PATH + "/"  + prefabName);
			t.gameObject.name = getName(prefabName);
			bossPrefabList.Add(t);
		}
		return t;
	}
	
	/// <summary>
	/// Adds one perfect, one great and one good text to the pool, each only when its path is not
	/// empty. Passing false skips the DamageText setup.
	/// </summary>
	public void preloadPrefect(){
		//PreloadPerfect
		string perfectName = GetResName (AttackEffectStep.PERFECT);
		string GreatName = GetResName (AttackEffectStep.GREAT);
		string GoodName = GetResName (AttackEffectStep.GOOD);
		if (perfectName.CompareTo(string.Empty) != 0) {
			for (int i = 0 ; i < PERFECT_TEXT_AMOUNT ; ++i) {
				Transform t = GetRes (perfectName, false);
			}
		}
		if (GreatName.CompareTo(string.Empty) != 0) {
			for (int i = 0 ; i < PERFECT_TEXT_AMOUNT ; ++i) {
				Transform t = GetRes (GreatName, false);
			}
		}
		if (GoodName.CompareTo(string.Empty) != 0) {
			for (int i = 0 ; i < PERFECT_TEXT_AMOUNT ; ++i) {
				Transform t = GetRes (GoodName, false);
			}
		}
	}

	private void PreloadCri(){
		// Builds the crit flash: a legacy Animation on the pooled crit sprite, stored in
		// criSpriteAnim for PlayCri.
		criSpriteAnim = GetRes (CRI_SPRITE).gameObject.AddComponent<UnityEngine.Animation> ();
		
		AnimationCurve curveA = new AnimationCurve ();
		
		// The clip takes the SpriteRenderer's alpha from 0 to 0.7 at 0.05 s and back to 0 at 0.1
		// s.
		curveA.AddKey (0, 0f);
		curveA.AddKey (0.05f, 0.7f);
		curveA.AddKey (0.1f, 0f);
		
		AnimationClip clip = new AnimationClip ();
		clip.legacy = true;
		
		clip.SetCurve (string.Empty, typeof(SpriteRenderer), "m_Color.a", curveA);
		
		criSpriteAnim.AddClip (clip, "anim");
		
		// Puts the sprite under the battle UI at local z 5 and makes it fully transparent, so it
		// shows only while the clip runs.
		criSpriteAnim.transform.SetParent (BattleUIController.getInstance ().transform);
		
		criSpriteAnim.transform.localPosition = new Vector3 (0, 0, 5);
		
		criSpriteAnim.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0f);
	}

	public void PlayCri(){
		// Stopping first restarts the flash from its first frame on quick repeats. Nothing plays
		// when special effects are off in the game settings.
		if (getEnableEffect ()) {
			criSpriteAnim.Stop ();
			criSpriteAnim.Play ("anim");
		}
	}
	
	/**
     * 預先Load出攻擊強化技能的變長圖
     * */
	
	public void PreloadSkill(List<Heros> heroList) {
        foreach(Heros hero in heroList) 
		{
		 	if (hero != null)
	  			PreloadSkill(hero);
        }
    }
	/// <summary>
	/// Main way to show a pooled effect for a set time. Returns null when the path is empty or the
	/// resource cannot be loaded.
	/// </summary>
	public Transform playEffectByPath(string path, Vector3 pos, float time = 2, Transform t = null, float startDelay = 0) {
		Transform effect = GetEffect (path);
		if (effect == null) {
			return null;
		}
		// With a parent, pos is local to that parent. Without one, pos is a world position and the
		// effect keeps its current parent.
		if (t != null) {
			effect.SetParent (t);
			effect.localPosition = pos;
		} else {
			effect.position = pos;
		}
		// The scale is reset because a reused copy may still carry scale from an earlier use, such
		// as a status effect sized by coin size.
		effect.localScale = new Vector3 (1, 1, 1);
		// A time of -1 leaves the effect active after the coroutine ends, so the caller must hide
		// it, for example with RemoveStatusEffect.
		StartCoroutine (PlayEffect (effect, time, startDelay));
		return effect;
	}
	
	/// <summary>
	/// No null check here, so the path must resolve to a loadable resource. BattleUIController
	/// activates and places the effect; the bottom variant sets its bottom flag.
	/// </summary>
	public void playEffectByPath_FullScreen(string path, float time = 3, float startDelay = 0) {
		Transform effect = GetEffect (path);
		effect.localScale = new Vector3 (1, 1, 1);
		StartCoroutine (PlayEffect_FullScreen (effect, time, startDelay));
	}
	public void playEffectByPath_FullScreen_Bottom(string path, float time, float startDelay = 0) {
		Transform effect = GetEffect (path);
		effect.localScale = new Vector3 (1, 1, 1);
		StartCoroutine (PlayEffect_FullScreen (effect, time, startDelay, true));
	}
	
	/// <summary>
	/// Reports whether any pooled instance, active or not, has the file-name part of the path.
	/// Because the match uses the file name only, two paths in different folders with the same last
	/// segment count as one effect.
	/// </summary>
	public bool hasEffect(string name){
		string path = getName(name);
		for (int i=0 ; i<effectList.Count ; ++i) {
			if(effectList[i].gameObject.name == path)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Every pooled instance, each named by its path's last segment and kept under this controller
	/// while idle. No code here removes entries, so the pool only grows.
	/// </summary>
	private List<Transform> effectList = new List<Transform> ();
	
	/// <summary>
	/// Expects a name (not a full path) that hasEffect has already found. It returns the first
	/// inactive instance with that name. If all are in use, it clones the first instance with that
	/// name, then deactivates, renames and registers the clone.
	/// </summary>
	private Transform findRes(string path, bool damage = false) {
		Transform t = null;

		int index = -1;
		for (int i=0 ; i<effectList.Count ; ++i) {
			if(effectList[i].gameObject.activeSelf == false && effectList[i].gameObject.name == path){
				index = i;
				break;
			}
		}

		if (index >= 0) {
			t = effectList [index];
		} else {
			//不存在需實體化
			for (int i=0 ; i<effectList.Count ; ++i) {
				if(effectList[i].gameObject.name == path){
					index = i;
					break;
				}
			}
			
			// Instantiate copies the source as it is at this moment, so a clone of an effect that
			// is playing starts from that effect's current state.
			t = Object.Instantiate(effectList[index]) as Transform;
			t.gameObject.SetActive(false);
			t.gameObject.name = path;
			t.SetParent(transform);
			effectList.Add(t);
		}

		return t;
	}

	/// <summary>
	/// Entry point to the pool. A known name goes to findRes for reuse or cloning. Otherwise the
	/// prefab is loaded via Common.GetResources, instantiated inactive under this controller and
	/// registered. Returns null only when loading fails.
	/// </summary>
	private Transform GetRes(string path, bool damage = false) {
		
		if (hasEffect(path)) {
			return findRes(getName(path));
		}
		
		Transform res = Common.GetResources (path);
		
		if (res == null) {
			return null;
		}
		
		Transform t = Object.Instantiate (res) as Transform;
		t.gameObject.SetActive(false);
		t.gameObject.name = getName(path);
		t.SetParent (this.transform);

		// DamageText.Setup runs only on this fresh-load path; copies handed out by findRes do not
		// pass through here.
		if (damage) 
		{
			t.GetComponent<DamageText>().Setup();
		}
		effectList.Add(t);
		return t;
	}

	private void PreloadSkill(Heros hero) {
		// Preloads a hero's super skill charge and attack effects by team ID. A skillId of 0 means
		// no super skill, and nothing is loaded.
		SuperSkillData superSkillData = SuperSkillDefine.GetSuperSkillData (hero.teamID);
		
		if (superSkillData.skillId == 0)
			return;
		
		string chargeEffectResName = GetSkillResName (superSkillData, AttackEffectStep.CHARGE, hero.element);
		
		string attackEffectResName = GetSkillResName (superSkillData, AttackEffectStep.ATTACK);
		
		if (chargeEffectResName.CompareTo (string.Empty) != 0&&!hasEffect(chargeEffectResName)) {
			for (int i = 0; i < SUPER_CHARGE_AMOUNT; ++i) {
				Transform t = GetRes (chargeEffectResName);
			}
		}
		
		if (attackEffectResName.CompareTo (string.Empty) != 0&&!hasEffect(attackEffectResName)) {
			List<Transform> lst = new List<Transform> ();
			for (int i = 0; i < SUPER_ATTACK_AMOUNT; ++i) {
				
				// The attack effect comes from the stage loader's object when it has one.
				UnityEngine.Object content = StageDataLoader.GetInstance ()
					.getSuperSKillEffect (attackEffectResName);
				
				Transform t = null;
				// Otherwise the segment after the last slash of effectPrefab serves as both bundle
				// and asset name, so "Circle/skillX" becomes "skillX".
				if (content == null) {
					string path = superSkillData.effectPrefab;
					int index = path.LastIndexOf ("/");
					if (index != -1) {
						path = path.Substring (index + 1);
					}
					t = AssetBundleController.GetInstance ().GetAsset<GameObject> (path, path).
						GetComponent<Transform>();
				} else {
					t = (Object.Instantiate (content) as GameObject).
						GetComponent<Transform>();
				}
				
				// In both cases the instance waits inactive under this controller, named with the
				// attack path's file part, so later GetRes calls find it through hasEffect.
				t.SetParent (transform);
				
				t.gameObject.SetActive (false);
				
				t.gameObject.name = getName(attackEffectResName);
				
				effectList.Add (t);
				
				
			}
		}
	}

	/// <summary>
	/// Pool key for a path: its last segment, so "EffectsFX/Prefabs/fx_flick_start" gives
	/// "fx_flick_start".
	/// </summary>
	public string getName(string path)
	{
		return System.IO.Path.GetFileName (path);
	}
	
	private void PreloadCombo() {
		
		string comboTextResName = GetResName (AttackEffectStep.COMBOTEXT);
		string comboMarkResName = GetResName (AttackEffectStep.COMBOMARK);
		
		if (comboTextResName.CompareTo (string.Empty) != 0) {
			for (int i = 0; i < COMBO_TEXT_AMOUNT; ++i) {
				Transform t = GetRes (comboTextResName);
			}
		}
		
		if (comboMarkResName.CompareTo (string.Empty) != 0) {
			for (int i = 0; i < COMBO_MARK_AMOUNT; ++i) {
				Transform t = GetRes (comboMarkResName);
				// The combo mark uses COMBO_TEXT_TIME (1.2) as its X and Y scale, not as a
				// duration.
				t.localScale = new Vector3(COMBO_TEXT_TIME, COMBO_TEXT_TIME, 1);
			}
		}
	}
	
	/// <summary>
	/// Preloads the normal attack projectile for one element and attack type. Melee has no
	/// projectile: its count is 0 and its resource name is empty, so nothing loads.
	/// </summary>
	private void Preload(bool isHero, Nature.Element element,
	                     Coins.AttackType attackType) {
		
		int amount = 0;
		
		string attackResName = GetResName (element, attackType,
                                               AttackEffectStep.ATTACK);
		
		switch (attackType) {
		case Coins.AttackType.MELEE:
			amount = 0;
			break;
		case Coins.AttackType.RANGE:
			amount = RANGE_ATTACK_AMOUNT;
			break;
		case Coins.AttackType.MAGE:
			amount = MAGE_ATTACK_AMOUNT;
			break;
		default:
			break;
		}
		
		if (attackResName.CompareTo (string.Empty) != 0&&!hasEffect(attackResName)) {
			for (int i =0 ; i < amount; ++i) {
				Transform t = GetRes(attackResName);
			}
		}
		
	}
	
	/// <summary>
	/// Adds amount copies of any resource, but only when no instance with that name is pooled yet.
	/// </summary>
	public void Preload(string resName, int amount = 1) {
		if(resName.CompareTo (string.Empty) != 0&&!hasEffect(resName)) {
			for (int i =0 ; i < amount; ++i) {
				Transform t = GetRes(resName);
			}
		}
	}

    public void PlayComboMark(BattleObject battleObject)
    {

    }

    public void RemoveComboMark()
    {
        
    }
    
    public void PlayComboText(BattleObject battleObject, int combo)
    {
		// The popup appears at the coin face sprite's X and Y with Z forced to 0, and hides after
		// COMBO_TEXT_TIME seconds.
		Vector3 fromPos = battleObject.GetComponent<Coins>().displayController.CoinFaceSprite.transform.position;

        Transform comboText = GetEffect (AttackEffectStep.COMBOTEXT);
        
        comboText.transform.position= new Vector3(fromPos.x, fromPos.y, 0);
 
        StartCoroutine(PlayEffect(comboText, COMBO_TEXT_TIME, 0));
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/combo_exploded");
    }

	/**
     * 飛行物攻擊
     * @return returnValue,該特效預計的攻擊出去的時間
     * */
	public float PlayRangeNormalAttackEffect(Props from, BattleObject to, int isDoubleHit) {
		
		// Plays only the projectile and returns its flight time. Unlike the Coins overload, it
		// schedules no damage report or hit effect, so the caller handles timing.
		Vector3 fromPos = from.transform.position;
		
		Vector3 toPos = to.transform.position;
		
		Transform attackEffect = GetEffect (from, AttackEffectStep.ATTACK);
		
		float time = PlayRangeNormalAttackEffect (fromPos, toPos, isDoubleHit, attackEffect);
		
		return time;
	}

	/**
     * 飛行物攻擊
     * @return returnValue,該特效預計的攻擊出去的時間
     * */
	public float PlayRangeNormalAttackEffect(Coins from, BattleObject to, int isDoubleHit, bool isFirstHit)
	{
		
		Vector3 fromPos = from.transform.position;
		
		Vector3 toPos = to.transform.position;
		
		Transform attackEffect = GetEffect (from, AttackEffectStep.ATTACK);
		
		float time = PlayRangeNormalAttackEffect (fromPos, toPos, isDoubleHit, attackEffect);
		
		// The damage report and the hit burst are both delayed by the flight time, so the number
		// appears when the projectile lands.
		StartCoroutine(ReportDamage(time, from, to, isDoubleHit, isFirstHit, true));

		StartCoroutine (playLongAttackHit (time, to.transform));
		
		return time;
	}
	/// <summary>
	/// Flies a pooled projectile in a straight line from fromPos to toPos, plays the shot sound and
	/// returns the flight time.
	/// </summary>
	public float PlayRangeNormalAttackEffect(Vector3 fromPos, Vector3 toPos, int isDoubleHit, Transform attackEffect)
	{
		attackEffect.position = new Vector3(fromPos.x, fromPos.y, 0);
		
		// Points the projectile along its path, using Common.getAngle's result as the Z rotation.
		attackEffect.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, Common.getAngle (fromPos, toPos)));
		
		UnityEngine.Animation a = attackEffect.GetComponent<UnityEngine.Animation> ();
		
		if (a == null) {
			a = attackEffect.gameObject.AddComponent<UnityEngine.Animation> ();
		}
		
		// A new clip is built on every call. Adding it under the existing name "anim" replaces the
		// previous path on a reused instance.
		AnimationClip c = new AnimationClip ();
		c.legacy = true;
		
		// Flight time is distance / 150 * 3.3, so 75 units take 1.65 s and 300 units take 6.6 s.
		float time = Vector3.Distance (fromPos, toPos) / 150 * RANGE_ATTACK_TIME;
		
		AnimationCurve curveX = new AnimationCurve ();
		
		AnimationCurve curveY = new AnimationCurve ();
		
		AnimationCurve curveZ = new AnimationCurve ();
		
		// The keys hold world coordinates but drive localPosition. This matches only while the
		// projectile's parent sits at the origin, where getInstance creates the controller.
		curveX.AddKey (0, fromPos.x);
		
		curveX.AddKey (time, toPos.x);
		
		curveY.AddKey (0, fromPos.y);
		
		curveY.AddKey (time, toPos.y);
		
		curveZ.AddKey (0, 0);
		
		curveZ.AddKey (time, 0);
		
		c.SetCurve (string.Empty, typeof(Transform), "localPosition.x", curveX);
		
		c.SetCurve (string.Empty, typeof(Transform), "localPosition.y", curveY);
		
		c.SetCurve (string.Empty, typeof(Transform), "localPosition.z", curveZ);
		
		a.AddClip (c, "anim");
		
		a.Play ("anim");
		
		// PlayEffect hides the projectile 0.1 s after it arrives.
		StartCoroutine(PlayEffect(attackEffect, time, 0));

		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/far_field_attack");
		
		return time;
	}
	
	/**
     * 技能攻擊
     * @return returnValue,該特效預計的攻擊出去的時間
     * */
	public float PlayMageNormalAttackEffect(Props from, List<BattleObject> targetList)
	{
		// Plays the mage burst at the caster with its sounds. The burst sound's suffix is the
		// lowercase element name.
		Transform attackEffect = GetEffect (from, AttackEffectStep.ATTACK);
		
		attackEffect.position = from.transform.position;
		
		StartCoroutine (PlayEffect (attackEffect, MAGE_ATTACK_TIME, 0));
		
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/5 Magic Attack/magic_attack_" + GetElementString2 (from.element));
		
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_special_skill_hit_enemy", 1f, false);
		
		return MAGE_ATTACK_TIME;
	}

	/**
     * 技能攻擊
     * */
	public IEnumerator PlayMageNormalAttackEffect(Coins from, List<BattleObject> targetList)
	{
		// Must run as a coroutine. It yields until mageNormalAttackReportDamage has reported every
		// hit.
		Transform attackEffect = GetEffect (from, AttackEffectStep.ATTACK);
		
		attackEffect.position = from.transform.position;
		
		StartCoroutine (PlayEffect (attackEffect, MAGE_ATTACK_TIME, 0));
		
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/5 Magic Attack/magic_attack_" + GetElementString2 (from.element));
		
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_special_skill_hit_enemy", 1f, false);
		
		yield return StartCoroutine(mageNormalAttackReportDamage(from, targetList));
	}
	
	private IEnumerator mageNormalAttackReportDamage(Coins from, List<BattleObject> targetList)
	{
		// All mage damage is reported one second after the burst starts.
		yield return new WaitForSeconds (1);
		// A target list of exactly two identical entries counts as a double hit.
		bool isDoubleHit = targetList.Count == 2 && targetList [0] == targetList [1];
		
		bool moreThanDoubleHit = false;
		
		int Muihitcount = -1;

		// Takes the largest "hittimes" over all passives with a "muiAtkHit" entry. A missing value
		// counts as 0, and -1 means no such passive.
		foreach (PassiveSkills skill in from.passiveList) 
		{
			Dictionary<string, object> skillParam = skill.param as Dictionary<string, object>;
			
			if (skillParam.ContainsKey("muiAtkHit"))
			{
				Dictionary<string, object> pSkill = skillParam["muiAtkHit"] as Dictionary<string, object>;
				int hittimes = Parser.JsonParse<int>(pSkill.ContainsKey("hittimes")? pSkill["hittimes"]:0);
				
				if ( Muihitcount < hittimes)
				{
					Muihitcount  = hittimes;
				}
				
			}
		}

		
		// Because of the break, only the first passive with "muiAtkHit" matters. On a double hit
		// it reports Muihitcount hits on the second target, 0.1 s apart, with only the first
		// marked as the first hit. For example, hittimes 3 gives hits at 1.0, 1.1 and 1.2 s.
		foreach (PassiveSkills skill in from.passiveList) 
		{
			Dictionary<string, object> skillParam = skill.param as Dictionary<string, object>;
			if (skillParam.ContainsKey("muiAtkHit"))
			{
				Dictionary<string, object> pSkill = skillParam["muiAtkHit"] as Dictionary<string, object>;
				
				if(isDoubleHit)
				{
					moreThanDoubleHit = true;
					
					for(int i =0; i < Muihitcount; i++)
					{
						if ( i == 0 )
						{
							ReportDamage(from, targetList[1], Muihitcount, true, true);
						}
						else
						{
							AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_special_skill_hit_enemy", 0.1f, false);
							
							yield return new WaitForSeconds(0.1f);
							
							ReportDamage(from, targetList[1], Muihitcount, false, true);
						}
					}
				}
				else
				{
					moreThanDoubleHit = false;
				}
				
				break;
			}
		}
		
		// Without that passive, a double hit gives two reports 0.1 s apart. Any other list gives
		// one report per target, all in the same frame.
		if (!moreThanDoubleHit) 
		{
			if (isDoubleHit) 
			{
				ReportDamage (from, targetList [0], 2, true, true);
				
				AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_special_skill_hit_enemy", 0.1f, false);
				
				yield return new WaitForSeconds (0.1f);
				
				ReportDamage (from, targetList [1], 2, false, true);
			} 
			else 
			{
				for(int i = 0; i < targetList.Count; i++)
				{
					ReportDamage (from, targetList [i], 1, false, true);
				}
			}
		}

		// A hero with entries in randomAttackList then plays the weakness effect and, 0.4 s later,
		// gets one extra report per entry, with weinrandatk set on the attacker.
		if (from.battleObjectType == BattleObject.BattleObjectType.HERO) {
			Heros hero = from as Heros;
			if (hero.randomAttackList.Count > 0) {
				playHeroRandomAttackEffect(hero);
				yield return new WaitForSeconds (0.4f);
				for (int i = 0; i < hero.randomAttackList.Count; i++) {
					from.weinrandatk = true;
					ReportDamage (from, hero.randomAttackList [i], 2, false, true);
				}
			}
		}
	}
	
	/// <summary>
	/// Every damage report goes through the attacker's ReportDoDamageOn, with the attacker passed
	/// again as the second argument.
	/// </summary>
	private void ReportDamage(Coins from, BattleObject to, int isDoubleHit, bool isFirstHit, bool checkHyperAttackSkill = false){
		
		from.ReportDoDamageOn(to, from, isDoubleHit, isFirstHit, checkHyperAttackSkill);
	}

	/// <summary>
	/// Coroutine form of the report, delayed by the projectile's flight time.
	/// </summary>
	private IEnumerator ReportDamage(float time, Coins from, 
	                                 BattleObject to, int isDoubleHit, bool isFirstHit, bool checkHyperAttackSkill = false)
	{
		yield return new WaitForSeconds (time);

		ReportDamage (from, to, isDoubleHit, isFirstHit, checkHyperAttackSkill);
	}

	public void playPerfectEffect(Coins coin, AttackEffectStep step)
	{
		// Only PERFECT, GREAT and GOOD have paths, so step should be one of those. The text
		// appears one unit below the coin for 1.5 s.
		Transform perfectEffect = GetEffect(step);
		perfectEffect.position = new Vector3 (coin.transform.position.x, coin.transform.position.y - 1.0f, coin.transform.position.z);
		StartCoroutine (PlayEffect (perfectEffect, PERFECT_TEXT_TIME, 0));
	}
	
	/// <summary>
	/// Life cycle of every timed effect: an optional delay, activation, a wait of effectTime plus
	/// 0.1 s, then deactivation and return under this controller.
	/// </summary>
	private IEnumerator PlayEffect(Transform effect, 
	                               float effectTime = 4, float startDelay = 0) 
	{		
		if(startDelay > 0)
		{
			yield return new WaitForSeconds(startDelay);
		}
		
		effect.gameObject.SetActive (true);

		yield return new WaitForSeconds (effectTime + 0.1f);

		//為-1時不關閉
		if (effectTime != -1) {
			effect.gameObject.SetActive (false);
			effect.transform.SetParent(this.transform);
		}
	}
	
	/// <summary>
	/// Same life cycle for full-screen effects, except that BattleUIController activates and places
	/// them.
	/// </summary>
	private IEnumerator PlayEffect_FullScreen(Transform effect, 
	                                          float effectTime = 4, float startDelay = 0, bool bottom = false) 
	{		
		if(startDelay > 0)
		{
			yield return new WaitForSeconds(startDelay);
		}

		if(bottom) {
			BattleUIController.getInstance().playFullScreenEffect(effect, true);
		} else {
			BattleUIController.getInstance().playFullScreenEffect(effect, false);
		}
		yield return new WaitForSeconds (effectTime + 0.1f);
		
		//為-1時不關閉
		if (effectTime != -1) {
			effect.gameObject.SetActive (false);
			effect.transform.SetParent(this.transform);
		}
	}
	
	/// <summary>
	/// Public access to the pool. An empty name returns null instead of loading. The instance comes
	/// back inactive, and the caller must activate it or pass it on.
	/// </summary>
	public Transform GetEffect(string resName) {
		if (resName.CompareTo (string.Empty) == 0)
			return null;
		
		return GetRes (resName);
	}

	private Transform GetEffect(Props coin, AttackEffectStep step) {
		string resName = GetResName (coin, step); 

		// Only DAMAGE requests trigger the DamageText setup on a fresh load.
		return GetRes (resName, step == AttackEffectStep.DAMAGE);
	}
	
	private Transform GetEffect(Coins coin, AttackEffectStep step) {
		string resName = GetResName (coin, step);

        return GetRes(resName, step == AttackEffectStep.DAMAGE);
	}
	
	private Transform GetEffect(AttackEffectStep step) {
		string resName = GetResName (step); 
		
		return GetRes (resName, step==AttackEffectStep.DAMAGE);
	}

    private string GetResName(Coins coin, AttackEffectStep step)
    {
        return GetResName(coin.element, coin.attackType, step);
    }

	private string GetResName(Props coin, AttackEffectStep step)
	{
		return GetResName(coin.element, coin.attackType, step);
	}
	
	/// <summary>
	/// CHARGE gives the charge base plus the capitalised element, or the bare base for NO. ATTACK
	/// gives an empty name when effectPrefab is null, "skillLightCircle_M" under SUPER_ATTACK when
	/// it is empty, and SUPER_ATTACK plus effectPrefab otherwise.
	/// </summary>
	public string GetSkillResName(SuperSkillData superSkillData, AttackEffectStep step, 
	                                      Nature.Element element = Nature.Element.NO) {
		switch (step) {
		case AttackEffectStep.CHARGE:
			return SUPER_CHARGE
                    + GetElementString(element);
		case AttackEffectStep.ATTACK:
			return superSkillData.effectPrefab == null ? string.Empty : SUPER_ATTACK
				+ (superSkillData.effectPrefab.CompareTo(string.Empty) == 0 ? "skillLightCircle_M" : superSkillData.effectPrefab);
			
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Fixed paths for the steps that do not depend on element. Every other step returns an empty
	/// string, which the preload methods skip.
	/// </summary>
	private string GetResName(AttackEffectStep attackEffectStep) {
        switch (attackEffectStep) {
    			case AttackEffectStep.DAMAGE:
    				return DAMAGE;
    			case AttackEffectStep.COMBOTEXT:
    				return COMBO_TEXT;
    			case AttackEffectStep.COMBOMARK:
    				return COMBO_MARK;
			case AttackEffectStep.PERFECT:
				return PERFECT_TEXT;
			case AttackEffectStep.GREAT:
				return GREAT_TEXT;
			case AttackEffectStep.GOOD:
				return GOOD_TEXT;
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Only ATTACK steps for range or mage attackers produce a path. Melee and every other step
	/// produce an empty string, which callers treat as nothing to load.
	/// </summary>
	private string GetResName(Nature.Element element, Coins.AttackType attackType, AttackEffectStep step, int item = 0, bool isKey = false) {
		if (step == AttackEffectStep.ATTACK) {
			if (attackType == Coins.AttackType.MELEE) {
				return string.Empty;
			} else if (attackType == Coins.AttackType.RANGE) {
				return RANGE_ATTACK + GetElementString(element);
			} else if (attackType == Coins.AttackType.MAGE) {
				return MAGE_ATTACK + GetElementString(element);
            }
		}
		
		return "";
	}
	
	/// <summary>
	/// Capitalised element suffix for prefab paths. NO and any other value give an empty suffix.
	/// </summary>
	public static string GetElementString(Nature.Element element) {
		switch (element) {
		case Nature.Element.DARK:
			return "Dark";
		case Nature.Element.LIGHT:
			return "Light";
		case Nature.Element.FIRE:
			return "Fire";
		case Nature.Element.WATER:
			return "Water";
		case Nature.Element.WOOD:
			return "Wood";
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Lowercase element suffix for sound file names. NO gives an empty suffix.
	/// </summary>
	public static string GetElementString2(Nature.Element element) {
		switch (element) {
		case Nature.Element.DARK:
			return "dark";
		case Nature.Element.LIGHT:
			return "light";
		case Nature.Element.FIRE:
			return "fire";
		case Nature.Element.WATER:
			return "water";
		case Nature.Element.WOOD:
			return "wood";
		default:
			return string.Empty;
		}
	}
	
	public void PlayEffect(string effectKey, float effectTime, Vector3 effectPos)  
	{
		// Shortcut with no rotation.
		PlayEffect (effectKey, effectTime, effectPos, Quaternion.Euler(0, 0, 0));
	}
     
	public void PlayEffect(string effectKey, float effectTime, Vector3 effectPos, Quaternion angle) 
    {
		// Position and rotation are set in local space, relative to whatever parent the pooled
		// instance has when it is fetched.
		Transform effect = GetEffect(effectKey);
		effect.localPosition = effectPos;
		effect.localRotation = angle;
		StartCoroutine(PlayEffect(effect, effectTime, 0));

    }
	
	/// <summary>
	/// Attaches the effect at the parent's origin. An empty key returns null without touching the
	/// pool.
	/// </summary>
	public Transform PlayEffect(string effectKey,
	                             float effectTime, Transform parent, Coins coin = null) {

		if (effectKey == string.Empty) {
			return null;
		}
		Transform effect = GetEffect(effectKey);
		effect.SetParent(parent);

		effect.localPosition = new Vector3(0,0,0);
		// Stopped and fire effects scale with the coin's size, so coin must be given for these
		// keys, and size 0 counts as 1. Fire scales the whole effect to 0.7 times the size (size 2
		// gives 1.4, size 0 or 1 gives 0.7). The stopped variants scale only their "vineObj"
		// child.
		if (effectKey == _STATUS_STOPPED || effectKey == _STATUS_STOPPED_DARK || effectKey == _STATUS_STOPPED_LIGHT
		    || effectKey == _STATUS_FIRE) {
			
				float scale = (int)coin.cSize;
			
				if(scale == 0)
				{
					scale = 1;
				}
			
				if(effectKey == _STATUS_FIRE) {
					effect.localScale = new Vector3(scale * .7f, scale * .7f, 1);
				} else {
					effect.FindChild("vineObj").localScale = new Vector3(scale, scale, 1);
				}
			} else {
						// Every other effect is reset to unit scale in case a reused copy was
						// scaled earlier.
						effect.localScale = new Vector3(1,1,1);
				}
				StartCoroutine(PlayEffect(effect, effectTime, 0));
				return effect;
	}
	
	/// <summary>
	/// Maps a status to its effect key and sound and attaches the effect to the coin. Most statuses
	/// use time -1 and stay until RemoveStatusEffect hides them; only AttackTypeDamageDown uses 2
	/// seconds. Statuses with no key, such as Marking, return null.
	/// </summary>
	public Transform PlayStatusEffect(CoinsStatus.status status, Coins coin, Nature.Element element = Nature.Element.NO) 
	{
		
		string effectKey = string.Empty;
		float effectTime = -1;
		
		switch(status) 
		{
		case CoinsStatus.status.Posion:
			effectKey = _STATUS_POSION;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/Poison");
			break;
		case CoinsStatus.status.Stunned:
			effectKey = _STATUS_STUNNED;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/status_dizzy");
			break;
		case CoinsStatus.status.BossStunned:
			effectKey = _STATUS_STUNNED;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/status_dizzy");
			break;
		case CoinsStatus.status.Stopped:
			effectKey = _STATUS_STOPPED;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/root");
			break;
		case CoinsStatus.status.AtkUp:
			effectKey = _STATUS_ATKUP;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/portal_powerup");
			break;
		case CoinsStatus.status.AtkDown:
			effectKey = _STATUS_ATKDOWN;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/buff_going_down");
			break;
		case CoinsStatus.status.DefUp:
			effectKey = _STATUS_DEFUP;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/buff_going_up");
			break;
		case CoinsStatus.status.DefDown:
			effectKey = _STATUS_DEFDOWN;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/sheild_break");
			break;
		case CoinsStatus.status.FlowerPowder:
			effectKey = _STATUS_FLOWERPOWDER;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/flower_pollen_stepped_on");
			break;
		case CoinsStatus.status.Bug:
			effectKey = _STATUS_BUG;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/move_bugg_chi");
			break;
		case CoinsStatus.status.ElementDamageDown:
			// Each element has its own shield effect, and NO uses the shared all-element one. Any
			// other element leaves the key empty, but the sound still plays.
			switch(element) 
			{
			case Nature.Element.WATER:
				effectKey = _STATUS_ELEMENTDAMAGEDOWN_WATER;
				break;
			case Nature.Element.FIRE:
				effectKey = _STATUS_ELEMENTDAMAGEDOWN_FIRE;
				break;
			case Nature.Element.WOOD:
				effectKey = _STATUS_ELEMENTDAMAGEDOWN_WOOD;
				break;
			case Nature.Element.LIGHT:
				effectKey = _STATUS_ELEMENTDAMAGEDOWN_LIGHT;
				break;
			case Nature.Element.DARK:
				effectKey = _STATUS_ELEMENTDAMAGEDOWN_DARK;
				break;
			case Nature.Element.NO:
				effectKey = _STATUS_ELEMENTDAMAGEDOWN_ALL;
				break;
			}
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/hf_spskill_2096");
			break;
		case CoinsStatus.status.ElementNoDamage:
			switch(element) 
			{
			case Nature.Element.WATER:
				effectKey = _STATUS_ELEMENTNODAMAGE_WATER;
				break;
			case Nature.Element.FIRE:
				effectKey = _STATUS_ELEMENTNODAMAGE_FIRE;
				break;
			case Nature.Element.WOOD:
				effectKey = _STATUS_ELEMENTNODAMAGE_WOOD;
				break;
			case Nature.Element.LIGHT:
				effectKey = _STATUS_ELEMENTNODAMAGE_LIGHT;
				break;
			case Nature.Element.DARK:
				effectKey = _STATUS_ELEMENTNODAMAGE_DARK;
				break;
			case Nature.Element.NO:
				effectKey = _STATUS_ELEMENTDAMAGEDOWN_ALL;
				break;
			}
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/hf_spskill_2096");
			break;
		case CoinsStatus.status.Stopped_Dark:
			effectKey = _STATUS_STOPPED_DARK;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/dark_stop");
			break;
		case CoinsStatus.status.Stopped_Light:
			effectKey = _STATUS_STOPPED_LIGHT;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/light_stop");
			break;
		case CoinsStatus.status.Frozen:
			effectKey = _STATUS_FROZEN;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/status_frozen_in");
			break;
		case CoinsStatus.status.Fire:
			effectKey = _STATUS_FIRE;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/status_burn");
			break;
		case CoinsStatus.status.RaceDamageDown:
			effectKey = _STATUS_FIRE;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/hf_spskill_2096");
			break;
		case CoinsStatus.status.AttackTypeDamageDown:
			// Here the element argument carries an attack type. It is cast to Coins.AttackType to
			// choose the melee, range or mage guard.
			switch((Coins.AttackType)element) {
				case Coins.AttackType.MELEE:
				effectKey = _STATUS_DAMAGEDOWN_MELEE;
				break;
				case Coins.AttackType.RANGE:
				effectKey = _STATUS_DAMAGEDOWN_RANGE;
				break;
				case Coins.AttackType.MAGE:
				effectKey = _STATUS_DAMAGEDOWN_MAGE;
				break;
			}
			effectTime = 2;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/hf_spskill_2096");
			break;
		case CoinsStatus.status.CriUp:
			effectKey = _STATUS_CRIUP;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/portal_powerup");
			break;
		case CoinsStatus.status.Marking:
			break;
		case CoinsStatus.status.Confusion:
			effectKey = _STATUS_STUNNED;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/status_dizzy");
			break;
		case CoinsStatus.status.Bleeding:
			effectKey = _STATUS_BLEED;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/character_status_bleed");
			break;
		case CoinsStatus.status.MissAttack:
			break;
		case CoinsStatus.status.SkipSkill:
			break;
		case CoinsStatus.status.HealSuckDown:
			effectKey = _STATUS_BLEED;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/root");
			break;
		case CoinsStatus.status.Taunt:
			effectKey = _STATUS_TAUNT;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/root");
			break;
		case CoinsStatus.status.heartControl:
			effectKey = _STATUS_STUNNED;
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/status_dizzy");
			break;
		}
		
		return PlayEffect (effectKey, effectTime, coin.transform, coin);
	}
	
	/// <summary>
	/// Plays the guard burst at a world position for 2 s, with its sound.
	/// </summary>
	public void playGuardEffect(Vector3 pos) {
		playEffectByPath (GUARD_EFFECT, pos, 2);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/fx_guard");
	}

	public void playHealEffect(Vector3 pos) {
		playEffectByPath (HEAL_EFFECT, pos, 2);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/portal_healing");
	}
	public void playLavaEffect(Vector3 pos) {
		playEffectByPath (BURN_EFFECT, pos, 2);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/status_burn");
	}
	public void playClearFlowerEffect(Vector3 pos) {
		playEffectByPath (CLEARFLOWER_EFFECT, pos, 2);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/portal_healing");
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/dash_absorb");
	}
		public void playReviveEffect(Vector3 pos) {
			playEffectByPath (REVIVE_EFFECT, pos, 2);
		}
	public void playCallMonsterEffect(Vector3 pos) {
			playEffectByPath (CALL_MONSTER_EFFECT, pos, 2);
		}
		public void playCallSummonDarkEffect(Vector3 pos) {
			playEffectByPath (CALL_SUMMON_DARK_EFFECT, pos, 2);
		}
	public void playClearFireStatus(Vector3 pos) {
		playEffectByPath (CLEARFIRE_EFFECT, pos, 2);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/portal_healing");
	}
	public void playInFlowerCircleEffect(Vector3 pos) {
		playEffectByPath (INFLOWERCIRCLE_EFFECT, pos, 2);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/flower_pollen_stepped_on");
	}
	public void playInAtkCircleEffect(Vector3 pos) {
		playEffectByPath (INATKCIRCLE_EFFECT, pos, 2);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/portal_powerup");
	}
	public void playDebugEffect(Vector3 pos) {
		playEffectByPath (DEBUG_EFFECT, pos, 2);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/portal_healing");
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/dash_absorb");
	}
	public void playDoubleHitEffect(Transform t) {

		// Counts the double hit on the coin and lets it apply its multi-hit buff before the text
		// shows.
		if (t.gameObject.GetComponent<Coins> () != null) {
			Coins _t =t.gameObject.GetComponent<Coins> ();

			_t.doubleHittimes += 1;
			_t.muithitbuff(_t);
		}

		// With special effects off, the text still shows, but its "fire" and "GlowWhite" children
		// are switched off.
		if (!getEnableEffect ()) {
			Transform effect = playEffectByPath (_DOUBLE_HIT, new Vector3 (0, 0, -5), 2, t);
			effect.gameObject.transform.FindChild("fire").gameObject.SetActive (false);
			effect.gameObject.transform.FindChild("GlowWhite").gameObject.SetActive (false);
		} else {
			playEffectByPath (_DOUBLE_HIT, new Vector3 (0, 0, -5), 2, t);
		}

		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/double_hit_buff");
	}
		public void playTrupleHitEffect(Transform t) {

			// Counts the triple hit on the coin and applies its multi-hit buff, as for double
			// hits.
			if (t.gameObject.GetComponent<Coins> () != null) {
				Coins _t =t.gameObject.GetComponent<Coins> ();

				_t.threeHittimes+= 1;
				_t.muithitbuff(_t);
			}

			playEffectByPath (_TRIPLE_HIT, new Vector3(0, 0, -5), 2, t);
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/double_hit_buff");
		}
		public void playQuadraHitEffect(Transform t) {
			playEffectByPath (_QUADRA_HIT, new Vector3(0, 0, -5), 2, t);
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/double_hit_buff");
		}
		public void playPentaHitEffect(Transform t) {
			playEffectByPath (_PENTA_HIT, new Vector3(0, 0, -5), 2, t);
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/double_hit_buff");
		}
		
		/// <summary>
		/// Delays the move-again text and its sound by delay seconds through a coroutine.
		/// </summary>
		public void playMoveAgainTextEffect(Transform t, float delay=0) {
			StartCoroutine(_playMoveAgainTextEffect(t, delay));
		}
		private IEnumerator _playMoveAgainTextEffect(Transform t, float delay) {
			yield return new WaitForSeconds(delay);
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/move_again_energy_ball_eat");
			playEffectByPath (_MOVE_AGAIN, new Vector3 (0, 0, 0), 2, t);
		}
	/// <summary>
	/// Ends an effect started with time -1: it hides the effect and puts it back under this
	/// controller so findRes can reuse it. A null argument is ignored.
	/// </summary>
	public void RemoveStatusEffect(Transform effect) {
		if (effect != null) {
			effect.gameObject.SetActive(false);
			effect.SetParent(this.transform);
		}
	}
	
	public void playTeleportEffect(Vector2 pos) {
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/tp");
		playEffectByPath(TELE_EFFECT,  pos, 2);
	}
	
	public void playPullEffect(Vector2 pos) {
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/dash_absorb");
		playEffectByPath(PULL_EFFECT,  pos, 2);
	}


	public void playSixpullEffect(Vector2 pos) {
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/dash_absorb");
		// Time -1 keeps this effect on until the caller removes it.
		playEffectByPath(SixPuLL_EFFECT,  pos,-1);
	}
	
	public void playPushEffect(Vector2 pos) {
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/dash_absorb_blow");
		playEffectByPath(PUSH_EFFECT,  pos, 2);
	}
	
	public void playFleeEffect(Vector2 pos) {
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/tp");
		playEffectByPath(FLEE_EFFECT,  pos, 2);
	}
	
	public void playThurderEffect(Coins coin) {
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Obstacle/lightingwood");
		// The thunder hit is attached at the coin's origin and lasts 1.5 s.
		playEffectByPath(THURDER_EFFECT, new Vector3(0,0,0), 1.5f, coin.transform);
	}
	public void playFrozenDisappearEffect(Transform tran) {
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/status_frozen_break");
		playEffectByPath(FROZEN_DISAPPEAR_EFFECT, new Vector3(0, 0, 0), 1.5f, tran);
	}

	public void playSuckHpEffect(Coins from, Coins to, float hp) {
		StartCoroutine (_playSuckHpEffect (from, to, hp));
	}
	/// <summary>
	/// Flies the blood trail from the source to the target in the target's local space, then heals
	/// the target. It starts at the source's offset raised by 1, passes a midpoint at half its X
	/// and Z and 4 above the source, and ends at (0, 1, 0).
	/// </summary>
	private IEnumerator _playSuckHpEffect(Coins from, Coins to, float hp) {
		Transform effect = GetEffect (SUCK_HP_EFFECT);
		effect.SetParent (to.transform);
		
		UnityEngine.Animation anim = effect.GetComponent<UnityEngine.Animation>();
		if (anim == null) {
			anim = effect.gameObject.AddComponent<UnityEngine.Animation>();
		}
		
		AnimationCurve curveX = new AnimationCurve ();
		AnimationCurve curveY = new AnimationCurve ();
		AnimationCurve curveZ = new AnimationCurve ();
		
		Vector3 fromPos = from.transform.position - to.transform.position;
		
		float startFromX = fromPos.x;
		float startFromY = fromPos.y + 1;
		float startFromZ = fromPos.z;
		
		float startFromX2 = startFromX*0.5f;
		float startFromY2 = fromPos.y + 4;
		float startFromZ2 = startFromZ*0.5f;
		
		float startToX = 0;
		float startToY = 1;
		float startToZ = 0;
		
		// Duration is 0.12 times the start point's 2D distance. An offset of (3, 3) starts at (3,
		// 4), a distance of 5, so the flight takes 0.6 s and reaches the midpoint at 0.3 s.
		float animTime = Vector2.Distance (new Vector2 (0, 0), new Vector2 (startFromX, startFromY)) * 0.12f;
		
		curveX.AddKey(0, startFromX);
		curveY.AddKey(0, startFromY);
		curveZ.AddKey(0, startFromZ);
		
		curveX.AddKey(animTime*0.5f, startFromX2);
		curveY.AddKey(animTime*0.5f, startFromY2);
		curveZ.AddKey(animTime*0.5f, startFromZ2);
		
		curveX.AddKey(animTime, startToX);
		curveY.AddKey(animTime, startToY);
		curveZ.AddKey(animTime, startToZ);
		
		AnimationClip animationClip = new AnimationClip ();		
		animationClip.legacy = true;
		animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curveX);
		animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curveY);
		animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curveZ);
		
		anim.AddClip(animationClip, "anim");
		
		effect.gameObject.SetActive (true);
		
		anim.Play ("anim");
		
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Utilities/character_blood_absorb_from_enemy", animTime, false);
		
		yield return new WaitForSeconds (animTime + 0.01f);
		
		effect.gameObject.SetActive (false);
		
		// After the flight, each status on the target may change the heal amount, in list order,
		// before Heal runs.
		foreach (CoinsStatus _status in to.statusList)
		{
			hp = _status.OnBeforeHeal(hp);
		}
		
		to.Heal (hp, true);
	}

	public void playHealHpEffect(Coins from, Coins to, float hp) {
		StartCoroutine (_playHealHpEffect (from, to, hp));
	}
	/// <summary>
	/// Same arc as the blood trail, but the midpoint sits at a fixed local height of 6 and is
	/// reached at 40% of the time. A touch effect follows before the heal.
	/// </summary>
	private IEnumerator _playHealHpEffect(Coins from, Coins to, float hp) {
		
		AnimationCurve curveX = new AnimationCurve ();
		AnimationCurve curveY = new AnimationCurve ();
		AnimationCurve curveZ = new AnimationCurve ();
		
		Vector3 fromPos = from.transform.position - to.transform.position;
		
		float startFromX = fromPos.x;
		float startFromY = fromPos.y + 1;
		float startFromZ = fromPos.z;
		
		float startFromX2 = startFromX*0.5f;
		float startFromY2 = 6;
		float startFromZ2 = startFromZ*0.5f;
		
		float startToX = 0;
		float startToY = 1;
		float startToZ = 0;
		
		// Duration is the start distance / 20, raised to 0.6 s when it falls below 0.5. An offset
		// of (3, 3) gives 0.25, which becomes 0.6 s; an offset of (6, 7) gives exactly 0.5 s,
		// which is kept.
		float animTime = Vector2.Distance (new Vector2 (0, 0), new Vector2 (startFromX, startFromY))/20f;
		if (animTime < 0.5f) {
			animTime = 0.6f;	
		}
		
		Transform effect = GetEffect (HEAL_BALL_EFFECT);
		effect.SetParent (to.transform);
		
		UnityEngine.Animation anim = effect.GetComponent<UnityEngine.Animation>();
		if (anim == null) {
			anim = effect.gameObject.AddComponent<UnityEngine.Animation>();
		}
		
		curveX.AddKey(0, startFromX);
		curveY.AddKey(0, startFromY);
		curveZ.AddKey(0, startFromZ);
		
		curveX.AddKey(animTime*0.4f, startFromX2);
		curveY.AddKey(animTime*0.4f, startFromY2);
		curveZ.AddKey(animTime*0.4f, startFromZ2);
		
		curveX.AddKey(animTime, startToX);
		curveY.AddKey(animTime, startToY);
		curveZ.AddKey(animTime, startToZ);
		
		AnimationClip animationClip = new AnimationClip ();		
		animationClip.legacy = true;
		animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curveX);
		animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curveY);
		animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curveZ);
		
		anim.AddClip(animationClip, "anim");
		
		effect.gameObject.SetActive (true);
		
		anim.Play ("anim");
		
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Utilities/character_blood_absorb_from_enemy", animTime, false);
		
		yield return new WaitForSeconds (animTime + 0.01f);
		
		effect.gameObject.SetActive (false);
		
		// The touch effect plays on the target for 0.5 s, then the statuses adjust the heal.
		PlayEffect (HEAL_TOUCH_EFFECT, 0.5f, to.transform);
		
		foreach (CoinsStatus _status in to.statusList)
		{
			hp = _status.OnBeforeHeal(hp);
		}
		
		to.Heal (hp, true);
	}
	
	public void playMissEffect(Transform target, float startDelay = 0) {
		// Counts the miss on the target coin and lets it apply its miss buff, then shows the miss
		// text, after an optional delay.
		if (target.gameObject.GetComponent<Coins> () != null) {
			Coins _t =target.gameObject.GetComponent<Coins> ();
			
			_t.missHittimes += 1;
			_t.MissBuff(_t);
		}
		
		playEffectByPath (MISS_EFFECT, new Vector3 (0, 0, 0), 1.5f, target, startDelay);
	}
	public void playMissReturn(Transform target, float startDelay = 0) {
		playEffectByPath (MISS_RETURN_EFFECT, new Vector3 (0, 0, 0), 1.5f, target, startDelay);
	}
	
    /// <summary>
    /// Returns null when an instance already exists, otherwise the newly loaded inactive copy.
    /// </summary>
    public Transform preload(string resPath) 
	{
		if(hasEffect(resPath)){
			return null;
		}
		
		return GetRes(resPath);
	}
	
	public void playHealText(BattleObject battleObject, float value)
	{
		Transform text = GetEffect (HEAL_TEXT);
		// The coroutine activates the text at once, and the following lines then move it under the
		// target.
		StartCoroutine (PlayEffect (text, 3, 0));
		text.SetParent(battleObject.transform);
		text.localPosition = new Vector3(0, 0, 0);
		text.localScale = new Vector3(1,1,1);

		// The value is truncated, so 12.7 shows "12". The text needs a tk2dTextMesh component.
		text.GetComponent<tk2dTextMesh>().text = ((int)value).ToString() + "";
	}
	
	public void playPropsBugDamageCircleEffect(Vector3 pos) {
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/5fanSkill_type3_2/fan_skill_dark_type03");
		playEffectByPath (PROPS_BUG_DAMAGE_CIRCLE_DISAPPEAR_EFFECT, pos, 2);
	}
	public void playPropsCannonHitEffect(Vector3 pos) {
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/combo_attack_blue_laser");
		playEffectByPath (PROPS_CANNON_HIT_EFFECT, pos, 1); 
	}
	
	public void playChargeEffect(Nature.Element element, Vector3 pos, Transform t) {
		// Charge aura for the element plus an element-specific sound. NO plays the base aura with
		// no sound.
		playEffectByPath (SUPER_CHARGE+GetElementString(element), pos, 2, t);
		
		switch (element) {
			case Nature.Element.WATER:
				AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Character Charge/charge_water");
				break;
			case Nature.Element.FIRE:
				AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Character Charge/charge_fire_v02");
				break;
			case Nature.Element.WOOD:
				AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Character Charge/charge_wood_v02");
				break;
			case Nature.Element.LIGHT:
				AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Character Charge/charge_light");
				break;
			case Nature.Element.DARK:
				AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Character Charge/charge_dark");
				break;
		}
	}
	
	public void playJumpEffect(Vector3 pos) {
		playEffectByPath (JUMP_EFFECT, pos, 3);
	}

	public void playBossHeal(Vector3 pos) {
		playEffectByPath(BOSS_HEAL, pos, 2);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Carol Skills/boss_skill_carol_heal" );
	}

	public void playBossAttackCircleEffect(Nature.Element element, Vector3 pos) {
		// Ground circle for the element at a world position, with the matching fan skill sound.
		playEffectByPath(BOSS_ATTACK_CIRCLE_EFFECT+GetElementString(element), pos, 2);
		switch (element) {
		case Nature.Element.WATER:
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Fan Skills/fan_skill_water_type01_m" );
			break;
		case Nature.Element.FIRE:
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Fan Skills/5fans_fire_skill_type01" );
			break;
		case Nature.Element.WOOD:
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Fan Skills/fan_skill_wood_type01_m" );
			break;
		case Nature.Element.LIGHT:
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Fan Skills/5fans_light_skill_type01" );
			break;
		case Nature.Element.DARK:
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Fan Skills/5fans_dark_skill_type01" );
			break;
		}
	}
	public void playBossAttackCircleEffect_L(Nature.Element element, Vector3 pos, Transform parent = null) {
		// Large circle variant. The optional parent makes pos local to it.
		playEffectByPath(BOSS_ATTACK_CIRCLE_L_EFFECT+GetElementString(element), pos, 2, parent);
		switch (element) {
		case Nature.Element.WATER:
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Fan Skills/fan_skill_water_type01_m" );
			break;
		case Nature.Element.FIRE:
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Fan Skills/5fans_fire_skill_type01" );
			break;
		case Nature.Element.WOOD:
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Fan Skills/fan_skill_wood_type01_m" );
			break;
		case Nature.Element.LIGHT:
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Fan Skills/5fans_light_skill_type01" );
			break;
		case Nature.Element.DARK:
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Fan Skills/5fans_dark_skill_type01" );
			break;
		}
	}
	public void playBossAttackEffect(Nature.Element element, Vector3 pos, Transform t) {
		playEffectByPath (BOSS_ATTACK_EFFECT+GetElementString(element), pos, 2, t);
		
		switch (element) {
		case Nature.Element.WATER:
			AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/5fanSkill_type3_2/fan_skill_water_type03");
			break;
		case Nature.Element.FIRE:
			AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/5fanSkill_type3_2/fan_skill_fire_type03");
			break;
		case Nature.Element.WOOD:
			AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/5fanSkill_type3_2/fan_skill_wood_type03");
			break;
		case Nature.Element.LIGHT:
			AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/5fanSkill_type3_2/fan_skill_light_type03");
			break;
		case Nature.Element.DARK:
			AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/5fanSkill_type3_2/fan_skill_dark_type03");
			break;
		}
		
	}

	public Transform playBossRush(Nature.Element element, Vector3 pos, Transform t) {
		// Returns the rush effect left active (time -1), for the caller to hide when the rush
		// ends.
		return playEffectByPath (BOSS_ATTACK_RUSH_EFFECT+GetElementString(element), pos, -1, t);
	}
	
	public Transform playBossRushPoison(Vector3 pos, Transform t) {
		return playEffectByPath (BOSS_ATTACK_RUSH_POISON_EFFECT, pos, -1, t);
	}
	
	public void playBossPullFrozen(Vector3 pos) {
		playEffectByPath (BOSS_ATTACK_PULL_FROZEN_EFFECT, pos, 2);
	}
	
	public void playBossAttackCirclePoison(Vector3 pos) {
		playEffectByPath (BOSS_ATTACK_CIRCLE_POISON_EFFECT, pos, 2);
	}
	
	public void playBossSkipActionEffect(Vector3 pos, Transform t) {
		playEffectByPath (BOSS_ATTACK_SPIK_ACTION_EFFECT, pos, 2, t);
	}
	public void playBossClearSpEffect(Vector3 pos, Transform t) {
		playEffectByPath (BOSS_ATTACK_CLEAR_SP_EFFECT, pos, 2, t);
	}
	public void playBossFullScreenEffect(Nature.Element element) {
		// Full-screen boss attack for the element, lasting 3 s, with the matching sound.
		playEffectByPath_FullScreen(BOSS_ATTACK_FULL_SCREEN_EFFECT+GetElementString(element), 3);
		switch (element) {
		case Nature.Element.WATER:
			AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/Fan Skills/fan_skill_water_type01_m" );
			break;
		case Nature.Element.FIRE:
			AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/Fan Skills/5fans_fire_skill_type01" );
			break;
		case Nature.Element.WOOD:
			AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/Fan Skills/fan_skill_wood_type01_m" );
			break;
		case Nature.Element.LIGHT:
			AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/Fan Skills/5fans_light_skill_type01" );
			break;
		case Nature.Element.DARK:
			AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/Fan Skills/5fans_dark_skill_type01" );
			break;
		}
	}
	public void playCircleClearEffect(Vector3 pos) {
		playEffectByPath (CIRCLE_CLEAR_EFFECT, pos, 2);
		AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/fuse_success");
	}
	/// <summary>
	/// Picks the chain text for levels 1 to 4, hyper or normal. Any other level leaves the name
	/// empty, so playEffectByPath returns null.
	/// </summary>
	public Transform playChainEffect(int lv, Vector3 pos, bool hyper) {
		string effectName = string.Empty;
		if (lv == 1) {
			if(hyper) {
				effectName = HYPER_CHAIN_LV1_EFFECT;
			} else {
				effectName = CHAIN_LV1_EFFECT;
			}
		} if (lv == 2) {
			if(hyper) {
				effectName = HYPER_CHAIN_LV2_EFFECT;
			} else {
				effectName = CHAIN_LV2_EFFECT;
			}
		} if (lv == 3) {
			if(hyper) {
				effectName = HYPER_CHAIN_LV3_EFFECT;
			} else {
				effectName = CHAIN_LV3_EFFECT;
			}
		} if (lv == 4) {
			if(hyper) {
				effectName = HYPER_CHAIN_LV4_EFFECT;
			} else {
				effectName = CHAIN_LV4_EFFECT;
			}
		}
		return playEffectByPath (effectName, pos, 2);
	}

	public Transform playFlickStartEffect(Vector3 pos) {
		// The flick start marker stays active (time -1) and is returned so the caller can remove
		// it.
		return playEffectByPath (FLICK_START_EFFECT, pos, -1);
	}

	public void playHeroHyperDamageEffect(Coins from) {
		// Attached under the attacking animator's coin sprite for 2 s.
		playEffectByPath ("EffectsFX/Prefabs/BattleFX_combo/fx_hyper_hit_water", Vector3.zero, 2, from.tempAttackAnimator.CoinSprite.transform);
	}

	public GameObject playHeroHyperEffect(Coins from, int hyperLevel) {
		string _size = string.Empty;
		// cSize 0 gives S, 1 gives M and 2 gives L; any other size gives the bare base path.
		if ((int)from.cSize == 0) {
			_size += "S";
		} else if ((int)from.cSize == 1) {
			_size += "M";
		} else if ((int)from.cSize == 2) {
			_size += "L";
		}
		Vector3 effectPos = new Vector3 (0, -0.5f, 0);
		// The aura stays active (time -1) and its GameObject is returned so the caller can end it.
		return playEffectByPath (_HYPER_EFFECT+_size, effectPos, -1, from.tempAttackAnimator.CoinSprite.transform).gameObject;
	}

	public Transform getHyperSkillRange_Melee() {
		return GetEffect ("AttackRange/HeroMeleeRange");
	}

	public void playHyperSkillEffect_Melee(Vector2 pos) {
		playEffectByPath (_HYPER_SKILL_MELEE, pos, 2);
	}

	public void playHyperSkillHitEffect_Melee(BattleObject target) {
		playEffectByPath (_HYPER_SKILL_HIT_MELEE, Vector3.zero, 2, target.transform);
	}

	public void playHyperSkillEffect_Range(Coins from) {

		playEffectByPath (_HYPER_SKILL_RANGE, from.transform.position, 2);
	}
	
	/// <summary>
	/// Coroutine that flies the water trail from a world point to the target's local origin. The
	/// start point is converted into the target's local space.
	/// </summary>
	public IEnumerator playHyperSkillEffect2_Range(Vector2 _fromPos, BattleObject to) {
		Transform effect = GetEffect(_HYPER_SKILL_RANGE2);
		effect.transform.SetParent(to.transform);
		effect.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, Common.getAngle (_fromPos, to.transform.position)));
		effect.gameObject.SetActive(true);
		
		UnityEngine.Animation anim = effect.transform.GetComponent<UnityEngine.Animation>();
		
		if (anim == null) {
			anim = effect.gameObject.AddComponent<UnityEngine.Animation>();
		}
		
		AnimationClip clip = new AnimationClip ();
		clip.legacy = true;
		
		AnimationCurve curveX = new AnimationCurve ();
		AnimationCurve curveY = new AnimationCurve ();
		AnimationCurve curveZ = new AnimationCurve ();
		
		Vector2 fromPos = to.transform.InverseTransformPoint(_fromPos);
		Vector2 toPos = new Vector2(0, 0);
		// Duration is distance / 25 * 1.25, which is distance / 20, so 10 units take 0.5 s.
		float time = Vector2.Distance (fromPos, toPos) / 25f * 1.25f;
		
		curveX.AddKey (0, fromPos.x);
		curveY.AddKey (0, fromPos.y);
		curveZ.AddKey (0, 0);
		curveX.AddKey(time, toPos.x);
		curveY.AddKey(time, toPos.y);
		curveZ.AddKey(time, 0);
		
		clip.SetCurve (string.Empty, typeof(Transform), "localPosition.x", curveX);
		clip.SetCurve (string.Empty, typeof(Transform), "localPosition.y", curveY);
		clip.SetCurve (string.Empty, typeof(Transform), "localPosition.z", curveZ);
		
		anim.AddClip (clip, "anim");
		anim.Play ("anim");
		
		// The hit effect starts 0.1 s before arrival when the flight is longer than that. The
		// trail hides 0.1 s after the hit starts.
		if (time-0.1f > 0) {
			yield return new WaitForSeconds(time-0.1f);
		}
		playEffectByPath (_HYPER_SKILL_HIT_RANGE, Vector3.zero, 2, to.transform);
		yield return new WaitForSeconds(0.1f);
		effect.gameObject.SetActive(false);
	}

	public void playHyperSkillEffect_Mage(Coins from) {
		playEffectByPath (_HYPER_SKILL_MAGE, Vector3.zero, 2, from.transform);
	}

	public void playHyperSkillHitEffect_Mage(BattleObject target) {
		playEffectByPath (_HYPER_SKILL_HIT_MAGE, Vector3.zero, 2, target.transform);
	}

	public HitCountLabel getHitCountLabel() {
		// Returns a pooled, inactive label; the caller activates and places it.
		return GetRes (Hit_COUNT_LABEL).GetComponent<HitCountLabel>();
	}

	public Transform getComboRange() {
		return GetRes ("AttackRange/HeroMeleeRange");
	}
	public HyperStepEffect getHyperStepEffect() {
		// Returns a pooled, inactive step effect for the caller to drive.
		return GetEffect (_HYPER_SKILL_STEP).GetComponent<HyperStepEffect>();
	}

	public void playComboDamageEffect(Transform target, int combo, bool withEffect) {
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/combo_attack_blue_laser");
		string name = string.Empty;
		// A combo of 50 or less uses level 1, 51 to 100 uses level 2 and anything above uses level
		// 3. Without withEffect, a plain popup text shows instead.
		if (combo <= 50) {
			name = COMBO_EFFECT1;
		} else if (combo <= 100) {
			name =COMBO_EFFECT2;
		} else {
			name = COMBO_EFFECT3;
		}
		if (withEffect) {
			playEffectByPath(name, Vector3.zero, 2, target);
		} else {
			playEffectByPath("EffectsFX/Prefabs/BattleFX_combo/fx_combo_popup_text", Vector3.zero, 2, target);
		}
	}

	//重生區
	public void playSpInEffect(Transform parent) {
		// Shown only when special effects are on in the game settings.
		if (getEnableEffect ()) {
			playEffectByPath (SP_IN_EFFECT, new Vector3 (0, 0, 0), 1, parent);
		}
	}

	public IEnumerator playLongAttackHit(float delay, Transform to)
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}

		// The target's position is read after the delay, so the hit lands where the target is at
		// that moment.
		playEffectByPath (RANGE_ATTACK_HIT, to.transform.position, 2);
	}

	public Transform getHitCountEffect() {
		return GetEffect (_HYPER_HIT_COUNT_EFFECT);
	}

	public void playBossSpawnEffect(Vector2 pos) {
		playEffectByPath ("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Boss/Boss_Smoke", pos, 2);
	}

	public Transform playOverKillEffect(BattleObject to) {
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_1_hit_kill");
		// The OverPower text stays active (time -1) and is returned for the caller to remove.
		return playEffectByPath ("EffectsFX/Prefabs/BattleFX_MagicCircle/fx_text_OverPower", new Vector3 (-0.5f, 2, 0), -1, to.transform);
	}

	public Transform playOverKillHitEffect(BattleObject to) {
		return playEffectByPath ("EffectsFX/Prefabs/BattleFX_combo/hyper_hit_melee", Vector3.zero, 1.5f, to.transform);
	}

	public void playHeroSpaceEffect(BattleObject from) {
		playEffectByPath ("EffectsFX/Prefabs/BattleFX_combo/fx_hyper_space2", new Vector3 (0, 0, 0.5f), 1.5f, (from as Heros).tempAttackAnimator.CoinSprite.transform);
	}

	public void playHeroRandomAttackEffect(BattleObject bo) {
		// For each passive with "randomAtkbuffPer", shows its "atk" value (0 if missing) in the
		// second slot of showStatusIcon.
		foreach (PassiveSkills skill in (bo as Coins).passiveList) 
		{
			Dictionary<string, object> skillParam = skill.param as Dictionary<string, object>;
			
			if (skillParam.ContainsKey("randomAtkbuffPer"))
			{
				Dictionary<string, object> pSkill = skillParam["randomAtkbuffPer"] as Dictionary<string, object>;
				
				float randomAtkbonus = Parser.JsonParse<float>(pSkill.ContainsKey("atk")? pSkill["atk"]:0);
				
				(bo as Coins).showStatusIcon (0, randomAtkbonus, 0, 0, 0, 0, 0);
			}
		}
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_hit_again");
		// The see-through effect depends on the special-effects setting, but the weakness text
		// always plays.
		if (getEnableEffect ()) {
			playEffectByPath ("EffectsFX/Prefabs/BattleFX_combo/seethrough", new Vector3 (0, 1, 0), 2, bo.transform);
		}
		playEffectByPath ("EffectsFX/Prefabs/BattleFX_MagicCircle/fx_text_weakness", Vector3.zero, 1, bo.transform);
	}
	public void playSoulPointRingEffect(Transform tran) {
		if (getEnableEffect ()) {
			playEffectByPath ("EffectsFX/Prefabs/Soul_ring", Vector3.zero, .5f, tran);
		}
	}
	public void playOverPowerSoul(BattleObject from, BattleObject to) {
		StartCoroutine (_playOverPowerSoul (from, to));
	}
	/// <summary>
	/// Sends a soul trail from the source to the target. The effect is parented to the target at
	/// the source's offset. Its "Trails" child is reset to the effect's origin and switched off and
	/// on to restart, then a 0.7 s clip moves it by the target-minus-source offset. "Trails" must
	/// already have an Animation, because none is added here.
	/// </summary>
	public IEnumerator _playOverPowerSoul(BattleObject from, BattleObject to) {
		AudioController.OverridePlay ("Sounds/SFX Master/ogg/GamePlay/Characters/move_again_energy_ball_appear");
		Transform effect = playEffectByPath ("EffectsFX/Prefabs/BattleFX_MagicCircle/OP_soul", from.transform.position - to.transform.position, -1, to.transform);
		Transform tail = effect.FindChild ("Trails");
		tail.gameObject.SetActive (false);
		tail.localPosition = new Vector3 (0, 0, 0);
		tail.gameObject.SetActive (true);
		
		Vector2 fromPos = new Vector2 (0, 0);
		Vector2 toPos = to.transform.position - from.transform.position;
		
		UnityEngine.Animation anim = tail.GetComponent<UnityEngine.Animation> ();
		AnimationCurve curveX = new AnimationCurve ();
		AnimationCurve curveY = new AnimationCurve ();
		
		AnimationClip clip = new AnimationClip ();
		clip.legacy = true;
		curveX.AddKey (0, fromPos.x);
		curveX.AddKey (0.7f, toPos.x);
		curveY.AddKey (0, fromPos.y);
		curveY.AddKey (0.7f, toPos.y);
		
		clip.SetCurve (string.Empty, typeof(Transform), "localPosition.x", curveX);
		clip.SetCurve (string.Empty, typeof(Transform), "localPosition.y", curveY);
		anim.AddClip (clip, "anim");
		anim.Play ("anim");
		yield return new WaitForSeconds (0.7f);
		// The whole effect is hidden after 0.7 s, even though it was played with time -1.
		effect.gameObject.SetActive (false);
	}

	public void playHyperWakeUpText(Transform from) {
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_hyper_status");
		playEffectByPath ("EffectsFX/Prefabs/BattleFX_combo/fx_hyper_text", new Vector3 (0, 0, 0.1f), 1.5f, from);
	}

	public void playHyperAttackSkillEffect_Melee(Vector3 pos) {
		AudioController.OverridePlay ("Sounds/SFX Master/ogg/GamePlay/Characters/character_hyper_melee");
		playEffectByPath ("EffectsFX/Prefabs/BattleFX_combo/hyper_hit_melee", pos, 1.5f);
	}

	public void playHyperAttackSkillEffect_Range(Vector3 pos) {
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_hyper_status");
		playEffectByPath ("EffectsFX/Prefabs/BattleFX_combo/fx_hyper_text", pos, 1.5f);
	}

	public void playHyperAttackSkillEffect_Mage(Vector3 pos) {
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_hyper_status");
		playEffectByPath ("EffectsFX/Prefabs/BattleFX_combo/fx_hyper_text", pos, 1.5f);
	}

	public void playGlobalMagicCircleEffect(Vector2 pos) {
		playEffectByPath ("EffectsFX/Prefabs/BattleFX_MagicCircle/magicCircle_effective", pos, 1.5f);
	}

	/// <summary>
	/// Guard for the given attack type at a world position. Time -1 keeps it active.
	/// </summary>
	public void playGuardEffect(Vector3 pos, Coins.AttackType type) {
		if (type == Coins.AttackType.MELEE) {
			playEffectByPath (_STATUS_DAMAGEDOWN_MELEE, pos, -1);
		} else if (type == Coins.AttackType.RANGE) {
			playEffectByPath (_STATUS_DAMAGEDOWN_RANGE, pos, -1);
		} else if (type == Coins.AttackType.MAGE) {
			playEffectByPath (_STATUS_DAMAGEDOWN_MAGE, pos, -1);
		}
	}


	/// <summary>
	/// Moves the lightning ball by hand on fixed updates, at time units per second. With the
	/// default 20, 10 units and a 0.02 s fixed step, step is 0.04, so the ball arrives after about
	/// 25 updates, 0.5 s. The effect's duration, distance / time, matches that.
	/// </summary>
	public  IEnumerator playLightingBallEffect(Vector3 MonsterPos, Vector3 EffectTarget, float time=20)
	{
		Transform LightingObject = playEffectByPath (LIGHTING_BALL_EFFECT,  MonsterPos, Vector2.Distance( MonsterPos, EffectTarget) / time);
		float step = time / (MonsterPos - EffectTarget).magnitude * Time.fixedDeltaTime;
		float t = 0;
		while (t <= 1.0f) {
			t += step;
			LightingObject.position = Vector3.Lerp (MonsterPos, EffectTarget, t);       
			yield return new WaitForFixedUpdate ();         
		}
		// Snaps the ball onto the target, since the last Lerp step can stop short of it.
		LightingObject.position = EffectTarget;
	}

	public void playChainBuffEffect(List<Transform> MonsterPos, List<Transform> EffectTarget, List<BattleObject> Target, List<float> dmg, int count)
	{
		// Starts one chain coroutine per index below count, so count must not exceed the length of
		// any list.
		for(int i =0; i<count; i++)
		{
			StartCoroutine(playChainBuff(MonsterPos[i],EffectTarget[i],Target[i],dmg[i]));
		}
	}


	public IEnumerator playChainBuff(Transform MP, Transform ET, BattleObject T, float D, float time=20)
	{
		// Waits as many fixed updates as the lightning ball takes from MP to ET, then waits
		// distance / time again. For 10 units at the default 20, the hit lands about 1 s after the
		// start.
		float step = time / (MP.position - ET.position).magnitude * Time.fixedDeltaTime;
		float t = 0;
		while (t <= 1.0f) {
			t += step;
			yield return new WaitForFixedUpdate ();         
		}
		yield return new WaitForSeconds(Vector2.Distance(MP.position, ET.position)/time);
		// Applies D to T with element NO, then plays the chain burst at ET for 0.3 s.
		T.Attacked(Nature.Element.NO, D,false,false,true);
		PlayEffect(CHAIN_BUFF_EFFECT, 0.3f, ET);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/PassiveSkill_lightening");
	}

	public void setEnableComboEffect(bool _enable) {
		COMBO_EFFECT_ON = _enable;
	}

	public bool getEnableComboEffect() {
		return COMBO_EFFECT_ON;
	}  

	public void setEnableHyperEffect(bool _enable) {
		_HYPER_EFFECT_ON = _enable;
	}

	public bool getEnableHyperEffect() {
		return _HYPER_EFFECT_ON;
	}

	public bool getEnableEffect() {
		// Reads the special-effects switch from the shared game settings on every call, so a
		// change takes effect at once.
		return (bool)GlobalData.GetInstance ().gameSetting.specialEffects;
	}

	public bool getIsForceFlickMode() {
		return (bool)GlobalData.GetInstance ().gameSetting.isForceFlick;
	}

	public bool getIsTimeScaleUp() {
		return GlobalData.GetInstance ().gameSetting.isSpeedUp;
	}
}
