/*
 * Builds SuperSkillData records from skill definitions and supplies fixed size numbers for them.
 * The two parsers read a JSON array string from the param field. That array has eight fixed slots
 * (shape, size, damage type, percent damage, element, target and two path strings) and may have a
 * ninth slot holding a list of status entries. Lookup by id builds one skill locally and sends
 * every other id through ServerConnection and the parser. The range and angle helpers turn a shape
 * and size pair into a number, or into -1 when the pair has no case.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class SuperSkillDefine : MonoBehaviour {
	/// <summary>
	/// Returns a default SuperSkillData when data is null, when param is empty, or when param does
	/// not parse to a JSON array. Otherwise param must hold at least eight elements, because slots
	/// 0 to 7 are read without a count check.
	/// </summary>
	public static SuperSkillData GetSuperSkillData(SkillServerData data){
		if(data==null) return new SuperSkillData();
		// Json.Deserialize returns an object, so the `as` cast yields null for a non-array value
		// such as a JSON object, and the method then takes the default branch.
		List<object> param = data.param!=string.Empty?Json.Deserialize(data.param) as List<object>:null;
		if(param!=null){
			SuperSkillRangeType superSkillRange_type = (SuperSkillRangeType)Parser.JsonParse<int>(param[0]);
			SuperSkillRange superSkillRange = (SuperSkillRange)Parser.JsonParse<int>(param[1]);
			SuperSkillDamageType damageType = (SuperSkillDamageType)Parser.JsonParse<int>(param[2]);
			float percentDamage = Parser.JsonParse<float>(param[3]);
			Nature.Element percentElement = (Nature.Element)Parser.JsonParse<int>(param[4]);
			SuperSkillTarget target = (SuperSkillTarget)Parser.JsonParse<int>(param[5]);
			string circleSkillPrefabPath = Parser.JsonParse<string>(param[6]);
			string circleSkillIconPath = Parser.JsonParse<string>(param[7]);
			List<SuperSkillStatus> superSkillStatusList = new List<SuperSkillStatus>();
			// Statuses are read only when the array has exactly nine elements. Each entry is
			// itself a list: slot 0 is required, and every later slot falls back to zero or an
			// empty string when the entry is shorter. For example, [3,5] gives type 3, value1 5
			// and all other fields zero.
			if(param.Count==9 && param[8]!=null) foreach(List<object> condition in (List<object>)param[8]){
				SuperSkillStatusType type = (SuperSkillStatusType)Parser.JsonParse<int>(condition[0]);
				int value1 = condition.Count>=2?Parser.JsonParse<int>(condition[1]):0;
				float value2 = condition.Count>=3?Parser.JsonParse<float>(condition[2]):0f;
				Nature.Element element = (Nature.Element)(condition.Count>=4?Parser.JsonParse<int>(condition[3]):0);
				float percentVal = condition.Count>=5?Parser.JsonParse<float>(condition[4]):0f;
				string status = condition.Count>=6?Parser.JsonParse<string>(condition[5]):string.Empty;
				float status_time = condition.Count>=7?Parser.JsonParse<float>(condition[6]):0;
				float startTime = condition.Count>=8?Parser.JsonParse<float>(condition[7]):0;
				int element_damage = condition.Count>=9?Parser.JsonParse<int>(condition[8]):0;
				int hit_num = condition.Count>=10?Parser.JsonParse<int>(condition[9]):0;
				int revive_hp = condition.Count>=11?Parser.JsonParse<int>(condition[10]):0;
				int status_value = condition.Count>=12?Parser.JsonParse<int>(condition[11]):0;
				superSkillStatusList.Add(
					new SuperSkillStatus(type,value1,value2,element,percentVal,status,status_time,startTime,element_damage,hit_num,revive_hp,status_value)
				);
			}
			// An empty status list is passed on as null, so consumers see null instead of an empty
			// list when the ninth slot is absent, null or holds no entries.
			return new SuperSkillData(
				(int)data.skillID,
				superSkillRange_type,
				superSkillRange,
				damageType,
				percentDamage,
				percentElement,
				target,
				circleSkillPrefabPath,
				circleSkillIconPath,
				superSkillStatusList.Count>0?superSkillStatusList:null
			);
		}else{
			return new SuperSkillData();
		}
	}

	/// <summary>
	/// Parses the same param layout as the SkillServerData overload, with the same defaults. The
	/// only difference is that skillID is passed on without an int cast.
	/// </summary>
	public static SuperSkillData GetSuperSkillData(SkillSyncData data){
		if(data==null) return new SuperSkillData();
		List<object> param = data.param!=string.Empty?Json.Deserialize(data.param) as List<object>:null;
		if(param!=null){
			SuperSkillRangeType superSkillRange_type = (SuperSkillRangeType)Parser.JsonParse<int>(param[0]);
			SuperSkillRange superSkillRange = (SuperSkillRange)Parser.JsonParse<int>(param[1]);
			SuperSkillDamageType damageType = (SuperSkillDamageType)Parser.JsonParse<int>(param[2]);
			float percentDamage = Parser.JsonParse<float>(param[3]);
			Nature.Element percentElement = (Nature.Element)Parser.JsonParse<int>(param[4]);
			SuperSkillTarget target = (SuperSkillTarget)Parser.JsonParse<int>(param[5]);
			string circleSkillPrefabPath = Parser.JsonParse<string>(param[6]);
			string circleSkillIconPath = Parser.JsonParse<string>(param[7]);
			List<SuperSkillStatus> superSkillStatusList = new List<SuperSkillStatus>();
			if(param.Count==9 && param[8]!=null) foreach(List<object> condition in (List<object>)param[8]){
				SuperSkillStatusType type = (SuperSkillStatusType)Parser.JsonParse<int>(condition[0]);
				int value1 = condition.Count>=2?Parser.JsonParse<int>(condition[1]):0;
				float value2 = condition.Count>=3?Parser.JsonParse<float>(condition[2]):0f;
				Nature.Element element = (Nature.Element)(condition.Count>=4?Parser.JsonParse<int>(condition[3]):0);
				float percentVal = condition.Count>=5?Parser.JsonParse<float>(condition[4]):0f;
				string status = condition.Count>=6?Parser.JsonParse<string>(condition[5]):string.Empty;
				float status_time = condition.Count>=7?Parser.JsonParse<float>(condition[6]):0;
				float startTime = condition.Count>=8?Parser.JsonParse<float>(condition[7]):0;
				int element_damage = condition.Count>=9?Parser.JsonParse<int>(condition[8]):0;
				int hit_num = condition.Count>=10?Parser.JsonParse<int>(condition[9]):0;
				int revive_hp = condition.Count>=11?Parser.JsonParse<int>(condition[10]):0;
				int status_value = condition.Count>=12?Parser.JsonParse<int>(condition[11]):0;
				superSkillStatusList.Add(
					new SuperSkillStatus(type,value1,value2,element,percentVal,status,status_time,startTime,element_damage,hit_num,revive_hp,status_value)
				);
			}
			return new SuperSkillData(
				data.skillID,
				superSkillRange_type,
				superSkillRange,
				damageType,
				percentDamage,
				percentElement,
				target,
				circleSkillPrefabPath,
				circleSkillIconPath,
				superSkillStatusList.Count>0?superSkillStatusList:null
			);
		}else{
			return new SuperSkillData();
		}
	}
	/// <summary>
	/// Skill 2234 is built here without a server lookup. It is a full-screen, light-element skill
	/// aimed at enemies with one ONE_HP_DAMAGE status whose value2 is 0.3. skillLevel is used only
	/// for the server lookup in the default branch.
	/// </summary>
	public static SuperSkillData GetSuperSkillDataBySkillId(int skillId,int skillLevel=1){
		switch (skillId) {
		case 2234:
			return new SuperSkillData(
				skillId,
				SuperSkillRangeType.FULLSCREEN,
				SuperSkillRange.FULLSCREEN,
				SuperSkillDamageType.NORMAL,
				0,
				Nature.Element.LIGHT,
				SuperSkillTarget.ENEMY,
				"Circle/skillLightCircle_3_L",
				"Circle Skills/circle_skill_light_type01_l",
				new List<SuperSkillStatus>(){
					new SuperSkillStatus(SuperSkillStatusType.ONE_HP_DAMAGE,0,0.3f,Nature.Element.NO,0,string.Empty,0,0,0,0,0,0)
				});
		default:
			// The fetched skill goes through GetSuperSkillData, so a null or unparsable result
			// still yields a default SuperSkillData.
			return GetSuperSkillData(ServerConnection.GetInstance().GetSkillById(skillId,skillLevel));
		}
	}
	
	/// <summary>
	/// teamId is used directly as an index into heroesList, so it must lie within that list's
	/// bounds.
	/// </summary>
	public static SuperSkillData GetSuperSkillData(int teamId){
		return GetSuperSkillData(TempSceneController.GetInstance().gameData.heroesList[teamId].superskill);
	}
	
	/// <summary>
	/// A magic circle always yields 4 and skips the shape table. Only CIRCLE maps the NO size (to
	/// 1). Any other pair leaves its inner switch, breaks, and returns -1. Several entries differ
	/// from the overload that takes a type and size: FAN gives 10/12/14 here against 9/11.5/14
	/// there, and RECTANGLE SMALL gives 11 here against 10.
	/// </summary>
	public static float  GetSuperSkillRange(SuperSkillData superSkillData,bool isMagicCircle){
		if(isMagicCircle) return 4;
		switch(superSkillData.rangeType){
		case SuperSkillRangeType.FAN:
			switch(superSkillData.range){
			case SuperSkillRange.SMALL:return 10;
			case SuperSkillRange.MIDDLE:return 12;
			case SuperSkillRange.BIG:return 14;
			}
			break;
		case SuperSkillRangeType.RECTANGLE:
			switch(superSkillData.range){
			case SuperSkillRange.SMALL:return 11;
			case SuperSkillRange.MIDDLE:return 13;
			case SuperSkillRange.BIG:return 15;
			}
			break;
		case SuperSkillRangeType.CIRCLE:
			switch(superSkillData.range){
			case SuperSkillRange.SMALL:return 8;
			case SuperSkillRange.MIDDLE:return 10;
			case SuperSkillRange.BIG:return 15;
			case SuperSkillRange.NO:return 1;
			}
			break;
		case SuperSkillRangeType.RECTANGLEANDCIRCLE:
			switch(superSkillData.range){
			case SuperSkillRange.SMALL:return 8;
			case SuperSkillRange.MIDDLE:return 10;
			case SuperSkillRange.BIG:return 15;
			}
			break;
		}
		return -1;
	}

	/// <summary>
	/// Uses the same shape and size table as the overload above with a few different values, has no
	/// magic-circle case, and returns -1 for any unmatched pair. For example, FAN with MIDDLE gives
	/// 11.5.
	/// </summary>
	public static float  GetSuperSkillRange(SuperSkillRangeType rangeType , SuperSkillRange rangeSize){
		switch(rangeType){
		case SuperSkillRangeType.FAN:
			switch(rangeSize){
			case SuperSkillRange.SMALL:return 9;
			case SuperSkillRange.MIDDLE:return 11.5f;
			case SuperSkillRange.BIG:return 14;
			}
			break;
		case SuperSkillRangeType.RECTANGLE:
			switch(rangeSize){
			case SuperSkillRange.SMALL:return 10;
			case SuperSkillRange.MIDDLE:return 13;
			case SuperSkillRange.BIG:return 15;
			}
			break;
		case SuperSkillRangeType.CIRCLE:
			switch(rangeSize){
			case SuperSkillRange.SMALL:return 8;
			case SuperSkillRange.MIDDLE:return 10;
			case SuperSkillRange.BIG:return 15;
			case SuperSkillRange.NO:return 1;
			}
			break;
		case SuperSkillRangeType.RECTANGLEANDCIRCLE:
			switch(rangeSize){
			case SuperSkillRange.SMALL:return 8;
			case SuperSkillRange.MIDDLE:return 10;
			case SuperSkillRange.BIG:return 15;
			}
			break;
		}
		return -1;
	}

	/// <summary>
	/// Only FAN, RECTANGLE and RECTANGLEANDCIRCLE have cases. CIRCLE and any unmatched size return
	/// -1. FAN yields 30, 45 or 60, while the two rectangle shapes yield 3.2 or 4, and then 5 for
	/// RECTANGLE or 7 for RECTANGLEANDCIRCLE at BIG.
	/// </summary>
	public static float  GetSuperSkillAngle(SuperSkillData superSkillData){
		switch(superSkillData.rangeType){
		case SuperSkillRangeType.FAN:
			switch(superSkillData.range){
			case SuperSkillRange.SMALL:return 30;
			case SuperSkillRange.MIDDLE:return 45;
			case SuperSkillRange.BIG:return 60;
			} 
			break;
		case SuperSkillRangeType.RECTANGLE:
			switch(superSkillData.range){
			case SuperSkillRange.SMALL:return 3.2f;
			case SuperSkillRange.MIDDLE:return 4f;
			case SuperSkillRange.BIG:return 5f;
			}
			break;
		case SuperSkillRangeType.RECTANGLEANDCIRCLE:
			switch(superSkillData.range){
			case SuperSkillRange.SMALL:return 3.2f;
			case SuperSkillRange.MIDDLE:return 4f;
			case SuperSkillRange.BIG:return 7f;
			}
			break;
		}
		return -1;
	}
}
