/*
 * Single shared point for spawning and destroying FlowerLine objects. GetInstance builds a host
 * object on first use. Awake registers whichever instance wakes last and keeps it across scene
 * loads.
 */
using UnityEngine;

public class FlowerLineControl : MonoBehaviour {

	private static FlowerLineControl mInstance ;

	public static FlowerLineControl GetInstance () {
		if (mInstance == null) {
			mInstance = new GameObject ("FlowerLineControl").AddComponent<FlowerLineControl>();
		}
		return mInstance;
	}

	void Awake () {
		DontDestroyOnLoad (this);

		mInstance = this;
	}

	#region Manage Line

	public FlowerLine RequireLine (BattleObject from, Transform to, int teamID = 0) {
		FlowerLine line = Instantiate (Resources.Load ("Prefabs/FlowerLine", typeof(FlowerLine))) as FlowerLine;
		line.SetUp (from, to, teamID);
		return line;
	}

	public void ReleaseLine (FlowerLine line) {
		Destroy (line.gameObject);
	}
	#endregion
}
