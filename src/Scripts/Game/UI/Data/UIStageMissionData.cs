/*
 * Wraps one stage mission record from the server for UI use. Its identifiers, clear state and
 * translated text are read straight from the stored record, and its param string is parsed as JSON
 * into the nested Parameter type when the object is built.
 */
using UnityEngine;

public class UIStageMissionData {
	public UIStageMissionData(StageMissionSyncData stageMissionServerData) {
		this.stageMissionServerData = stageMissionServerData;
		paramter = JsonUtility.FromJson<Parameter>(stageMissionServerData.param);
	}

	public StageMissionSyncData stageMissionServerData { get; private set; }
	public Parameter paramter { get; private set; }

	public int missionID { get { return stageMissionServerData.stageMissionID; } }
	public int stageID { get { return stageMissionServerData.stageID; } }
	public bool clear { get { return stageMissionServerData.clear; } }
	public string name { get { return stageMissionServerData.translatedName; } }
	public string description { get { return stageMissionServerData.translatedDescription; } }

	public class Parameter {}
}
