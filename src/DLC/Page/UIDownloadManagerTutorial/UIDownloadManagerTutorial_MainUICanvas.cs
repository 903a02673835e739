/*
 * Takes the DLC pack IDs queued in GlobalData during Setup. Once the page is shown, it turns their
 * table rows into assets and starts a long download. When the download finishes, or at once when
 * nothing is queued, it hides the downloading indicator and opens the page passed as parameter.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDownloadManagerTutorial_MainUICanvas : MainUICanvas 
{
	private List<int> dlcPackIDs;
	
	public override void Setup()
	{
		dlcPackIDs = GlobalData.GetInstance ().logicDLContentPackIDs;
		// Replacing the shared list empties the queue, while this page keeps its own reference to
		// the old one.
		GlobalData.GetInstance ().logicDLContentPackIDs = new List<int> ();
		base.Setup ();		
	}

	public override void OnAfterShow()
	{
		if( dlcPackIDs != null && dlcPackIDs.Count > 0 )
		{
			List<DLC.Asset> assetDatas = new List<DLC.Asset> ();
			List<DLC.Data> dlcDataList = Game.runtimeData.db.dlcTable.GetByPackIDs( dlcPackIDs ); // 获取缺少的DLC
			
			for( int i=0; i<dlcDataList.Count; i++ )
			{
				assetDatas.Add ( dlcDataList[i].ToAsset());
			}
			
			DLC.Controller.AddAsset( assetDatas );
			DLC.Controller.StartDownload(( List<DLC.Asset> assets) => {CompletedDLC();}, DLC.DownloadType.LONG_DOWNLOAD );
		}
		else
		{
			CompletedDLC();
		}
		
		base.OnAfterShow ();
	}
	
	public void CompletedDLC()
	{
		MainUIController.MainUIPage pageType = GetParameter<MainUIController.MainUIPage> ();
		
		if( pageType == MainUIController.MainUIPage.DEFAULT )
		{
			pageType = MainUIController.MainUIPage.MAIN;
		}
		
		Game.mainUIController.hideDownloading ();
		Game.mainUIController.PageShow( pageType );
	}
}
