/*
 * Defines the boss's parameter types, each built by a static parse from a config dictionary. A
 * parse looks for a long key, then a short alias, then falls back to a default.
 * CommonBoss_ActionData pairs an action kind with an untyped payload and a
 * CommonBoss_ActionFactor, whose accord gates the action on the boss's HP fraction and the damage
 * it took this round. The partial class also saves and restores the teleport charging flag,
 * searches for a random teleport spot beside a target, and runs a buff coroutine that must be
 * prepared by setup_Buff first. CommonBoss_ClapGirl uses CommonBoss_SkillData for a charged
 * circular knockback attack and a counter-driven self heal.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class CommonBoss : Monster {

	/// <summary>
	/// Members take implicit values from 0 upward, starting with NO, so inserting a member shifts
	/// the value of every later one.
	/// </summary>
	private enum searchType {
		NO					,
		LOWEST_HP			,
		HIGHEST_HP			,
		LOWEST_MAX_HP		,
		HIGHEST_MAX_HP		,
		LOWEST_ATK			,
		HIGHEST_ATK			,
		LOWEST_DEF			,
		HIGHEST_DEF			,
		LOWEST_RCV			,
		HIGHEST_RCV			,
		CLOSE				,
		FAR					,
		RANDOM				,
	}
	/// <summary>
	/// Values are implicit from 0, as in searchType; the FAN_DAMGAE spelling is the member name and
	/// must be used as written.
	/// </summary>
	private enum exchangeActionType {
		NO					,
		NORMAL_ATTACK		,
		CIRCLE_DAMAGE		,
		CIRCLE_DAMAGE_STATUS,
		FAN_DAMGAE			,
		FAN_DAMGAE_STATUS	,
		RECT_DAMAGE			,
		RECT_DAMAGE_STATUS	,
	}

	/// <summary>
	/// The payload is held as object, so each consumer casts it to the type it expects, as
	/// action_Buff does with an as-cast to CommonBoss_BuffData.
	/// </summary>
	public class CommonBoss_ActionData {

		public CommonBoss_ActionType actionType;
		public object data;
		public CommonBoss_ActionFactor actionFactor;
		public CommonBoss_ActionData (	CommonBoss_ActionType actionType,
		                              	CommonBoss_ActionFactor actionFactor,
		                              	object data) {
			this.actionType = actionType;
			this.data = data;
			this.actionFactor = actionFactor;
		}
	}

	/// <summary>
	/// A flat bag of skill parameters. Different bosses read different subsets; for example,
	/// CommonBoss_ClapGirl uses size for its range, damage for hits, and param1 and param2 for its
	/// heal rule.
	/// </summary>
	public class CommonBoss_SkillData {
		
		public float damage;
		public int count;
		public float size;
		public float fixHeroHp;
		public float fixMonsterHp;
		public int action1;
		public int action2;
		public int brokenStatus;
		public float brokenRemain;
		public int fixBrokenRemain;
		public int rangeAngle;
		public int brokenCount;
		public int attackStatus;
		public int attackStatusRemain;
		public float attackStatusFactor;
		public Dictionary<string,object> version1;
		public Dictionary<string,object> version2;
		public float param1;
		public float param2;
		public bool ignoreDef;
		public float suckFactor;
		public int isCri;
		public float criFactor;

		private CommonBoss_SkillData (  float damage				,
		                                int count					,
		                                float size					,
		                                float fixHeroHp				,
		                                float fixMonsterHp			,
		                                int action1					,
		                                int action2					,
		                                int brokenStatus			,
		                                float brokenRemain			,
		                                int fixBrokenRemain			,
		                                int rangeAngle				,
		                                int brokenCount				,
		                                int attackStatus			,
		                                int attackStatusRemain		,
		                                float attackStatusFactor	,
		                                Dictionary<string, object> version1,
		                                Dictionary<string, object> version2,
		                                float param1				,
		                                float param2				,
		                                bool iDef					,
		                                float suckFactor			,
		                                int isCri					,
		                                float criFactor				) {
			this.damage 			= damage ;
			this.count 				= count ;
			this.size 				= size ;
			this.fixHeroHp 			= fixHeroHp ;
			this.fixMonsterHp 		= fixMonsterHp ;
			this.action1 			= action1 ;
			this.action2			= action2;
			this.brokenStatus		= brokenStatus;
			this.brokenRemain		= brokenRemain;
			this.fixBrokenRemain	= fixBrokenRemain;
			this.rangeAngle 		= rangeAngle ;
			this.brokenCount 		= brokenCount ;
			this.attackStatus 		= attackStatus;
			this.attackStatusRemain = attackStatusRemain;
			this.attackStatusFactor = attackStatusFactor;
			this.version1			= version1;
			this.version2			= version2;
			this.param1				= param1;
			this.param2				= param2;
			this.ignoreDef			= iDef;
			this.suckFactor			= suckFactor;
			this.isCri				= isCri;
			this.criFactor			= criFactor;
		}
		
		/// <summary>
		/// Each field prefers the long key and reads the short alias only when the long key is
		/// absent. Missing fields get defaults: damage, count, size and the factors are 1, both fix
		/// HP values are -1, action1 is HeroAction.SKILL, brokenStatus is HeroAction.STATUS_STUN,
		/// brokenRemain is 0.7 and attackStatusRemain is 3; the rest are 0, false or null. Example:
		/// {"dmg":2.5,"ct":3} gives damage 2.5, count 3 and size 1.
		/// </summary>
		public static CommonBoss_SkillData parse (Dictionary<string,object> data) {
			float damage				= data.ContainsKey ("damage")			? Parser.JsonParse<float>(data["damage"]) :
										  data.ContainsKey ("dmg")				? Parser.JsonParse<float>(data["dmg"]) : 1f;
			int count					= data.ContainsKey ("count")			? Parser.JsonParse<int>	 (data["count"]) :
										  data.ContainsKey ("ct")				? Parser.JsonParse<int>	 (data["ct"]) 	: 1;
			float size					= data.ContainsKey ("size")				? Parser.JsonParse<float>(data["size"]) :
										  data.ContainsKey ("sz")				? Parser.JsonParse<float>(data["sz"]) : 1f;
			float fixHeroHp				= data.ContainsKey ("fixHeroHp")		? Parser.JsonParse<float>(data["fixHeroHp"]) :
										  data.ContainsKey ("fxHHp")			? Parser.JsonParse<float>(data["fxHHp"]) : -1f;
			float fixMonsterHp			= data.ContainsKey ("fixMonsterHp")		? Parser.JsonParse<float>(data["fixMonsterHp"]) :
										  data.ContainsKey ("fxMHp")			? Parser.JsonParse<float>(data["fxMHp"]) : -1f;
			int action1					= data.ContainsKey ("action1")			? Parser.JsonParse<int>	 (data["action1"]) :
										  data.ContainsKey ("act1")				? Parser.JsonParse<int>	 (data["act1"]) : (int)HeroAction.SKILL;
			int action2					= data.ContainsKey ("action2")			? Parser.JsonParse<int>	 (data["action2"]) :
										  data.ContainsKey ("act2")				? Parser.JsonParse<int>	 (data["act2"]) : 0;
			int brokenStatus			= data.ContainsKey ("brokenStatus")		? Parser.JsonParse<int>	 (data["brokenStatus"]) :
										  data.ContainsKey ("bSt")				? Parser.JsonParse<int>	 (data["bSt"]) : (int)HeroAction.STATUS_STUN;
			float brokenRemain			= data.ContainsKey ("brokenRemain")		? Parser.JsonParse<float>(data["brokenRemain"]) : 
										  data.ContainsKey ("bRm")				? Parser.JsonParse<float>(data["bRm"]) : 0.7f;
			int fixBrokenRemain			= data.ContainsKey ("fixBrokenRemain")	? Parser.JsonParse<int>	 (data["fixBrokenRemain"]) :
										  data.ContainsKey ("fxBRm")			? Parser.JsonParse<int>	 (data["fxBRm"]) : 0;
			int rangeAngle				= data.ContainsKey ("rangeAngle")		? Parser.JsonParse<int>	 (data["rangeAngle"]) :
										  data.ContainsKey ("rgAg")				? Parser.JsonParse<int>	 (data["rgAg"]) : 0;
			// The keys read here are "brokeCount" and "bCt", so an entry keyed exactly like the
			// field name brokenCount is not picked up.
			int brokenCount				= data.ContainsKey ("brokeCount")		? Parser.JsonParse<int>	 (data["brokeCount"]) :
										  data.ContainsKey ("bCt")				? Parser.JsonParse<int>	 (data["bCt"]) : 0;
			int attackStatus			= data.ContainsKey ("attackStatus")		? Parser.JsonParse<int>	 (data["attackStatus"]) :
										  data.ContainsKey ("aSt")				? Parser.JsonParse<int>	 (data["aSt"]) : 0;
			int attackStatusRemain		= data.ContainsKey ("attackStatusRemain")? Parser.JsonParse<int>(data["attackStatusRemain"]) :
										  data.ContainsKey ("aStRm")			? Parser.JsonParse<int>	 (data["aStRm"]) : 3;
			float attackStatusFactor	= data.ContainsKey ("attackStatusFactor")? Parser.JsonParse<float>(data["attackStatusFactor"]) :
										  data.ContainsKey ("aStF")				? Parser.JsonParse<float>(data["aStF"]) : 1f;
			// The version entries are cast directly rather than parsed, so a present value that is
			// not a Dictionary<string,object> throws InvalidCastException; an absent one leaves
			// null.
			var version1				= data.ContainsKey ("version1")			? (Dictionary<string,object>)data["version1"] :
										  data.ContainsKey ("_v1") 				? (Dictionary<string,object>)data["_v1"] : null;
			var version2				= data.ContainsKey ("version2")			? (Dictionary<string,object>)data["version2"] :
										  data.ContainsKey ("_v2") 				? (Dictionary<string,object>)data["_v2"] : null;
			float param1				= data.ContainsKey ("param1")			? Parser.JsonParse<float>(data["param1"]) :
										  data.ContainsKey ("p1")				? Parser.JsonParse<float>(data["p1"]) : 0f;
			float param2				= data.ContainsKey ("param2")			? Parser.JsonParse<float>(data["param2"]) :
										  data.ContainsKey ("p2")				? Parser.JsonParse<float>(data["p2"]) : 0f;
			bool iDef					= data.ContainsKey ("ignoreDef")		? Parser.JsonParse<bool> (data["ignoreDef"]) :
										  data.ContainsKey ("iDef")				? Parser.JsonParse<bool> (data["iDef"]) : false;
			float suckFactor			= data.ContainsKey ("suckFactor")		? Parser.JsonParse<float>(data["suckFactor"]) :
										  data.ContainsKey ("sF")				? Parser.JsonParse<float>(data["sF"]) : 0f;
			// isCri and criFactor have no short alias; only these exact keys are read.
			int isCri					= data.ContainsKey ("isCri")			? Parser.JsonParse<int>	 (data["isCri"]) : 0;
			float criFactor				= data.ContainsKey ("criFactor")		? Parser.JsonParse<float>(data["criFactor"]) : 1f;
			
			return new CommonBoss_SkillData (		damage
			                                ,		count
			                                ,		size
			                                ,		fixHeroHp
			                                ,		fixMonsterHp
			                                ,		action1
			                                ,		action2
			                                ,		brokenStatus
			                                ,		brokenRemain
			                                ,		fixBrokenRemain
			                                ,		rangeAngle
			                                ,		brokenCount
			                                ,		attackStatus
			                                ,		attackStatusRemain
											,		attackStatusFactor
											,		version1
											,		version2
											,		param1
											,		param2
											,		iDef
											,		suckFactor
											,		isCri
											,		criFactor
			                                );
		}
	}

	public class CommonBoss_MoveData {
		
		public Monster.AItype ai;
		public bool showArea;
		public int action1;
		
		private CommonBoss_MoveData (Monster.AItype ai,bool showArea,int action1) {
			this.ai = ai;
			this.showArea = showArea;
			this.action1 = action1;
		}
		
		/// <summary>
		/// When "ai" is absent, the AItype whose underlying value is 0 is used. action1 falls back
		/// to -1, which differs from the skill data's HeroAction.SKILL default; showArea is read
		/// only under its long key.
		/// </summary>
		public static CommonBoss_MoveData parse (Dictionary<string,object> data) {
			AItype ai               = (AItype)(data.ContainsKey ("ai") ? Parser.JsonParse<int> (data["ai"]) : 0);
			bool showArea           = data.ContainsKey ("showArea") ? Parser.JsonParse<bool>(data["showArea"]) : false;
			int action1             = data.ContainsKey ("action1") ? Parser.JsonParse<int>(data["action1"]) :
										  data.ContainsKey ("act1") ? Parser.JsonParse<int>(data["act1"]) : -1;
			return new CommonBoss_MoveData (ai,showArea,action1);
		}
	}

	public class CommonBoss_GroupData {
		
		public int group;
		
		private CommonBoss_GroupData (int group) {
			this.group = group;
		}
		
		/// <summary>
		/// "group" is indexed directly, so a dictionary without that key throws
		/// KeyNotFoundException; the key is required.
		/// </summary>
		public static CommonBoss_GroupData parse (Dictionary<string,object> data) {
			int group = Parser.JsonParse<int> (data["group"]);
			return new CommonBoss_GroupData (group);
		}
	}
	
	public class CommonBoss_TeleportData {
		
		public int group;
		public float param1;
		public float size;
		public int action1;
		
		private CommonBoss_TeleportData (int group, float param1, float size, int action1) {
			this.group = group;
			this.param1 = param1;
			this.size = size;
			this.action1 = action1;
		}
		
		/// <summary>
		/// Defaults: group 0, param1 0, size 1 and action1 HeroAction.SKILL, each looked up under a
		/// long key first and then a short alias.
		/// </summary>
		public static CommonBoss_TeleportData parse (Dictionary<string,object> data) {
			int group             = data.ContainsKey ("group") ? Parser.JsonParse<int> (data["group"]) :
										data.ContainsKey ("gp") ? Parser.JsonParse<int> (data["gp"]) : 0;
			float param1          = data.ContainsKey ("param1") ? Parser.JsonParse<float> (data["param1"]) :
										data.ContainsKey ("p1") ? Parser.JsonParse<float> (data["p1"]) : 0;
			float size            = data.ContainsKey ("size") ? Parser.JsonParse<float>(data["size"]) :
										data.ContainsKey ("sz") ? Parser.JsonParse<float>(data["sz"]) : 1f;
			int action1           = data.ContainsKey ("action1") ? Parser.JsonParse<int>(data["action1"]) :
										data.ContainsKey ("act1") ? Parser.JsonParse<int>(data["act1"]) : (int)HeroAction.SKILL;
			return new CommonBoss_TeleportData (group, param1, size, action1);
		}
	}

	public class CommonBoss_StatusData {
		
		public List<object> status;
		public bool hero;
		public bool monster;
		public string fx;
		public string sfx;
		public int remain;
		
		private CommonBoss_StatusData (List<object> status, bool hero, bool monster, string fx, string sfx, int remain) {
			this.status = status;
			this.hero = hero;
			this.monster = monster;
			this.fx = fx;
			this.sfx = sfx;
			this.remain = remain;
		}
		
		/// <summary>
		/// "status" is required, since it is indexed without a check. hero and monster default to
		/// false, fx and sfx default to string.Empty, and remain defaults to 0.
		/// </summary>
		public static CommonBoss_StatusData parse (Dictionary<string,object> data) {
			List<object> status		= Parser.JsonParse<List<object>>(data["status"]);
			bool hero				= data.ContainsKey ("hero")		? Parser.JsonParse<bool>(data["hero"]) 		: false;
			bool monster			= data.ContainsKey ("monster")	? Parser.JsonParse<bool>(data["monster"]) 	: false;
			string fx				= data.ContainsKey ("fx")		? Parser.JsonParse<string>(data["fx"]) 		: string.Empty;
			string sfx				= data.ContainsKey ("sfx")		? Parser.JsonParse<string>(data["sfx"]) 	: string.Empty;
			int remain				= data.ContainsKey ("remain")	? Parser.JsonParse<int>(data["remain"])		: 0;
			return new CommonBoss_StatusData (status, hero, monster, fx, sfx, remain);
		}
	}

	public class CommonBoss_HealData {
		
		public float heal;
		public float size;
		
		private CommonBoss_HealData (float heal, float size) {
			this.heal = heal;
			this.size = size;
		}
		
		/// <summary>
		/// Only long keys are read, and both default to 1 when absent.
		/// </summary>
		public static CommonBoss_HealData parse (Dictionary<string,object> data) {
			float heal			= data.ContainsKey ("heal")			? Parser.JsonParse<float>(data["heal"]) 	: 1f;
			float size			= data.ContainsKey ("size")			? Parser.JsonParse<float>(data["size"])		: 1f;
			
			return new CommonBoss_HealData (heal, size);
		}
	}

	public class CommonBoss_CountingShieldData {
		
		public int count;
		public int resetEndRound;
		
		private CommonBoss_CountingShieldData (int count, int reset) {
			this.count = count;
			this.resetEndRound = reset;
		}
		
		/// <summary>
		/// Only the short keys "ct" and "rst" are read. count defaults to 1 and resetEndRound
		/// defaults to 0.
		/// </summary>
		public static CommonBoss_CountingShieldData parse (Dictionary<string,object> data) {
			int count			= data.ContainsKey ("ct")		? Parser.JsonParse<int>(data["ct"])  : 1;
			int reset			= data.ContainsKey ("rst")		? Parser.JsonParse<int>(data["rst"]) : 0;
			
			return new CommonBoss_CountingShieldData (count, reset);
		}
	}

	public class CommonBoss_BuffData
	{
		public float size;
		public int time;
		public float atk;
		public float def;
		public float rcv;
		public float p1;

		private CommonBoss_BuffData (float size, int time, float atk, float def, float rcv, float p1)
		{
			this.size 	= size;
			this.time 	= time;
			this.atk	= atk;
			this.def	= def;
			this.rcv	= rcv;
			this.p1		= p1;
		}

		/// <summary>
		/// time defaults to 99. The attack value prefers "dmg" over "atk", so when both are present
		/// "atk" is ignored.
		/// </summary>
		public static CommonBoss_BuffData parse (Dictionary<string,object> data)
		{
			float size		= data.ContainsKey ("size")	? Parser.JsonParse<float>(data["size"]) :
							  data.ContainsKey ("sz")	? Parser.JsonParse<float>(data["sz"]) : 1f;
			int time		= data.ContainsKey ("time")	? Parser.JsonParse<int>			 (data["time"])	: 99;
			float atk		= data.ContainsKey ("dmg")	? Parser.JsonParse<float>(data["dmg"]) :
							  data.ContainsKey ("atk")	? Parser.JsonParse<float>(data["atk"]) : 0f;
			float def		= data.ContainsKey ("def")	? Parser.JsonParse<float>(data["def"]) : 0f;
			float rcv		= data.ContainsKey ("rcv")	? Parser.JsonParse<float>(data["rcv"]) : 0f;
			float p1		= data.ContainsKey ("p1")	? Parser.JsonParse<float>(data["p1"])  : 0f;
			return new CommonBoss_BuffData (size,time,atk,def,rcv,p1);
		}
	}

	public class CommonBoss_ActionFactor {
		float fromHp;
		float toHp;
		float hurtHpLessthan;
		
		private CommonBoss_ActionFactor (   float fromHp,
		                                 	float toHp,
		                                 	float hurtHpLessthan) {
			this.fromHp = fromHp;
			this.toHp = toHp;
			this.hurtHpLessthan = hurtHpLessthan;
		}
	
		/// <summary>
		/// If a nested "factor" dictionary exists, every threshold comes from it and top-level keys
		/// are ignored; otherwise the same keys are read from data itself. Defaults in both
		/// branches are fromHp 0, toHp 1 and hurtHpLessthan 1.
		/// </summary>
		public static CommonBoss_ActionFactor parse (Dictionary<string,object> data) {
			if (data.ContainsKey ("factor")) {
				var factor = Parser.JsonParse<Dictionary<string,object>> (data["factor"]);
				
				float fromHp             = factor.ContainsKey ("fromHp")   ? Parser.JsonParse<float> (factor["fromHp"]) :
											factor.ContainsKey ("fHp")		? Parser.JsonParse<float> (factor["fHp"]) : 0f;
				float toHp               = factor.ContainsKey ("toHp")     ? Parser.JsonParse<float> (factor["toHp"]) :
											factor.ContainsKey ("tHp")		? Parser.JsonParse<float> (factor["tHp"]) : 1f;
				float hurtHpLessthan     = factor.ContainsKey ("hurtHpLessthan") ? Parser.JsonParse<float> (factor["hurtHpLessthan"]) : 1f;
				
				return new CommonBoss_ActionFactor (fromHp, toHp, hurtHpLessthan);
			} else {
				float fromHp             = data.ContainsKey ("fromHp")   ? Parser.JsonParse<float> (data["fromHp"]) :
											data.ContainsKey ("fHp")		? Parser.JsonParse<float> (data["fHp"]) : 0f;
				float toHp               = data.ContainsKey ("toHp")     ? Parser.JsonParse<float> (data["toHp"]) :
											data.ContainsKey ("tHp")		? Parser.JsonParse<float> (data["tHp"]) : 1f;
				float hurtHpLessthan     = data.ContainsKey ("hurtHpLessthan") ? Parser.JsonParse<float> (data["hurtHpLessthan"]) : 1f;
				
				return new CommonBoss_ActionFactor (fromHp, toHp, hurtHpLessthan);
			}
		}
		
		/// <summary>
		/// Passes when the HP fraction lies in (fromHp, toHp] and the round's damage as a fraction
		/// of max HP is below hurtHpLessthan. Example: maxHP 1000 and hP 400 give 0.4, which passes
		/// with fromHp 0.3 and toHp 0.5 if roundHurtHp/maxHP is under the limit. With the defaults,
		/// full HP (1.0) passes and 0 HP fails because the lower bound is exclusive.
		/// </summary>
		public bool accord (CommonBoss boss) {
			float fromHp = (float)boss.hP / boss.maxHP;
			float roundHurtHp = boss.roundHurtHp / boss.maxHP;
			return fromHp > this.fromHp && fromHp <= this.toHp && roundHurtHp < hurtHpLessthan ? true : false;
		}
	}

	#region
	/// <summary>
	/// Only the teleport charging flag is saved, in b1.
	/// </summary>
	public CommonBossData getSave_Teleport () {
		var data = new CommonBossData ();
		data.b1 = charging_Teleport;
		return data;
	}
	/// <summary>
	/// Restores the flag and shows skillRange only while charging, so a boss reloaded mid-charge
	/// displays its range again.
	/// </summary>
	public void loadSave_Teleport (CommonBossData data) {
		charging_Teleport 	= data.b1;
		skillRange.gameObject.SetActive (charging_Teleport);
	}
	
	/// <summary>
	/// Searches integer grid points around target for a spot where fromObj fits. A point is kept
	/// when it lies within a ring radius equal to the sum of both colliders' half widths. The
	/// points are shuffled, and the first one that passes the tile, edge, hero and prop checks is
	/// returned. Example: target at (10,5) with both widths 2 gives x from 8 to 12 and radius 2, so
	/// (12,5) qualifies but (12,7) does not.
	/// </summary>
	private Vector3 _GetRandomTeleportPos (BattleObject target, BattleObject fromObj) {
		Bounds tgBounds = target.GetComponent<Collider2D> ().bounds;
		Bounds fromBounds = fromObj.GetComponent<Collider2D> ().bounds;
		// The box is centred on target and sized by the sum of both colliders, so the grid loops
		// reach the target's own size on each side of its centre.
		Bounds bounds = new Bounds (target.transform.position, new Vector3 (tgBounds.size.x + fromBounds.size.x, tgBounds.size.y + fromBounds.size.y, 0));
		List<Vector3> posList = new List<Vector3> ();
		Bounds colliderBounds;
		TempSceneController controller = TempSceneController.GetInstance ();
		int startX = Mathf.RoundToInt (bounds.center.x - bounds.size.x + fromBounds.size.x);
		int endX = Mathf.RoundToInt (bounds.center.x + bounds.size.x - fromBounds.size.x);
		int startY = Mathf.RoundToInt (bounds.center.y - bounds.size.y + fromBounds.size.y);
		int endY = Mathf.RoundToInt (bounds.center.y + bounds.size.y - fromBounds.size.y);
		for (int x = startX; x <= endX; x++) {
			for (int y = startY; y <= endY; y++) {
				// Only the x sizes set the ring radius; collider heights do not affect which
				// points are kept.
				if (Vector2.Distance (new Vector2 (x, y), target.transform.position) <= tgBounds.size.x / 2 + fromBounds.size.x / 2) {
					posList.Add (new Vector3 (x, y, 0));
				}
			}
		}
		List<Vector3> randomList = new List<Vector3> ();
		// Shuffles by repeatedly moving a random element into randomList. Remove by value is exact
		// here because every (x, y) pair was added once, so the list holds no duplicates.
		while (posList.Count != 0) {
			int randomIndex = controller.getRandomRange (0, posList.Count);
			randomList.Add (posList [randomIndex]);
			posList.Remove (posList [randomIndex]);
		}
		posList = randomList;
		for (int i = 0; i < posList.Count; i++) {
			colliderBounds = new Bounds (posList [i], fromBounds.size);
			
			if (controller.mTileMap.validPositionForUseMoveSkill (posList [i]) && 
				controller.InsideEdge (controller.mTileMapEdge.points, colliderBounds)) {
				// The hero check uses a radius one unit below the ring radius, and props are
				// checked within 3 units.
				if (!controller.positionCloseToHero (posList [i], tgBounds.size.x / 2 + fromBounds.size.x / 2 - 1) &&
					!controller.positionCloseToProps (posList [i], 3, false)) {
					return posList [i];
				}
			}
		}
		// When no candidate passes, the boss's own position is returned, so teleporting to it
		// leaves the boss where it is.
		return transform.position;
	}



	#endregion
	
	#region
	/// <summary>
	/// Must run before action_Buff, which relies on the circle range and raw dictionary stored
	/// here. The dictionary, not the parsed data, is what passiveBuff receives.
	/// </summary>
	protected void setup_Buff (CommonBoss_BuffData data, Dictionary<string,object> dict)
	{
		data_Buff = data;
		skillRange_Buff = getSkillRange_Circle (data.size, true);
		dict_Buff = dict;
	}
	
	/// <summary>
	/// The payload must be a CommonBoss_BuffData, because the as-cast yields null otherwise and
	/// data_Buff.time is then read. The range and buff dictionary still come from setup_Buff, so a
	/// payload with a different size does not resize the circle.
	/// </summary>
	protected IEnumerator action_Buff (object data)
	{
		data_Buff = data as CommonBoss_BuffData;
		
		skillRange_Buff.gameObject.SetActive (true);
		
		// Monsters are collected before the wait, so the buff goes to those in range when the
		// skill starts, even if they move during the camera shot.
		var BuffList = checkObjectInRange_Circle (skillRange_Buff, GetMonsterInBattleObject ());
		// Waits for the duration returned by the camera's skill presentation plus half a second
		// before hiding the range.
		yield return new WaitForSeconds (BattleFieldCamera.getInstance ().monsterUseSkill (this, BuffList)+0.5f);
		
		skillRange_Buff.gameObject.SetActive (false);
		// buffcount rises once per action, not once per monster, so with the default time of 99
		// the buff is applied on the first 99 uses and later uses only play the presentation.
		if (buffcount < data_Buff.time) {
			for (int i = 0; i < BuffList.Count; i++) {
				if (BuffList [i] is Monster) {
					(BuffList [i] as Monster).passiveBuff (dict_Buff, 1);
				}
			}
			buffcount++;
		}
		yield return new WaitForSeconds (1f);
	}
	#endregion
}

public class CommonBoss_ClapGirl : CommonBoss {
	
	private CommonBoss_SkillData paramData;

	/// <summary>
	/// Parses the whole config as skill data, sizes a circular range from paramData.size and marks
	/// the boss as a hunter boss. The parsed data is returned to the caller as well as kept for
	/// DoAction and AddPartsSafeCount.
	/// </summary>
	protected override object SetupBossParam (Dictionary<string, object> dict)
	{
		paramData = CommonBoss_SkillData.parse (dict);
		skillRange = getSkillRange_Circle (paramData.size, true);
		isHunterBoss = true;
		return paramData;
	}
	
	/// <summary>
	/// Timeline: a half-second pause, a camera shot on the heroes in range, the charge coroutine, a
	/// one-second pause, then a half-second flash of the range before the hit resolves.
	/// </summary>
	protected override IEnumerator DoAction () {
		yield return new WaitForSeconds (0.5f);
		List<BattleObject> attackList = new List<BattleObject> ();
		attackList = CheckObjectInRange ();
		yield return new WaitForSeconds (BattleFieldCamera.getInstance ().monsterUseSkill (this, attackList));
		yield return StartCoroutine (charge ());
		yield return new WaitForSeconds (1f);
		
		showSkillRange (skillRange, true);
		yield return new WaitForSeconds (0.5f);
		showSkillRange (skillRange, false);
		
		// Targets are gathered again here because heroes may have moved during the charge; only
		// those in range at this moment are hit.
		attackList = CheckObjectInRange ();
		foreach (BattleObject hero in attackList) {
			if (hero != null && hero.enabled && hero.surival && hero.gameObject.activeSelf) {
				// The push points from the boss to the hero, and its strength is 25 - distance/5,
				// so nearer heroes are pushed harder; for example, 10 units gives 23 and 50 units
				// gives 15.
				Vector3 target = (hero).transform.position - transform.position;
				float distance = Vector3.Distance (transform.position, hero.transform.position);
				(hero as Coins).ToMove (target.normalized, 25f - distance / 5f, false);
				damageHero (hero, paramData.damage, paramData);
			}
		}
		yield return new WaitForSeconds (1.5f);
	}

	public int partsSafeCountPerRound = 0;
	/// <summary>
	/// Each call counts one step; when the count reaches param1, the boss heals maxHP*param2 and
	/// the count resets. Example: param1 3, param2 0.1 and maxHP 5000 give a heal of 500 on every
	/// third call. With param1 at its default 0, every call heals.
	/// </summary>
	public void AddPartsSafeCount () {
		partsSafeCountPerRound++;
		if (partsSafeCountPerRound >= paramData.param1) {
			ApplyHeal ((float)maxHP * paramData.param2, true);
			partsSafeCountPerRound = 0;
		}
	}
	
	/// <summary>
	/// Targets are the heroes inside the circular skillRange built in SetupBossParam.
	/// </summary>
	protected override List<BattleObject> CheckObjectInRange () {
		return checkObjectInRange_Circle (skillRange, GetHeroInBattleObject ());
	}
	
	#region
	/// <summary>
	/// Saves the hunter-skill charging flag in b1 and the range's current y scale as the sole entry
	/// of fList1.
	/// </summary>
	protected override CommonBossData GetSave () {
		CommonBossData dat = new CommonBossData();
		dat.b1 = charging_HunterSkill;
		dat.fList1 = new List<float> ();
		dat.fList1.Add (skillRange.localScale.y);
		return dat;
	}
	
	public override void LoadData (CommonObjectData data) {
	}
	#endregion
}
