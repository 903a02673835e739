using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The name plate of a home button: its title, a lock when its chapter is not cleared yet, and a "new" mark.
/// </summary>
public class UIHome_TitlePanel : iMono
{
	public Text title_Text;
	public GameObject lock_GO;
	public GameObject new_GO;

	public static UIHome_TitlePanel CreateAt(RectTransform parent_RT)
	{
		return CreateGameObject<UIHome_TitlePanel>("UIHome_TitlePanel", parent_RT);
	}

	public void Setup(string title, bool isVisible)
	{
		title_Text.text = Translate.T(title);
		gameObject.SetActive(isVisible);
	}

	public void SetLock(bool isLocked)
	{
		lock_GO.SetActive(isLocked);
	}

	public void SetNew(bool isNew)
	{
		new_GO.SetActive(isNew);
	}
}
