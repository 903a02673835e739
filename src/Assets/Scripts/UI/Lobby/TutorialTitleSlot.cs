/*
 * Holds one tutorial's data and title, and passes that data to the tutorial screen when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialTitleSlot : MonoBehaviour
{
	public TutorialData data;

	public Text title;

	public void onClickButton()
	{
		(UIController.getInstance() as MainUIController).uITutorial.onClickTitleButton(data);
	}
}
