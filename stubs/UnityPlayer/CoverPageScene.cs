// What the CoverPage scene file holds besides its root controller: the create-account popup's buttons,
// wired to the popup as the scene's inspector wires them (OK → onClickOk, Back → onClickBack).
using UnityEngine;
using UnityEngine.UI;

public class CoverPageScene : MonoBehaviour
{
	void Awake()
	{
		UICreateAccount popup = FindObjectOfType<CoverPageController>().uICreateAccount;
		AddButton(popup.transform, "OK").onClick.AddListener(popup.onClickOk);
		AddButton(popup.transform, "Back").onClick.AddListener(popup.onClickBack);
	}

	internal static Button AddButton(Transform parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go.AddComponent<Button>();
	}
}
