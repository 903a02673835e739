/*
 * Fills the battle menu from the loaded stage data and sizes the menu to fit. SetUp sorts
 * objectives into main and sub, shows one main row and up to two sub rows, and hides empty rows.
 * It then grows the panel rects and pushes lower rows down by how much each label's preferred
 * height changed. UpdateMenu rewrites the wave counter, and OnClickGiveUp passes the give-up
 * request to the battle UI controller.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BattleMenu : MonoBehaviour
{
	public	Text					stageLabel;
	public	Text					islandLabel;
	public	Text					waveLabel;
	public	List<Text>				objectiveLabelList;
	public	List<Transform>			objectiveList;
	public	Button					GiveUpButton;

	public	RectTransform			bgRect;
	public	RectTransform			objectiveRect;
	public	RectTransform			bounsRect;

	public void SetUp()
	{
		List<StageObjectiveServerData> stageObjective				= StageDataLoader.GetInstance().GetGameData().objectives;
		string chapterName											= StageDataLoader.GetInstance().GetGameData().stageInfo.chapterName;
		string stageName											= StageDataLoader.GetInstance().GetGameData().stageInfo.stageName;

		List<StageObjectiveServerData> mainObjectiveList			= new List<StageObjectiveServerData>();
		List<StageObjectiveServerData> subObjectiveList				= new List<StageObjectiveServerData>();
		foreach(StageObjectiveServerData stageObjectiveServerData in stageObjective)
		{
			if(stageObjectiveServerData.isMain)
				mainObjectiveList.Add(stageObjectiveServerData);
			else
				subObjectiveList.Add(stageObjectiveServerData);
		}

		// Row 0 takes the first main objective and rows 1 and 2 take the first two sub objectives;
		// extra objectives are not shown, and a missing one leaves an empty string.
		string objective1, objective2, objective3;
		objective1													= string.Empty;
		objective2													= string.Empty;
		objective3													= string.Empty;

		if(mainObjectiveList!=null && mainObjectiveList.Count>=1)
		{
			objective1												= mainObjectiveList[0].description;
			objectiveList[0].gameObject.SetActive(true);
		}
		else
			objectiveList[0].gameObject.SetActive(false);

		if(subObjectiveList!=null && subObjectiveList.Count>=1)
		{
			objective2												= subObjectiveList[0].description;
			objectiveList[1].gameObject.SetActive(true);
		}
		else
			objectiveList[1].gameObject.SetActive(false);

		if(subObjectiveList!=null && subObjectiveList.Count>=2)
		{
			objective3												= subObjectiveList[1].description;
			objectiveList[2].gameObject.SetActive(true);
		}
		else
			objectiveList[2].gameObject.SetActive(false);

		// Each label's preferredHeight is read before and after its text is set, so the difference
		// is how much that row grew or shrank; for example, 20 before and 44 after gives 24.
		float yAdjust1												= objectiveLabelList[0].preferredHeight;

		objectiveLabelList[0].text									= objective1;
		yAdjust1													= objectiveLabelList[0].preferredHeight - yAdjust1;

		float yAdjust2												= objectiveLabelList[1].preferredHeight;
		objectiveLabelList[1].text									= objective2;
		yAdjust2													= objectiveLabelList[1].preferredHeight - yAdjust2;
	
		float yAdjust3												= objectiveLabelList[2].preferredHeight;
		objectiveLabelList[2].text									= objective3;
		yAdjust3													= objectiveLabelList[2].preferredHeight - yAdjust3;

		// Both rects grow by the total change of all three rows, while bounsRect only counts the
		// two sub rows.
		objectiveRect.sizeDelta										= new Vector2(objectiveRect.sizeDelta.x, objectiveRect.sizeDelta.y + yAdjust1 + yAdjust2 + yAdjust3);
		bgRect.sizeDelta											= new Vector2(bgRect.sizeDelta.x, bgRect.sizeDelta.y + yAdjust1 + yAdjust2 + yAdjust3);
		bounsRect.sizeDelta											= new Vector2(bounsRect.sizeDelta.x, bounsRect.sizeDelta.y + yAdjust2 + yAdjust3);
		// Each row moves down by the growth of the rows above it, so row 2 shifts by yAdjust1 plus
		// yAdjust2.
		objectiveList[1].transform.localPosition					= new Vector3(objectiveList[1].transform.localPosition.x, objectiveList[1].transform.localPosition.y - yAdjust1, objectiveList[1].transform.localPosition.z);
		objectiveList[2].transform.localPosition					= new Vector3(objectiveList[2].transform.localPosition.x, objectiveList[2].transform.localPosition.y - yAdjust1 - yAdjust2, objectiveList[2].transform.localPosition.z);

		islandLabel.text											= chapterName;
		stageLabel.text												= (string)GlobalData.GetInstance().stageTitle + " " + stageName;

		// add tut
		if((int)GlobalData.GetInstance().playerProfile.passTutorial==0)
		{
			// Until the tutorial is passed, the give-up button is greyed and its Button component
			// is disabled, so it ignores clicks.
			GiveUpButton.image.color								= new Color(0.5f, 0.5f, 0.5f);
			GiveUpButton.enabled									= false;
		}
	}

	public void OnClickGiveUp()
	{
		// The button is disabled before giveUp so that a second click cannot send the request
		// again.
		BattleFieldCamera.getInstance().disableOnce					= true;
		GiveUpButton.enabled										= false;
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_back_button");
		BattleUIController.getInstance().giveUp();
	}

	public void UpdateMenu(int wave, int totalWave)
	{
		// For example, wave 2 of 5 shows "WAVE 2/5".
		waveLabel.text												= "WAVE " + wave + "/" + totalWave;
	}
}
