/*
 * Shows a skill cut-in: the element picks one slot across the parallel lists, and that slot's name
 * texts and character sprite are filled before its content is restarted.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BattleCutScene : MonoBehaviour {

	public List<GameObject> contentList;
	public List<SpriteRenderer> characterList;

	public List<Text> skillNameText1List;
	public List<Text> skillNameText2List;

	private int index;

	public void play(SkillServerData skillData, int cardNo, Nature.Element element){

		index = ((int)element) - 1;

		skillNameText1List[index].text = skillData.name + "!";
		skillNameText2List[index].text = skillData.name + "!";
		characterList[index].sprite = UIResource.GetCutSceneSprite(cardNo);
		// Switching it off first makes a repeat play restart the content even while it is still
		// shown.
		contentList[index].SetActive(false);
		contentList[index].SetActive(true);
	}
}
