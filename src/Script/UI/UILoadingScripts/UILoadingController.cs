/*
 * Runs the loading screen that fetches whatever the next scene needs before switching to it. Start
 * shows the loading and tutorial UI, records the start time and launches a coroutine. The
 * coroutine waits for any fade to end, then reads the SwitchSceneParam from GlobalData into
 * sceneParam, which later steps share. HandleDifferentScreenDownload picks the downloads by target
 * scene. Its finishing paths end in CompletedDLC(true), which starts LoadAyncScene to hold the
 * screen for a minimum time and then hand off to AutoFade.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;
using System;

/// <summary>
/// A failed download goes to PromptDownloadError instead of switching scenes.
/// </summary>
public class UILoadingController : UIController {
	public Camera camera;
	SwitchSceneParam sceneParam;

	public float	defaultMinDelay = 3f;
	public DateTime currentDateTime = DateTime.MinValue;
	
	protected override void Awake()
	{
		base.Awake ();
		currentScene = SceneID.LOADING;
	}
	
	protected override void Start()
	{
		base.Start();
		camera.orthographicSize = BattleFieldCamera.Resize(camera.orthographicSize);
		
		if (uILoading != null) {
			uILoading.GetComponent<Canvas>().worldCamera = mCamera;
			uILoading.transform.SetParent(transform);
			uILoading.transform.localPosition = new Vector3(0, 0, -8);
		}
		uILoading.SetActive(true);
		uILoading.Show();
		
		uIDownloading.setupTutorial();
		
		StartCoroutine(DoItAfterUIShow());
		
		// The coroutine's first step yields, so this time is set before LoadAyncScene measures
		// elapsed time from it.
		currentDateTime = DateTime.Now; 
	}
	
	private IEnumerator DoItAfterUIShow()
	{
		// The fixed-update wait, then the fade loop, keep the parameter read until the screen is
		// visible and the fade has finished.
		yield return new WaitForFixedUpdate();
		while (AutoFade.Fading) yield return 0;
		
		sceneParam = (SwitchSceneParam)(GlobalData.GetInstance().paramToNextScene);
		
		// Without a parameter nothing is downloaded and no scene switch is started.
		if (sceneParam != null) {
			HandleDifferentScreenDownload(sceneParam.nextScene, sceneParam.handleDLC);
		}
	}
	
	public void CompletedDLC(bool success)
	{
		if(success)
		{
			StartCoroutine(LoadAyncScene());	
		}
		//neu fail thi
		else{
			PromptDownloadError();
		}
	}
	
	public void HandleDifferentScreenDownload(string nextScene, bool handleDLC)
	{
		if(nextScene == ScreenId.BATTLE_SCREEN ||
			nextScene == ScreenId.HUNTER ||
		    nextScene == ScreenId.MINI_GAME ||
			nextScene == ScreenId.NEWTUTORIAL
		  )
		{
			StageDataLoader.GetInstance().LoadPrefab(string.Empty, true, delegate() {
				CompletedDLC(true);
            });
		}
		else if( nextScene == ScreenId.MAIN_SCREEN)
		{
			uILoading.Hide();
			// Only DLC entries whose packID is listed in GlobalData are queued.
			List<int> ids = GlobalData.GetInstance().logicDLContentPackIDs; 
			List<DLC.Asset> assets = new List<DLC.Asset>();
			foreach(DlContentSyncData cs in DB.GetInstance().GetAllDLContent())
			{
				if(cs != null && ids.Contains(cs.packID))
				{
					DLC.RawAsset asset = new DLC.RawAsset(cs.file); 
					assets.Add(asset);
				}
			}
			
		    DLC.Controller.AddAsset(assets);
			// The callback ignores the returned asset list and always reports success.
			DLC.Controller.StartDownload((List<DLC.Asset> assets_) => {
					CompletedDLC (true);	
			}, DLC.DownloadType.LONG_DOWNLOAD);
		}
		else if(nextScene == ScreenId.STORY_SCENE)
		{
			string fileName = ((StorySceneParam)sceneParam.paramsToNextScene).scriptName;

			// An empty script name skips the JSON download and goes straight to the scene switch.
			if(fileName != string.Empty) 
			{
				DLC.JsonAsset asset = new DLC.JsonAsset(fileName);
				DLC.Controller.AddAsset(asset);
				DLC.Controller.StartDownload((List<DLC.Asset> assets) => { FinishedDLStory(true); }, 
				                             DLC.DownloadType.LONG_DOWNLOAD);
			}
			else
			{
				CompletedDLC(true);
			}
		}
		else
		{
			CompletedDLC(true);			
		}
	}
	
	private void FinishedDLStory(bool success)
	{
		// Runs after the story JSON is downloaded and reads its preload section to queue more
		// assets.
		string fileName = ((StorySceneParam)sceneParam.paramsToNextScene).scriptName;
		List<string> prefabList = new List<string>();
		
		if(fileName != string.Empty) 
		{
			string rs = DLC.Loader.GetJsonText(fileName);
			Dictionary<string,System.Object> jsonData = (Dictionary<string,System.Object>)Json.Deserialize(rs);
			StoryDialogueDataServerData dialogData = StoryDialogueDataServerData.Parse(jsonData);
			
			for(int j = 0; j < dialogData.preload.characters.Count; j++)
			{
				// Only positive character ids are queued, as hero profile assets.
				if(dialogData.preload.characters[j].characterscontent > 0)
				{
					DLC.HeroAsset heroAsset = new DLC.HeroAsset((int)dialogData.preload.characters[j].characterscontent, UIHeroData.AssetType.PROFILE);
					DLC.Controller.AddAsset(heroAsset);
				}
			}
			
			for(int j = 0; j < dialogData.preload.prefabs.Count; j++)
			{
				// Each non-empty prefab name is both queued for download and kept in prefabList
				// for bundle loading.
				if(dialogData.preload.prefabs[j].prefabscontent != string.Empty)
				{
					prefabList.Add (dialogData.preload.prefabs[j].prefabscontent);
					DLC.AssetBundleAsset prefabAsset = new DLC.AssetBundleAsset(dialogData.preload.prefabs[j].prefabscontent);
					DLC.Controller.AddAsset(prefabAsset);
				}
			}

        }
		// The scene switch waits until the queued downloads finish and the listed bundles are
		// loaded.
		DLC.Controller.StartDownload((List<DLC.Asset> assets) => {
			AssetBundleController.GetInstance().LoadAssetBundle(prefabList,  delegate() {
				CompletedDLC(true);
			});
		}, DLC.DownloadType.LONG_DOWNLOAD);
       
	}
	
	public IEnumerator LoadAyncScene()
	{
		// An empty scene name ends the coroutine without a switch, so the loading UI stays up.
		if(sceneParam.nextScene != string.Empty)
		{
			string nextScene = sceneParam.nextScene;
			bool b = sceneParam.b;
			
			float timeDiff = 0;
			if(UIController.getInstance().uIDownloading.isShowing && 
			   UIController.getInstance().uIDownloading.gameObject.activeSelf)
			{
				// With defaultMinDelay 3 and 1.2 seconds elapsed, timeDiff is 1.8; after 4 seconds
				// it is -1 and the next line clamps it to 0.
				timeDiff = defaultMinDelay - (float)DateTime.Now.Subtract(currentDateTime).TotalSeconds;
			}
			
			yield return new WaitForSeconds( Mathf.Max (0 , timeDiff) );
			

			AutoFade.CompletedLoading(sceneParam.nextScene, 0, 0, new Color(0,0,0), true, sceneParam.paramsToNextScene);
			hideLoading();
			hideDownloading();
		}
	}
}
