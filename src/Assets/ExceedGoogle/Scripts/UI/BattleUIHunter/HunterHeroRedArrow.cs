/*
 * Labels a hero's arrow with its player number, using the first panel sprite for the local player
 * and the second for everyone else.
 */
using UnityEngine;
using UnityEngine.UI;

public class HunterHeroRedArrow : MonoBehaviour
{
	public Text text;
	public Sprite[] playerNumberPanelSprites;
	public Image playerNumberPanelImage;

	
	public void setup(int index)
	{
		var isMe = index == TempSceneController.GetInstance().getMyPlayerIndex();
		playerNumberPanelImage.sprite = playerNumberPanelSprites[isMe ? 0 : 1];
		text.text = (index + 1) + "P";
	}
}
