using UnityEngine;
using UnityEngine.UI;

/// <summary>A title of the nickname popup of the player detail page.</summary>
public class NickNameSlot : MonoBehaviour
{
	public Text nameLabel;

	public TitleData titleData;

	public void setup(TitleData titleData)
	{
		this.titleData = titleData;
		nameLabel.text = Translate.T("TITLE_" + titleData.titleID);
		gameObject.SetActive(true);
	}
}
