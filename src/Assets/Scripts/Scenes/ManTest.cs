/*
 * Logs super-skill data at level 1 for a fixed range of skill ids as a bracketed, comma-separated
 * array. Enum fields are written as integers and strings are quoted.
 */
using UnityEngine;

public class ManTest : MonoBehaviour
{
	void Start () {
		for (int i = 2234; i <= 2236; i ++) {
			superSkill(i);
		}
	}
	
	void superSkill(int skillId) {
		string str = string.Empty;
		SuperSkillData ssd = SuperSkillDefine.GetSuperSkillDataBySkillId(skillId, 1);
		str += "[";
		str += (int)ssd.rangeType + ",";
		str += (int)ssd.range + ",";
		str += (int)ssd.damageType + ",";
		str += ssd.damage + ",";
		str += (int)ssd.element + ",";
		str += (int)ssd.target + ",";
		str += "\"" + ssd.effectPrefab + "\",";
		// Only the part of the sound path after its first 46 characters is written, so the path
		// must be longer than 46 characters.
		str += "\"" + ssd.sound.Substring(46) + "\"";
		if (ssd.statusList != null && ssd.statusList.Count > 0) {
		str += ",[";
		
		for (int j = 0; j < ssd.statusList.Count; j ++) {
		if (j != 0) {
		str += ",[";
		} else {
		str += "[";}
		
		int t = (int)ssd.statusList[j].statusType;
		int r = ssd.statusList[j].remain;
		float p = ssd.statusList[j].param;
		int e = (int)ssd.statusList[j].element;
		float p2 = ssd.statusList[j].param2;
		string p3 = ssd.statusList[j].param3;
		
		string sTr = string.Empty;
		// Trailing empty fields are omitted: a field is written only if it or a later field is
		// non-zero or non-empty. For example, t = 3 and r = 2 with everything else empty gives
		// "[3,2]".
		if (t != 0 || r != 0 || p != 0 || e != 0 || p2 != 0 || p3 != string.Empty ) {
		sTr += t;
		if (r != 0 || p != 0 || e != 0 || p2 != 0 || p3 != string.Empty) {
		sTr = sTr + "," + r;
		if (p != 0 || e != 0 || p2 != 0 || p3 != string.Empty) {
		sTr = sTr + "," + p;}
		if (e != 0 || p2 != 0 || p3 != string.Empty) {
		sTr = sTr + "," + e;}
		if (p2 != 0 || p3 != string.Empty) {
		sTr = sTr + "," + p2;}
		if (p3 != string.Empty) {
		string k = p3;
		// Escapes embedded quotes so that the quoted string stays well formed.
		k = k.Replace("\"", "\\\"");
		sTr = sTr + ",\"" + k + "\"";}}}
		str += sTr + "]";}
		
		str += "]";
		}
		str += "]";
		Debug.Log(skillId + ":");Debug.Log(str);
	}
}
