using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// The popup that lists the player's titles (a NickNameSlot row with a button each); a click hands the title on
/// </summary>
public class MainUIChangeTitlePopup : MainUIPopUp
{
	public RectTransform titleContainer_RT;
	public GameObject titleRow_Prefab;

	public void SetupAndShow (List<TitleData> titleDataList, Action<int> onSelected)
	{
		foreach (var titleData in titleDataList) {
			int titleID = titleData.titleID;

			var row = titleRow_Prefab.InstantiateAt<NickNameSlot> (titleContainer_RT);
			row.setup (titleData);
			row.GetComponent<Button> ().onClick.AddListener (() => {
				Unregister ();
				onSelected (titleID);
			});
		}

		SetupButton (new MainUIGeneralPopup_ButtonData (StringDefine.BACK, null, true)
			.SetBackAction (true).SetButtonStyle (MainUIGeneralPopup_ButtonData.Style.DARK), null);

		Register ();
	}
}
