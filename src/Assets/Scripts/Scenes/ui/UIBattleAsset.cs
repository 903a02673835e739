using UnityEngine;

/// <summary>The battle UI's prefabs (the HUD kinds, the system messages) and their instantiation under a container.</summary>
public class UIBattleAsset : MonoBehaviour
{
	public GameObject hudNormal_Prefab;
	public GameObject hudHunting_Prefab;
	public GameObject hudMiniGame_Prefab;
	public GameObject systemMessageController_Prefab;

	private static UIBattleAsset mPrefabList;

	public static UIBattleAsset prefabList
	{
		get
		{
			if (mPrefabList == null)
			{
				mPrefabList = Resources.Load<UIBattleAsset>("Prefabs/UI/BattleUI/UIBattleAsset");
			}
			return mPrefabList;
		}
	}

	public static T InstantiateAt<T>(RectTransform container, GameObject prefab) where T : Component
	{
		GameObject go = Instantiate(prefab, container);
		return go.GetComponent<T>();
	}
}
