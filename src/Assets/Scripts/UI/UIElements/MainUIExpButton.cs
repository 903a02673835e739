using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's experience on the main menu's info bar: the points to the next level and the bar
/// </summary>
public class MainUIExpButton : MonoBehaviour
{
	public Text expLabel;
	public Image expProgressImage;

	public void Setup()
	{
		PlayerProfile playerProfile = GlobalData.GetInstance().playerProfile;
		int nextExp = Mathf.Max(1, playerProfile.nextExp);
		int currentExp = Mathf.Clamp(playerProfile.currentExp, 0, nextExp);

		expLabel.text = currentExp + "/" + nextExp;
		expProgressImage.fillAmount = (float)currentExp / nextExp;
	}
}
