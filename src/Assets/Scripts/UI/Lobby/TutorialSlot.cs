/*
 * Builds one tutorial group box. It sets the group title and fills a pool of title slots in a
 * three-column grid, cloning the first slot when more are needed. It then resizes the background
 * to fit the rows and returns that height.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialSlot : MonoBehaviour
{
	private const float SLOT_X = -195f;

	private const float SLOT_Y = -98.7f;

	private const float SLOT_W = 200f;

	private const float SLOT_H = -50f;

	private const float BG_H = 138.9f;

	public string area;

	public Text title;

	public RectTransform bg;

	public List<TutorialTitleSlot> tutorialTitleSlotList;

	public void onClickButton()
	{
		(UIController.getInstance() as MainUIController).uITutorial.onClickGroupButton(area);
	}

	public float setup(string key, List<TutorialData> tutorialDataList)
	{
		title.text = key;
		int count = tutorialDataList.Count;
		foreach (TutorialTitleSlot tutorialTitleSlot in tutorialTitleSlotList)
		{
			tutorialTitleSlot.gameObject.SetActive(false);
		}
		for (int i = 0; i < count; i++)
		{
			if (i >= tutorialTitleSlotList.Count)
			{
				// Cloning needs at least one slot already in the list.
				TutorialTitleSlot tutorialTitleSlot2 = UnityEngine.Object.Instantiate(tutorialTitleSlotList[0]);
				tutorialTitleSlot2.transform.SetParent(tutorialTitleSlotList[0].transform.parent);
				tutorialTitleSlot2.transform.localScale = new Vector3(1f, 1f, 1f);
				tutorialTitleSlotList.Add(tutorialTitleSlot2);
			}
			tutorialTitleSlotList[i].data = tutorialDataList[i];
			tutorialTitleSlotList[i].title.text = tutorialDataList[i].title;
			// Slot i goes to column i % 3 and row i / 3. For example, i = 4 lands at x = -195 +
			// 200 = 5 and y = -98.7 - 50 = -148.7.
			tutorialTitleSlotList[i].transform.localPosition = new Vector3(-195f + 200f * (float)(i % 3), -98.7f + -50f * (float)(i / 3), 0f);
			tutorialTitleSlotList[i].gameObject.SetActive(true);
		}
		// One row keeps the base height of 138.9 and each extra row adds 50, so count 7 gives
		// 138.9 + 50 * 2 = 238.9. With count 0, (-1) / 3 truncates to 0, so the base height stays.
		float num = 138.9f + 50f * (float)((count - 1) / 3);
		bg.sizeDelta = new Vector2(bg.sizeDelta.x, num);
		return num;
	}
}
