/*
 * Runs a story scene. It reads a StorySceneParam from GlobalData, downloads the script JSON and
 * then its assets, builds prefab, background and character-portrait instances, and plays the
 * parsed shows one entry at a time. Playback position is three indices: mCurrentShow picks a show,
 * mCurrentScript an entry within it, and mCurrentSubScript a row within a SCRIPT entry.
 * ProcessDialogue handles each entry, and whatever it starts calls ReportScriptDone when finished,
 * which advances to the next entry or ends the show. Ending fades to black, waits, stops music and
 * calls the reporter given to PlayTheShow, normally PlayNext, which plays the next show or leaves
 * the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using DLC;

public class StoryDialogueHandler : UIController
{
	#region public
	public GameObject dialogueUI;

	[HideInInspector]
	public DialogueUI dialogueUIScript;

	public GameObject allUICanvas;

	[HideInInspector]
	public AnimeUIBase allUICanvasScript;

	public GameObject blackScreenDialogueUI;

	[HideInInspector]
	public BlackScreenDialogue blackScreenDialogueUIScript;

	public GameObject prefabUI; // holder of background etc (i.e. start scene)

	public GameObject BGUI; // background prefabs

	public GameObject skipButton;

	public GameObject blackScreenSkip;

	public AnimationClip blackScreenSkipAnime;

	public GameObject closeButton;

	public UIDialogueHistory historyReview;
	#endregion
	#region private
	/// <summary>
	/// Index of the current entry in the current show's story list; PlayTheShow sets it to -1 so
	/// the first NextDialogue call lands on entry 0.
	/// </summary>
	private int mCurrentScript;

	private int mCurrentShow;

	/// <summary>
	/// Row index within the current SCRIPT entry's content; NextDialogue resets it to -1 so the
	/// first NextRow call yields row 0.
	/// </summary>
	private int mCurrentSubScript;

	/// <summary>
	/// The background GameObject now shown; the same instance is held in both bgList and
	/// prefabList.
	/// </summary>
	private GameObject mCurrentBackground;

	private StoryDialogueDataServerData storyDialogue;
	private List<StoryDialogueDataServerData> storyDialogueList = new List<StoryDialogueDataServerData>();
	/// <summary>
	/// Prefab instances keyed by their preload name, built by SetupData; bgList reuses these same
	/// instances after PlayBG or PlayBGDelay moves them under BGUI.
	/// </summary>
	private Dictionary<string, GameObject> prefabList = new Dictionary<string, GameObject>();
	private Dictionary<string, GameObject> bgList = new Dictionary<string, GameObject>();

	/// <summary>
	/// Portrait objects built by SetupCharacter, keyed by character id; heroProfiles holds the
	/// profile assets that supply dialogue offsets, and an id in characterList may have no
	/// heroProfiles entry.
	/// </summary>
	private Dictionary<int, DialogueProfilePicInfo> characterList = new Dictionary<int, DialogueProfilePicInfo>();
	private Dictionary<int, HeroProfile_TextureRawBundle> heroProfiles = new Dictionary<int, HeroProfile_TextureRawBundle>();
		
    public delegate void ReportScriptDoneDelegate();
    /// <summary>
    /// Callback for the end of the current show, set by PlayTheShow and cleared after EndDialogue
    /// calls it once.
    /// </summary>
    private ReportScriptDoneDelegate reportToHandler;

    public delegate void ReportScriptPlayBGDelegate(string BGname);

	private StorySceneParam param;

	[HideInInspector]
	public bool isFastForward;
	public GameObject fastForwardBtn;
	public GameObject fastForwardStopBtn;

	public Material defaultMaterial;

	private static Dictionary<string, int> dnp = null;
	#endregion
	/// <summary>
	/// Replaces the background, music and wait delays while fast-forward is on.
	/// </summary>
	public float fastForwardDelay = 0.001f;

	public int currentScript
	{
		get{ return mCurrentScript; }
	}

	public int currentShow
	{
		get{ return mCurrentShow; }
	}

	public int totalScript
	{
		get{ return storyDialogueList != null ? storyDialogue.scripts[mCurrentShow].story.Count : 0; }
	}

	public int totalShow
	{
		get{ return storyDialogueList != null ? storyDialogue.scripts.Count : 0; }
	}

	/// <summary>
	/// Toggles fast-forward, so a second call ends it; when turning on, a line that has finished
	/// playing is advanced at once, otherwise the line being shown is interrupted.
	/// </summary>
	public void fastForwardStart()
	{
		if(!isFastForward)
		{
			fastForwardBtn.SetActive(false);
			fastForwardStopBtn.SetActive(true);
			isFastForward = true;
			if(dialogueUIScript.isPlayedLine)
			{
				dialogueUIScript.HandleNext();
			}
			else
			{
				dialogueUIScript.InteruptAndFastForward();
			}
		}
		else
		{
			fastForwardEnd();
			return;
		}
	}

	public void fastForwardEnd()
	{
		fastForwardBtn.SetActive(true);
		fastForwardStopBtn.SetActive(false);
		isFastForward = false;
		// Turning fast-forward off also advances past a line that has already finished playing.
		if(dialogueUIScript.isPlayedLine)
		{
			dialogueUIScript.HandleNext();
		}
	}

	protected override void Start()
	{
		// Only a parameter whose runtime type is exactly StorySceneParam is taken; a subclass
		// fails the GetType comparison.
		if((GlobalData.GetInstance().paramToNextScene != null) && (GlobalData.GetInstance().paramToNextScene.GetType() == typeof(StorySceneParam)))
		{
			param = (StorySceneParam)GlobalData.GetInstance().paramToNextScene;
		}

		// Without a parameter nothing is loaded and the scene stays idle.
		if(param == null)
		{
			return;
		}

		// An empty script name skips the story and goes straight to the next scene.
		if(param.scriptName == string.Empty)
		{
			ReturnScene();
			return;
		}

		// Starts the load chain PreloadScript, DownloadScriptDataSccess, DownloadAssetHandler,
		// which ends in PlayTheShow.
		if(dialogueUIScript != null)
		{
			PreloadScript(param.scriptName);
		}
	}

	private void CompletedLoadAssetHandler()
	{
	}

	protected override void Awake()
	{
		// The camera size is adjusted and currentScene is set before base.Awake runs.
		this.mCamera.orthographicSize = BattleFieldCamera.Resize( this.mCamera.orthographicSize );
		currentScene = SceneID.STORY;
		base.Awake();

		dialogueUIScript = dialogueUI.GetComponent<DialogueUI>();
		// Lets the dialogue UI call back into this handler.
		dialogueUIScript.storyDialogueParent = this;

		blackScreenDialogueUIScript = blackScreenDialogueUI.GetComponent<BlackScreenDialogue>();

		allUICanvasScript = allUICanvas.GetComponent<AnimeUIBase>();
	}
		
	/// <summary>
	/// Completion callback for every entry: NextDialogue advances mCurrentScript and returns true
	/// while the show has another entry, which then starts after the next fixed update; once the
	/// list is exhausted the show ends.
	/// </summary>
	public void ReportScriptDone()
	{
		bool noMoreDialogue = NextDialogue();
		if(noMoreDialogue)
		{
			StartCoroutine(StartNextScriptOnNextUpdate());
		}
		else
		{
			EndOfDialogue();
		}
	}

	public IEnumerator StartNextScriptOnNextUpdate()
	{
		// Deferring means the next entry is processed after the caller of ReportScriptDone has
		// returned, not nested inside it.
		yield return new WaitForFixedUpdate();
		StartNextScript();
	}

	/// <summary>
	/// Without a parameter the fallback target is the main screen.
	/// </summary>
	public void ReturnScene() {
		if(param != null)
		{
			AutoFade.LoadLevelAsync(param.nextScene, 0.0f, 0.0f, new Color(0, 0, 0), true, null, true);
		}
		else
		{
			AutoFade.LoadLevelAsync(ScreenId.MAIN_SCREEN, 0.0f, 0.0f, new Color(0, 0, 0), true, null, true);
		}
	}

	private IEnumerator PlayNextOnNextFrame(int nextId)
	{
		yield return new WaitForFixedUpdate();
		PlayTheShow(nextId, PlayNext);
	}

	/// <summary>
	/// End-of-show reporter. Example: with 3 shows and mCurrentShow 1, 3 &gt; 2 so show 2 plays
	/// next; at mCurrentShow 2, 3 &gt; 3 fails and the scene is left. With autoNextScript false the
	/// scene is left after the first show.
	/// </summary>
	public void PlayNext()
	{
		if(param != null && !param.autoNextScript)
		{
			ReturnScene();
			return;
		}
		if(storyDialogue.scripts.Count > mCurrentShow + 1) // since currentShow start from 0
		{
			StartCoroutine(PlayNextOnNextFrame(mCurrentShow + 1));
		}
		else
		{
			ReturnScene();
		}
	}

	/// <summary>
	/// A missing script or out-of-range show id calls the reporter at once. Otherwise both indices
	/// become -1 so NextDialogue moves to entry 0; a show with no entries starts nothing.
	/// </summary>
	public void PlayTheShow(int showId, ReportScriptDoneDelegate theReporter)
	{
		if(storyDialogue == null){
			theReporter ();
			return;
		}
		if(showId >= storyDialogue.scripts.Count)
		{
			theReporter ();
			return;
		}

		allUICanvasScript.enable = true;

		mCurrentScript = -1;
		mCurrentSubScript = -1;

		mCurrentShow = showId;
		reportToHandler = theReporter;

		bool noMoreDialogue = NextDialogue();

		if(noMoreDialogue)
		{
			// The skip button follows the show's canSkip flag; the show's background is prepared
			// hidden (initShow false) and a SCRIPT entry later activates it.
			skipButton.SetActive(storyDialogue.scripts[mCurrentShow].canSkip);
			PlayBG(storyDialogue.scripts[mCurrentShow].background,false);
			StartNextScript();
		}
	}

	public void PlayBG(String bgName)
	{
		PlayBG (bgName,true);
	}

	/// <summary>
	/// The first request for a name moves the matching prefab instance under BGUI and records it in
	/// bgList; names in neither dictionary are ignored. Switching hides the previous background,
	/// and requesting the current one changes nothing.
	/// </summary>
	public void PlayBG(String bgName,bool initShow)
	{
		if(bgName != string.Empty)
		{
			if(!bgList.ContainsKey(bgName) && prefabList.ContainsKey(bgName)){
				
				GameObject go = prefabList[bgName];
				FixBackgoundBug(go);
				go.transform.SetParent(BGUI.transform);
				go.transform.localPosition = Vector3.zero;
				bgList.Add(bgName, go);
				bgList[bgName].SetActive(initShow);
			}

			if((bgList.ContainsKey(bgName)) && (mCurrentBackground != bgList[bgName]))
			{
				if(mCurrentBackground != null)
				{
					mCurrentBackground.SetActive(false);
				}
				mCurrentBackground = bgList[bgName];
				mCurrentBackground.SetActive(initShow);
			}
		}
	}

	/// <summary>
	/// Handler for BACKGROUND entries: waits the entry's delay, or fastForwardDelay, switches to
	/// the named background shown, then reports the entry done. The name must already be in bgList
	/// or prefabList.
	/// </summary>
	public IEnumerator PlayBGDelay(String bgName,float delay)
	{
		if(isFastForward)
		{
			delay = fastForwardDelay;
		}
		yield return new WaitForSeconds(delay);

		if(bgName != string.Empty)
		{
			if(!bgList.ContainsKey(bgName)){
				GameObject go = prefabList[bgName];
				FixBackgoundBug(go);
				go.transform.SetParent(BGUI.transform);
				go.transform.localPosition = Vector3.zero;
				bgList.Add(bgName, go);
				bgList[bgName].SetActive(true);
			}

			if(mCurrentBackground != bgList[bgName])
			{
				if(mCurrentBackground != null)
				{
					mCurrentBackground.SetActive(false);
				}
				mCurrentBackground = bgList[bgName];
				mCurrentBackground.SetActive(true);
			}
		}
		ReportScriptDone ();
	}


	/// <summary>
	/// Gives every SpriteRenderer whose material name contains "Default", including renderers on
	/// inactive children, the defaultMaterial instead.
	/// </summary>
	void FixBackgoundBug(GameObject go)
	{
		SpriteRenderer[] srenders = go.GetComponentsInChildren<SpriteRenderer>(true);
		foreach (SpriteRenderer renderer in srenders) {
			if (renderer.material != null && renderer.material.name.Contains ("Default")) {
				renderer.material = defaultMaterial;
			}
			
		}

	}

	/// <summary>
	/// Processes the entry at mCurrentScript, which NextDialogue must already have moved into
	/// range.
	/// </summary>
	public void StartNextScript()
	{
		if(storyDialogue.scripts[mCurrentShow].story[mCurrentScript] != null)
		{
			ProcessDialogue(storyDialogue.scripts[mCurrentShow].story[mCurrentScript]);
		}
	}

	public bool NextDialogue() // same as nextScript
	{
		mCurrentSubScript = -1;
		// Example: in a show with 2 entries, mCurrentScript 1 increments to 2 and the call returns
		// false.
		return ++mCurrentScript < storyDialogue.scripts[mCurrentShow].story.Count;
	}

	/// <summary>
	/// Moves to the next row of the current entry; true while a row remains.
	/// </summary>
	public bool NextRow()
	{
		return ++mCurrentSubScript < storyDialogue.scripts[mCurrentShow].story[mCurrentScript].content.Count;
	}

	/// <summary>
	/// Only the first name is played, looping, after the delay.
	/// </summary>
	private void PlayBGM(string BGMname1, string BGMname2, float delay)
	{
		StartCoroutine(PlayBGMDelay(BGMname1, BGMname2, delay));
	}
	private IEnumerator PlayBGMDelay(string BGMname1, string BGMname2, float delay)
	{
		if(isFastForward)
		{
			delay = fastForwardDelay;
		}
		yield return new WaitForSeconds(delay);
		AudioController.PlayBGM(BGMname1, true);
	}

	/// <summary>
	/// Stops all three music channels after the delay.
	/// </summary>
	private void StopBGM(float delay)
	{
		if(isFastForward)
		{
			delay = fastForwardDelay;
		}
		StartCoroutine(StopBGMDelay(delay));
	}
	private IEnumerator StopBGMDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		AudioController.StopBGM();
		AudioController.StopBGM2();
		AudioController.StopBGMEffect();

	}
		
	/// <summary>
	/// Music is handled first for every entry type: a stop wins over play, and a start track is
	/// preferred to a loop track. The entry type, upper-cased and trimmed, then picks the action.
	/// Each recognised type ends with ReportScriptDone, either directly or through a callback or
	/// coroutine; an unrecognised type does nothing more.
	/// </summary>
	private bool ProcessDialogue(StoryServerData data)
	{
		if(data.BGM != null)
		{
			if(data.BGM.isStop)
			{
				StopBGM(data.BGM.delay);
			}
			else if(data.BGM.start != string.Empty)
			{
				if(data.BGM.loop != string.Empty)
					PlayBGM(data.BGM.start,data.BGM.loop, data.BGM.delay);
				else
					PlayBGM(data.BGM.start,data.BGM.start, data.BGM.delay);
			}
			else if(data.BGM.loop != string.Empty)
			{
				PlayBGM(data.BGM.loop, data.BGM.loop, data.BGM.delay);
			}
		}

		switch( data.type.ToUpper().Trim() )
		{
		case "SCRIPT":
			if( mCurrentBackground != null )  // if it is null, then background is intended to remain the same
			{
				mCurrentBackground.SetActive( true );
			}


			// Each SCRIPT pass consumes one row; when none remain the entry is not played and
			// false is returned.
			bool canNext = NextRow();
			if (canNext)
				ProcessScript ( data );
			else
				return false;
			break;
		case "PREFAB":
			// PREFAB, BLACKSCREEN, BACKGROUND and WAIT use only the first content item.
			ProcessPrefab( data.content[0] );
			break;
		// SHOW, HIDE and DIE finish at once and report synchronously.
		case "SHOW":
			ProcessShow( data );
			ReportScriptDone();
			break;
		case "HIDE":
			ProcessHide( data );
			dialogueUIScript.ClearText();
			ReportScriptDone();
			break;
		case "DIE":
			ProcessDie( data );
			dialogueUIScript.ClearText();
			ReportScriptDone();
			break;
			
		case "BLACKSCREEN":
				ProcessBlackScreenScript( data.content[0] );
				break;

		case "BACKGROUND":
			StartCoroutine(PlayBGDelay(data.content[0].script,data.content[0].delay));
			break;

		case "WAIT":
                // Should wait certain time then proceed to next script
                ProcessWait( (int) data.content[0].delay );
			break;
		}

		return true;
	}

	private void ProcessClear()
	{
		dialogueUIScript.ClearText();
		ReportScriptDone();
	}

	/// <summary>
	/// The delay is truncated to whole seconds; while fast-forwarding, (int)0.001f is 0, so the
	/// wait is zero seconds. The next button stays disabled during the wait.
	/// </summary>
	private void ProcessWait (int seconds)
	{
		if(isFastForward)
		{
			seconds = (int)fastForwardDelay;
		}
		dialogueUIScript.nextButtonComponent.interactable = false;
		StartCoroutine( LetsWait(seconds) );
	}

	private IEnumerator LetsWait(int seconds)
	{
		yield return new WaitForSeconds(seconds);
		ReportScriptDone();
	}

	/// <summary>
	/// Ids without a loaded hero profile are ignored; the offset passed to the UI comes from that
	/// profile.
	/// </summary>
	public void ShowCharacter( int characterId )
	{
		if (!heroProfiles.ContainsKey (characterId)) 
		{
			return;
		}

		dialogueUIScript.ShowCharacter( characterId, characterList[characterId], new Vector3(heroProfiles[characterId].dialogueOffsetX, heroProfiles[characterId].dialogueOffsetY, 0.0f) );

	}

	/// <summary>
	/// The id must be in characterList, or the dictionary lookup throws.
	/// </summary>
	public void DieCharacter( int characterId )
	{
		dialogueUIScript.DieCharacter( characterList[characterId] );
	}
	public void DieAll()
	{
		foreach( DialogueProfilePicInfo entry in characterList.Values )
		{
			dialogueUIScript.DieCharacter( entry );
		}
	}

	public void HideCharacter( int characterId )
	{
		dialogueUIScript.HideCharacter( characterList[characterId] );
	}

	public void HideAll()
	{
		foreach( DialogueProfilePicInfo entry in characterList.Values )
		{
			dialogueUIScript.HideCharacter( entry );
		}
	}

	/// <summary>
	/// Goes through ShowCharacter, so characters without a hero profile stay hidden.
	/// </summary>
	private void ShowAll()
	{
		foreach( KeyValuePair<int, DialogueProfilePicInfo> entry in characterList )
		{
			int characterId = entry.Key;
			ShowCharacter( characterId );
		}
	}

	/// <summary>
	/// Hides the normal dialogue and its next button while the black-screen dialogue plays the
	/// text; its completion reports the entry done.
	/// </summary>
	private void ProcessBlackScreenScript( ContentServerData data )
	{
		dialogueUIScript.nextButtonComponent.enabled = false;
		dialogueUIScript.nextButtonComponent.interactable = false;

		dialogueUIScript.enable = false;

		blackScreenDialogueUIScript.enable = true;
		blackScreenDialogueUIScript.Play( ReportScriptDone, data.script );
	}

	/// <summary>
	/// Hands the entry's content to the dialogue UI with ReportScriptDone as callback, adding
	/// portrait and offset when a hero profile exists, then logs the entry in the history view.
	/// </summary>
	private void ProcessScript( StoryServerData data )
	{
		blackScreenDialogueUIScript.enable = false;

		int characterId = (int) data.charID;
		if (heroProfiles.ContainsKey (characterId)) 
		{
			dialogueUIScript.Play (
				ReportScriptDone, 
				characterId, 
				data.charName, 
				data.content, 
				characterList[characterId], 
				new Vector3(heroProfiles[characterId].dialogueOffsetX, heroProfiles[characterId].dialogueOffsetY, 0.0f)
			);
		}
		else 
		{
			dialogueUIScript.Play (ReportScriptDone, characterId, data.charName, data.content);
		}

		dialogueUIScript.enable = true;

		historyReview.AddItem (data);
	}

	/// <summary>
	/// Blocks the next button and starts the named prefab one frame later; only a
	/// DialoguePrefabScript found on it or its children receives ReportScriptDone and the
	/// fast-forward flag.
	/// </summary>
	private void ProcessPrefab( ContentServerData data )
	{
		dialogueUIScript.nextButtonComponent.interactable = false;
		blackScreenDialogueUIScript.enable = false;

		StartCoroutine( ProcessPrefabDelay( data ) );
	}

	private IEnumerator ProcessPrefabDelay( ContentServerData data )
	{
		yield return 0;
		if( prefabList.ContainsKey( data.script ) )
		{
			prefabList[data.script].SetActive( true );

			DialoguePrefabScript prefabScript = prefabList[data.script].GetComponent<DialoguePrefabScript>();
			if(prefabScript == null)
			{
				prefabScript = prefabList[data.script].transform.GetComponentInChildren<DialoguePrefabScript>();
			}
			
			if(prefabScript != null)
			{
				prefabScript.Play( ReportScriptDone, data , isFastForward) ;
			}
		}
	}

	private void ProcessShow(StoryServerData data)
	{
		// charID 0 addresses every character, here and in ProcessDie and ProcessHide.
		if(data.charID == 0)
		{
			ShowAll();
		}
		else
		{
			int id = (int) data.charID;
			ShowCharacter( id );
		}
	}

	private void ProcessDie(StoryServerData data)
	{
		Debug.Log("ProcessDie");
		if(data.charID == 0)
		{
			DieAll();
		}
		else
		{
			int id = (int) data.charID;
			DieCharacter( id );
		}
		// A first content script of "DIALOGUE", in any case, also hides the dialogue box.
		if(data.content[0].script.ToUpper() == "DIALOGUE")
		{
			dialogueUIScript.enable = false;
		}
	}

	private void ProcessHide(StoryServerData data)
	{
		if(data.charID == 0)
		{
			HideAll();
		}
		else
		{
			int id = (int) data.charID;
			HideCharacter( id );
		}
		if(data.content[0].script.ToUpper() == "DIALOGUE")
		{
			dialogueUIScript.enable = false;
		}
	}


	/// <summary>
	/// In world 3 the skip is saved in PlayerPrefs under SkipTutorStory before the show ends.
	/// </summary>
	public void SkipDialogue()
	{
		if(GlobalData.GetInstance().currentWorld == 3)
		{
			PlayerPrefs.SetInt("SkipTutorStory", 1);
			PlayerPrefs.Save();
		}
		EndOfDialogue();
	}

	/// <summary>
	/// Hides all story UI and the background, fades the skip overlay in, and starts EndDialogue,
	/// which reports the show's end after a pause.
	/// </summary>
	public void EndOfDialogue()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button"); 
		blackScreenDialogueUIScript.enable = false;
		dialogueUIScript.enable = false;
		prefabUI.SetActive(false);
		if(mCurrentBackground != null)
		{
			mCurrentBackground.SetActive(false);
		}
		blackScreenSkip.SetActive(true);
		StartCoroutine (BlackScreenFadeInAnime ());
		allUICanvasScript.enable = false;
		skipButton.SetActive(false);
		StartCoroutine (EndDialogue ());
	}

	public IEnumerator BlackScreenFadeInAnime()
	{
		Image anime = blackScreenSkip.GetComponent<Image>();
		float step = 0.1f;
		// Alpha rises by 0.1 per fixed update from 0, about eleven steps; float accumulation can
		// stop just short of 1, so alpha is set to 1 afterwards.
		for(float i=0; i<=1; i+=step)
		{
			anime.color = new Color(anime.color.r,anime.color.g,anime.color.b,i);
			yield return new WaitForFixedUpdate();
		}
		anime.color = new Color(anime.color.r,anime.color.g,anime.color.b,1);
	}

	public IEnumerator EndDialogue()
	{
		// After 2.5 seconds the reporter runs once and is cleared, so a second EndDialogue
		// coroutine finds it null and reports nothing.
		yield return new WaitForSeconds(2.5f);
		if(reportToHandler != null)
		{
			AudioController.StopBGM();
			AudioController.StopBGM2();
			AudioController.StopBGMEffect();
			reportToHandler();
			reportToHandler = null;
		}
	}

	/// <summary>
	/// Shows the loading indicator, queues the JSON asset named by param.scriptName and downloads
	/// it; the completion callback always passes true.
	/// </summary>
	public void PreloadScript(string scriptPrefabName)
	{
		UIController.getInstance().showLoading();

		storyDialogueList.Clear();
		mCurrentScript = 0;
		
		JsonAsset asset = new JsonAsset (param.scriptName);
		DLC.Controller.AddAsset (asset);

		DLC.Controller.StartDownload ((List<Asset> assets) => {
			DownloadScriptDataSccess (true);
		}, DLC.DownloadType.SHORT_DOWNLOAD);
	}

	/// <summary>
	/// Parses the downloaded JSON into storyDialogue, then starts a second download pass whose
	/// completion sets up assets and plays param.scriptId with PlayNext as reporter.
	/// </summary>
	public void DownloadScriptDataSccess(bool success)
	{
		string jsonText = DLC.Loader.GetJsonText (param.scriptName);
		Dictionary<string, object> intermediate = (Dictionary<string, object>) Json.Deserialize(jsonText);
		storyDialogue = StoryDialogueDataServerData.Parse(intermediate);

		UIController.getInstance().hideLoading();
		PreloadCharacter();

		storyDialogueList.Clear();

		DLC.Controller.StartDownload ((List<Asset> assets) => {
			DownloadAssetHandler(true);
		}, DLC.DownloadType.SHORT_DOWNLOAD);
	}

	private void DownloadAssetHandler (bool success) {
		if(success) {
			SetupData ();
			SetupPrefab ();
			SetupCharacter ();

			PlayTheShow (param.scriptId, PlayNext);
		} else {
			UIController.getInstance().PromptDownloadError();
		}
	}

	/// <summary>
	/// prefabUI stays inactive while instances are created. Each instance is wired to PlayBG,
	/// PlaySFX and PlayEffect and left inactive until a PREFAB entry activates it. A repeated
	/// prefab name or character id makes Dictionary.Add throw.
	/// </summary>
	public void SetupData()
	{
		if(storyDialogue == null)
		{
			return;
		}
		prefabUI.SetActive(false);
		for( int i = 0; i < storyDialogue.preload.prefabs.Count; ++i )
		{
			if( storyDialogue.preload.prefabs[i].prefabscontent != null)
			{
                var preloadPrefab = AssetBundleController.GetInstance().GetAsset<GameObject>(storyDialogue.preload.prefabs[i].prefabscontent, storyDialogue.preload.prefabs[i].prefabscontent);
                if (preloadPrefab != null)
                {
                    GameObject go = GameObject.Instantiate(preloadPrefab) as GameObject;

                    FixBackgoundBug(go);
                    go.transform.SetParent(prefabUI.transform);
                    go.transform.localPosition = Vector3.zero;

                    prefabList.Add(storyDialogue.preload.prefabs[i].prefabscontent, go);
                    DialoguePrefabScript prefabScript = go.GetComponent<DialoguePrefabScript>();
                    if (prefabScript == null)
                    {
                        prefabScript = go.transform.GetComponentInChildren<DialoguePrefabScript>();
                    }

                    if (prefabScript != null)
                    {
                        prefabScript.Setup(this.PlayBG, this.PlaySFX, this.PlayEffect);
                    }

                    prefabList[storyDialogue.preload.prefabs[i].prefabscontent].SetActive(false);
                }
            }
		}
		prefabUI.SetActive(true);

		// setup avatar (hero and villain)
		foreach( CharactersServerData entry in storyDialogue.preload.characters )
		{
			// Only positive ids get a hero profile.
			int charID = (int)entry.characterscontent;

			if (charID > 0)
			{
				HeroProfile_TextureRawBundle profile = UIHeroData.GetProfileAsset(charID);
				if (profile != null)
				{
					heroProfiles.Add(charID, profile);
				}
			}
		}
	}

	public void PlayEffect(string effect)
	{
		dialogueUIScript.PlayEffect (effect);
	}

	private void PlaySFX(string SFXname)
	{
		dialogueUIScript.PlaySFX(SFXname);
	}

	public void SetupPrefab()
	{

	}

	/// <summary>
	/// Builds one hidden portrait object per positive character id under the dialogue UI's profile
	/// container.
	/// </summary>
	public void SetupCharacter()
	{
		if(storyDialogue == null)
		{
			return;
		}

		for( int i = 0; i < storyDialogue.preload.characters.Count; ++i )
		{
            // check for player and enemy
            if( storyDialogue.preload.characters[i].characterscontent > 0)
            {
				// Example: dialogueScale 0 leaves additionalScale at 1, so the localScale set
				// after parenting is (1,1,1); with dialogueScale 1.5 it ends at (1.5,1.5,1.5).
				float additionalScale = 1;
                int characterId = (int)storyDialogue.preload.characters[i].characterscontent;
                GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Characters/ProfilePicContainer", typeof(GameObject)));

                go.name = "CharacterProfilePic_" + characterId;

                DialogueProfilePicInfo profilePicInfo = go.AddComponent<DialogueProfilePicInfo>();

                profilePicInfo.id = characterId;

				HeroProfile_TextureRawBundle profile = (new HeroAsset(characterId, UIHeroData.AssetType.PROFILE)).LoadTextureRawBundle<HeroProfile_TextureRawBundle>();

				if (profile != null)
				{
					// The X offset is stored negated on the portrait info.
					profilePicInfo.offsetPosition = new Vector3(-profile.dialogueOffsetX, profile.dialogueOffsetY, 0.0f);

					if (profile.dialogueScale != 0)
					{
						additionalScale = profile.dialogueScale;
					}

					go.transform.localScale = new Vector3(profile.dialogueScale, profile.dialogueScale, profile.dialogueScale);

					profilePicInfo.name = profile.name;
					profilePicInfo.AddProfile (characterId, profile.GetSprite());
					profilePicInfo.SetProfile (characterId);
				}
				else
				{
					profilePicInfo.offsetPosition = Vector3.zero;
					profilePicInfo.name = characterId.ToString();
				}

                if (go != null)
                {
                    characterList.Add(characterId, profilePicInfo);

                    go.SetActive(false);
                    go.transform.SetParent(dialogueUIScript.mProfilePicContainer.transform);
                    go.transform.localScale = new Vector3(additionalScale, additionalScale, additionalScale);
                }
            }
        }
	}

	public void PreloadCharacter()
	{
		if(storyDialogue == null)
		{
			return;
		}
		foreach( CharactersServerData entry in storyDialogue.preload.characters )
		{
			// check for player and enemy
			if( entry.characterscontent > 0)
			{
			}
		}
	}
	
	void OnDestroy()
	{
		ReleaseCache();
	}

	/// <summary>
	/// Releases each preloaded prefab asset by the name SetupData loaded it with; nothing is
	/// released if no script was parsed.
	/// </summary>
	public void ReleaseCache()
	{
		if(storyDialogue == null)
		{
			return;
		}
		for( int i = 0; i < storyDialogue.preload.prefabs.Count; ++i )
		{
			if( storyDialogue.preload.prefabs[i].prefabscontent != null)
			{
				AssetBundleController.GetInstance().ReleaseAsset(storyDialogue.preload.prefabs[i].prefabscontent);
			}
		}
	}
}
