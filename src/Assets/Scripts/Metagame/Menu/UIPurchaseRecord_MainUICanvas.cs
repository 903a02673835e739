/*
 * Purchase history page. Setup builds a list view with no padding or overflow and wraps each IAP
 * purchase history entry from the server connection as row data. It opens the list at the stored
 * scroll position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIPurchaseRecord_MainUICanvas : MainUICanvas
{
	public GameObject listViewObjectPrefab;
	public RectTransform listViewParent_RT;

	ListView<UIPurchaseRecord_ListViewData, UIPurchaseRecord_ListViewObject> listView;

	public override MainUITitleBar.Setting SetupTitleBar ()
	{
		return new MainUITitleBar.Setting ("TITLE_PURCHASE_RECORD");
	}

	public override void Setup ()
	{
		var listViewSetting = new ListViewSetting (listViewObjectPrefab, listViewParent_RT);

		listViewSetting.objectsPadding = 0;
		listViewSetting.SetOverflow (0, 0);
		// Each scroll update saves the new position, which is passed to listView.Setup so that the
		// list reopens where it was left.
		listViewSetting.SetOnPositionUpdate ((np, ap) => {
			storedScrollPosition = np;
		});

		listView = new ListView<UIPurchaseRecord_ListViewData, UIPurchaseRecord_ListViewObject> (listViewParent_RT, listViewSetting);

		var dataList = new List<UIPurchaseRecord_ListViewData> ();

		foreach (var i in ServerConnection.GetInstance ().GetIAPPurchaseHistory ()) {
			dataList.Add (new UIPurchaseRecord_ListViewData (i));
		}

		listView.Setup (dataList.ToArray (), storedScrollPosition);

		base.Setup ();
	}

	public override void OnClickBack ()
	{
		Game.mainUIController.PageShow (MainUIController.MainUIPage.GAME_MENU, true);
	}
}
