// What the game modes' asset bundles hold (prefabs are not written; the player builds them once the assets are
// loaded, as BattlePrefabs does): practice mode's map (asset bundle PraticeStage), grass inside a wall as the stages'.
using UnityEngine;

public static class ModePrefabs
{
	static GameObject builtFor;

	public static void Build()
	{
		GameObject map = Resources.Load<GameObject>("PraticeStage");
		if (builtFor == map) return;
		builtFor = map;
		BattlePrefabs.BuildMap(map);
	}
}
