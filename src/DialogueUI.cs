/*
 * Runs a story dialogue box. Play loads a speaker's lines, and PlayLine starts PlayLineDelay. That
 * coroutine decodes the line, appends it to strDialogueText, waits the line's delay unless
 * fast-forward is on, fires its effects and sound, and parses rich-text tags into a tree.
 * PlayCharacter then reveals that text one visible character every 0.02 s, and FixedUpdate copies
 * the shown text and the name into the Text components. ReadyForNext chains finished lines into
 * the next one; after the last line, the next sign appears and the following advance invokes the
 * handler's done callback. Speaker portraits are tracked in parallel id lists and placed on anchor
 * layouts read in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class DialogueUI : UIObjectWithText {

	//Public Variables
	public int maxCharacter = 2;
	public GameObject dialoguePanel;
	public GameObject nextButton;
	public GameObject nextSign;
	public GameObject characterName;
	public GameObject anchorPoints;
	public GameObject dialogueText;
	public GameObject historyButton;
	public GameObject fastForwardButton;
	public GameObject dieEffect_1;
	public GameObject dieEffect_2;

	//Private Variables
	private AnimeUIBase nextSignScript;

	//Dialogue
	[HideInInspector]
	public StoryDialogueHandler storyDialogueParent;
	/// <summary>
	/// Lines of the current Play call; mCurrentLine indexes it and reaches Count once the last line
	/// is done.
	/// </summary>
	List<ContentServerData> contents;
	int mCurrentLine = 0;
	[HideInInspector]
	public Text nameTextObject;
	[HideInInspector]
	public Text dialogueTextObject;
	[HideInInspector]
	public Button nextButtonComponent;
	[HideInInspector]
	public Button historyButtonComponent;
	[HideInInspector]
	public Button fastForwardButtonComponent;
	public GameObject mProfilePicContainer;

	//Script Variables
	int mCurrentScript = 0;
	/// <summary>
	/// Callback from the handler; DialogueDisappeared invokes it once and then clears it.
	/// </summary>
	StoryDialogueHandler.ReportScriptDoneDelegate reportToHandler;
	/// <summary>
	/// True after ShowText; Play only starts the first line itself when the box is already shown.
	/// </summary>
	bool isShown = false;
	/// <summary>
	/// Id of the current speaker, used by FACE: effects to pick whose portrait changes.
	/// </summary>
	int currentCharacterId = 0;

	//Camera
	public Camera dialogueCamera;

	//other
	[HideInInspector]
	public bool isPlayedLine = false;
	public bool canNext;


	/// <summary>
	/// Portraits on screen in the order they were added; the next two lists hold ids of the same
	/// characters.
	/// </summary>
	List<DialogueProfilePicInfo> mDisplayingCharacterList = new List<DialogueProfilePicInfo>();
	/// <summary>
	/// Ids ordered by how recently each spoke: RearrangeCharacterDisplay moves the speaker to the
	/// end, so index 0 is the first to be evicted.
	/// </summary>
	List<int> mSortingCharacterList = new List<int>();
	/// <summary>
	/// Ids ordered by slot; an id's index here picks its anchor within the layout for the current
	/// portrait count.
	/// </summary>
	List<int> mPositionCharacterList = new List<int>();
	/// <summary>
	/// One list of anchor positions per layout; entry k is used when k+1 portraits are shown.
	/// </summary>
	List<List<Vector3>> mAnchorPointList = new List<List<Vector3>>();

	/// <summary>
	/// Portraits pushed off by TempHideCharacter, keyed by id, so later hide or die calls can still
	/// reach them.
	/// </summary>
	Dictionary<int, DialogueProfilePicInfo> mRemovedCharacterList = new Dictionary<int, DialogueProfilePicInfo>();

	/// <summary>
	/// Tag tree of the current text that PlayCharacter renders from.
	/// </summary>
	DialogueTagAndContent mContentWithTag = new DialogueTagAndContent(string.Empty);

	public GameObject anchorPointObject;

	/// <summary>
	/// Set whenever the portrait lists change; FixedUpdate then reruns the layout once, so several
	/// changes in one step cost one rearrangement.
	/// </summary>
	bool isProfileChanged = false;

	/// <summary>
	/// Camera position saved at Start and restored after a screen shake.
	/// </summary>
	Vector3 dialogueCameraPos;

	public override void Awake() {
		base.Awake();
		nameTextObject = characterName.GetComponent<Text>();
		dialogueTextObject = dialogueText.GetComponent<Text>();
		nextSignScript = nextSign.GetComponent<AnimeUIBase>();
		nextButtonComponent = nextButton.GetComponent<Button>();
		historyButtonComponent = historyButton.GetComponent<Button>();
		fastForwardButtonComponent = fastForwardButton.GetComponent<Button>();

		// Child k of anchorPoints holds the anchors for a layout of k+1 portraits; their local
		// positions are copied as Vector3 values.
		for (int i = 0; i < anchorPoints.transform.childCount; ++i ) {

			Transform childComponent = anchorPoints.transform.GetChild(i);
			List<Vector3> newChildvectorList = new List<Vector3>();

			for (int j = 0; j < childComponent.childCount; ++j ) {
				Transform childOfChild = childComponent.GetChild(j);
				RectTransform rectTransform = childOfChild.GetComponent<RectTransform>();
				Vector3 newVector = new Vector3(rectTransform.localPosition.x, rectTransform.localPosition.y, rectTransform.localPosition.z);
				newChildvectorList.Add(newVector);
			}

			mAnchorPointList.Add(newChildvectorList);
		}

	}

	// Use this for initialization
	void Start () {

		isShown = false;
		dialogueCameraPos = dialogueCamera.transform.position;
	}

	void FixedUpdate() {
		// The name may hold a <player> marker, replaced with the logged-in username on every step.
		nameTextObject.text = strCharacterNameText.Replace("<player>", ServerConnection.GetInstance().username);
		dialogueTextObject.text = showingDialogueStr;

		if(isProfileChanged)
		{
			RearrangeCharacterPosition();
			isProfileChanged = false;
		}

	}

	IEnumerator PlayCharacter()
	{
		// Starts from what is already shown, since lines of one Play accumulate in
		// strDialogueText; each pass asks for one more visible character. Both lengths compared
		// below include markup, so the loop ends once the full tagged text is produced.
		int displayLen = showingDialogueStr.Length;
		string oStr = string.Empty;
		while (showingDialogueStr.Length < strDialogueText.Length)
		{
			showingDialogueStr = GetDialogueFromList(mContentWithTag, string.Empty, displayLen++, out oStr);

			yield return new WaitForSeconds(0.02f);
		}
		ReadyForNext();
	}

	/// <summary>
	/// Renders the tag tree cut to theWordCount visible characters, carrying the visible text
	/// emitted so far through theDialogueString and oDialogueString. A node with no children yields
	/// its own text up to the remaining budget; other nodes wrap each child's output in that
	/// child's tags, so partial text keeps matching tags. Example: for "Hi
	/// &lt;b&gt;there&lt;/b&gt;" and a count of 5, "Hi " uses 3, the bold leaf gets 5-3=2, giving
	/// "Hi &lt;b&gt;th&lt;/b&gt;".
	/// </summary>
	string GetDialogueFromList(DialogueTagAndContent theContent, string theDialogueString, int theWordCount, out string oDialogueString)
	{
		string result = string.Empty;
		if(theContent.content.Count == 0)
		{
			string str = theContent.str.Substring(0,Mathf.Min(theContent.str.Length, theWordCount - theDialogueString.Length));
			result += str;
			oDialogueString = theDialogueString + str;
		}
		else
		{
			oDialogueString = theDialogueString;

			foreach(DialogueTagAndContent child in theContent.content)
			{
				string returnDialogueString = string.Empty;
				result += child.openTag;
				result += GetDialogueFromList(child, oDialogueString, theWordCount, out returnDialogueString);
				result += child.closeTag;

				oDialogueString = returnDialogueString;

				// Stop once the budget is spent so later children emit nothing.
				if(oDialogueString.Length >= theWordCount)
					break;
			}
		}
		
		return result;
	}

	/// <summary>
	/// Besides disabling the buttons, clearing enable makes HandleNext ignore clicks.
	/// </summary>
	void Hide() {
		nextButtonComponent.enabled = false;
		nextButtonComponent.interactable = false;

		fastForwardButtonComponent.enabled = false;
		fastForwardButtonComponent.interactable = false;

		historyButtonComponent.enabled = false;
		historyButtonComponent.interactable = false;

		enable = false;
	}
	
	/// <summary>
	/// Plays the line's effect and sound only if PlayLineDelay has not already, as when a click
	/// stops the delay early. Before the last line it starts the next one at once; at the end, the
	/// first call shows the next sign and the call after that reports completion.
	/// </summary>
	void ReadyForNext() {
		if(!isPlayedLine)
		{
			PlayEffect(contents[mCurrentLine].effect);
			PlaySFX(contents[mCurrentLine].SFX);
		}
		if(++mCurrentLine >= contents.Count) {
			if(nextSignScript.enable)
			{
				DialogueDisappeared();
			}
			else
			{
				nextSignScript.enable = true;
			}
		}
		else {
			PlayLine ();
		}
	}

	//Play with special character
	public void Play(StoryDialogueHandler.ReportScriptDoneDelegate _report, 
	                 int _charId, 
	                 string _charName, 
	                 List<ContentServerData> _content, 
	                 DialogueProfilePicInfo theCharacter,
	                 Vector3 theOffset)
	{
		// Only ids not already tracked get a portrait; a known speaker just takes the turn.
		if(!mSortingCharacterList.Contains(_charId))
		{
			ShowCharacter(_charId, theCharacter, theOffset);
		}
		Play(_report, _charId, _charName, _content);
	}
	
	public void Play(StoryDialogueHandler.ReportScriptDoneDelegate _report, 
	                 int _charId, 
	                 string _charName, 
	                 List<ContentServerData> _content) {
		// Resets the line counter and both text buffers, then marks the speaker; if the box is
		// hidden, ShowText starts the first line later.
		mCurrentLine = 0;
		strCharacterNameText = _charName;
		reportToHandler = _report;
		contents = _content;
		showingDialogueStr = string.Empty;
		strDialogueText = string.Empty;

		RearrangeCharacterDisplay(_charId);

		if(isShown)
		{
			ShowText();
		}

	}

	public void PlaySFX(string SFXname) {
		// Lines with no sound name play nothing.
		if(SFXname != null && SFXname != string.Empty)
		{
			AudioController.Play(SFXname, 0.0f, false);
		}
	}

	private void PlayBGM(string BGMname1, string BGMname2, float delay) {
		AudioController.PlayBGM(BGMname1, true);
	}

	public void ClearText() {
		showingDialogueStr = string.Empty;
		strCharacterNameText = string.Empty;
		nameTextObject.text = string.Empty;
		dialogueTextObject.text = string.Empty;
	}

	public void InteruptAndFastForward() {
		// The string forms of StopCoroutine match the string-started coroutines in PlayLine and
		// PlayLineDelay. The whole text is then shown and the box advances by itself after the
		// handler's fastForwardDelay.
		StopCoroutine("PlayLineDelay");
		StopCoroutine("PlayCharacter");
		
		showingDialogueStr = strDialogueText;

		nextSignScript.enable = true;
		StartCoroutine(AutoNextStep());
	}
	
	public IEnumerator PlayLineDelay() {
		isPlayedLine = false;
		nextSignScript.enable = false;

		// Decodes the stored script: URL escapes as UTF-8, literal backslash-n into newlines, then
		// HTML entities with &amp; last, so "&amp;lt;" ends as "&lt;" rather than "<".
		string theStr = contents[mCurrentLine].script;
		theStr = WWW.UnEscapeURL(theStr, Encoding.UTF8);
		theStr = theStr.Replace("\\n", "\n");
		theStr = theStr.Replace("&lt;", "<");
		theStr = theStr.Replace("&gt;", ">");
		theStr = theStr.Replace("&quot;", "\"");
		theStr = theStr.Replace("&amp;", "&");
		theStr = theStr.Replace("<player>", ServerConnection.GetInstance().username);
		// Appended, not replaced: every line of one Play stays on screen until the next Play
		// resets the buffer.
		strDialogueText += theStr;

		nextButtonComponent.enabled = false;
		nextButtonComponent.interactable = false;
		
		// In fast-forward the delay is skipped, the text appears whole, and AutoNextStep advances
		// after the handler's delay.
		if(storyDialogueParent.isFastForward)
		{
			isPlayedLine = true;
			PlayEffect(contents[mCurrentLine].effect);
			PlaySFX(contents[mCurrentLine].SFX);
			
			SetupTagAndContent(strDialogueText);
			showingDialogueStr = strDialogueText;


			StopCoroutine("PlayCharacter");

			nextSignScript.enable = true;
			StartCoroutine(AutoNextStep());
		}
		else
		{
			// The next button stays off during the wait; effects then fire as the reveal starts.
			yield return new WaitForSeconds(contents[mCurrentLine].delay);

			nextButtonComponent.enabled = true;
			nextButtonComponent.interactable = true;
			
			isPlayedLine = true;
			PlayEffect(contents[mCurrentLine].effect);
			PlaySFX(contents[mCurrentLine].SFX);

			SetupTagAndContent(strDialogueText);
			StartCoroutine("PlayCharacter");
		}
	}
	
	public IEnumerator AutoNextStep() {
		yield return new WaitForSeconds(storyDialogueParent.fastForwardDelay);
		HandleNext();
	}
	
	public void PlayLine() {
		StartCoroutine("PlayLineDelay");

	}

	public void SetupTagAndContent(string theStr)
	{
		// Rebuilds the tree under a fresh empty root each line, since strDialogueText keeps
		// growing.
		mContentWithTag = new DialogueTagAndContent(string.Empty);
		mContentWithTag = SetupTagAndContentRecursion(theStr, mContentWithTag);
	}

	/// <summary>
	/// Splits text into the part before the first '&lt;', a tagged middle, and the part after the
	/// last '&gt;'. The first and last tag matches become a child's open and close tags, and the
	/// text between them is parsed again. Example: "A&lt;color=red&gt;B&lt;/color&gt;C" gives leaf
	/// "A", a child with "&lt;color=red&gt;" and "&lt;/color&gt;" holding "B", and leaf "C". Text
	/// with no size, color, bold or italic tag becomes a single leaf.
	/// </summary>
	DialogueTagAndContent SetupTagAndContentRecursion(string theStr, DialogueTagAndContent theDialogue)
	{
		if(theStr.Length == 0)
		{
			return theDialogue;
		}

		if(theStr.IndexOf("<size")<0 &&
		   theStr.IndexOf("<color")<0 &&
		   theStr.IndexOf("<b>")<0 &&
		   theStr.IndexOf("<i>")<0)
		{
			DialogueTagAndContent child = new DialogueTagAndContent(theStr);

			theDialogue.content.Add(child);

			return theDialogue;
		}

		string frontStr = theStr.Substring(0, theStr.IndexOf("<"));
		string lastStr = string.Empty;
		if(theStr.LastIndexOf(">") + 1 < theStr.Length)
		{
			lastStr = theStr.Substring(theStr.LastIndexOf(">") + 1, theStr.Length - (theStr.LastIndexOf(">") + 1));
		}

		string str = theStr.Substring(frontStr.Length, theStr.Length - lastStr.Length - frontStr.Length);
		theDialogue.content.Add(new DialogueTagAndContent(frontStr));

		Regex r = new Regex(@"<(/*)(\w*)\b[^>]*>", RegexOptions.IgnoreCase);
		MatchCollection matches = r.Matches(theStr);
		Match firstMatch = matches[0];
		Match lastMatch = matches[matches.Count-1];

		if(matches.Count > 1)
		{
			str = theStr.Substring(firstMatch.Index + firstMatch.Value.Length, lastMatch.Index - (firstMatch.Index + firstMatch.Value.Length));
			DialogueTagAndContent child = new DialogueTagAndContent(string.Empty);
			
			child = SetupTagAndContentRecursion(str, child);
			child.openTag = matches[0].Value;
			child.closeTag = matches[matches.Count-1].Value;
			
			theDialogue.content.Add(child);
		}

		theDialogue.content.Add(new DialogueTagAndContent(lastStr));

		return theDialogue;
	}

	/// <summary>
	/// Several effects can share one field, separated by '|', and each is handled in turn.
	/// </summary>
	public void PlayEffect(string effect)
	{
		string upper = effect.Trim().ToUpper();
		if(upper.IndexOf("|")>=0)
		{
			string[] splitStr = effect.Split('|');
			
			foreach( string spStr in splitStr )
			{
				PlayEffectRecursion(spStr);
			}
		}
		else
		{
			PlayEffectRecursion(effect);
		}
	}
	
	/// <summary>
	/// Effect names are matched case-insensitively, but arguments are cut from the original string
	/// by prefix length.
	/// </summary>
	public void PlayEffectRecursion(string effect)
	{
		//Screen Shake
		string upper = effect.Trim().ToUpper();
		switch(upper)
		{
		case "SCREENSHAKE":
			StartCoroutine(PlayScreenShakePerFrame());
			break;
		}

		if( upper.IndexOf("FACE:") > -1)
		{
			string newFace = effect.Substring(5);

			if(mSortingCharacterList.Count>0)
			{
				// FACE: changes only the current speaker's portrait, and only while that speaker
				// is displayed.
				int theCharacterIndex = GetCharacterInList(currentCharacterId);
				if(theCharacterIndex != -1)
				{
					mDisplayingCharacterList[theCharacterIndex].SetFace(newFace);
				}
			}
		}
		else if( upper.IndexOf("BACKGROUND:") > -1)
		{
			string newBackground = effect.Substring(11).Trim();
			if(storyDialogueParent != null)
			{
				storyDialogueParent.PlayBG(newBackground);
			}
		}
		else if(upper.IndexOf("HIDE:")>-1)
		{
			string str = effect.Substring(5).Trim();

			// Only an uppercase ALL hides everyone; otherwise the text is a comma list of ids, and
			// entries that fail to parse or are zero are skipped.
			if(str == "ALL")
			{
				storyDialogueParent.HideAll();
			}
			else
			{
				string[] strArr = str.Split(',');

				foreach(string splitStr in strArr)
				{
					int charId = 0;
					int.TryParse(splitStr, out charId);

					if(charId != 0)
					{
						storyDialogueParent.HideCharacter(charId);	
					}
				}
			}
			
		}
		else if(upper.IndexOf("SHOW:")>-1)
		{
			string str = effect.Substring(5).Trim();
			
			string[] strArr = str.Split(',');
			
			foreach(string splitStr in strArr)
			{
				int charId = 0;
				int.TryParse(splitStr, out charId);
				
				if(charId != 0)
				{
					storyDialogueParent.ShowCharacter(charId);	
				}
			}
			
		}


	}

	/// <summary>
	/// Jitters the camera within a 0.5-unit sphere at z -1 after each fixed step until the 0.5
	/// budget, reduced by deltaTime each pass, runs out. It then restores the position saved in
	/// Start.
	/// </summary>
	public IEnumerator PlayScreenShakePerFrame() {
		float shake = 0.5f;
		float shakeAmount = 0.5f;
		float decreaseFactor = 1.0f;
	 
		Camera myCam = dialogueCamera;
	 
		while (shake >= 0)
		{
			Vector3 newPos = UnityEngine.Random.insideUnitSphere * shakeAmount;
			newPos.z = -1.0f;
			myCam.transform.localPosition = newPos;
	 
			shake -= Time.deltaTime * decreaseFactor;
			yield return new WaitForFixedUpdate();
		}
	 
		myCam.transform.position = dialogueCameraPos;

	}

	/// <summary>
	/// Same shake applied to one object, restoring the world position captured at the start.
	/// </summary>
	public IEnumerator PlayCharacterShakePerFrame(GameObject go) {
		float shake = 0.5f;
		float shakeAmount = 0.5f;
		float decreaseFactor = 1.0f;
		
		Vector3 pos =  go.transform.position;

		while (shake >= 0)
		{
			Vector3 newPos = UnityEngine.Random.insideUnitSphere * shakeAmount;
			newPos.z = -1.0f;
			go.transform.localPosition = newPos;

			shake -= Time.deltaTime * decreaseFactor;
			yield return new WaitForFixedUpdate();
		}
		
		go.transform.position = pos;
	}

	public override void SetActive ()
	{
		base.SetActive ();

		// Plays the pop-up sound only when the base call leaves the object active.
		if(base.gameObject.activeSelf == true)
		{
			 AudioController.Play("Sounds/SFX Master/ogg/Dialogue/dialogue_box_pop_up", 0.0f, false);
		}
	}

	/// <summary>
	/// Shows text, buttons and portraits and starts the current line. The next button is enabled at
	/// once only when the line has no delay or fast-forward is on; otherwise PlayLineDelay enables
	/// it after the wait.
	/// </summary>
	public void ShowText()
	{
		characterName.SetActive(true);
		dialogueText.SetActive(true);

		historyButtonComponent.enabled = true;
		historyButtonComponent.interactable = true;
		fastForwardButtonComponent.enabled = true;
		fastForwardButtonComponent.interactable = true;
		fastForwardButton.SetActive(true);

		for( int i = 0; i < mDisplayingCharacterList.Count; ++i )
		{
			mDisplayingCharacterList[i].gameObject.SetActive(true);
		}

		PlayLine();
		isShown = true;

		if(contents[mCurrentLine].delay <= 0 || storyDialogueParent.isFastForward)
		{
			nextButtonComponent.enabled = true;
			nextButtonComponent.interactable = true;
		}
	}

	public void HideText()
	{

		characterName.SetActive(false);
		dialogueText.SetActive(false);

		for( int i = 0; i < mDisplayingCharacterList.Count; ++i )
		{
			mDisplayingCharacterList[i].gameObject.SetActive(false);
		}
		isShown = false;

		// Also disables the next button so no advance happens while hidden.
		nextButtonComponent.enabled = false;
		nextButtonComponent.interactable = false;
	}

	public void OnClickHandleNext()
	{
		// During fast-forward clicks are ignored, because AutoNextStep drives advancing.
		if(!storyDialogueParent.isFastForward)
		{
			HandleNext();
		}
	}

	/// <summary>
	/// Time of the last accepted click; HandleNext drops clicks within 0.3 s of it.
	/// </summary>
	DateTime clickDelay = DateTime.Now;
	
	/// <summary>
	/// Fast-forward skips the checks and advances at once. Otherwise a click while text is still
	/// revealing completes it and shows the next sign; a click after that stops both coroutines and
	/// moves on.
	/// </summary>
	public void HandleNext(){
		if(storyDialogueParent.isFastForward) {
			StopCoroutine("PlayCharacter");
			StopCoroutine("PlayLineDelay");
			ReadyForNext();
			return;
		}

		if(!enable)
			return;

		if(DateTime.Now.Subtract(clickDelay).TotalSeconds <= 0.3f)
		{
			return;
		}

		clickDelay = DateTime.Now;


		AudioController.Play("Sounds/SFX Master/ogg/Dialogue/dialogue_skip", 0.0f, false);

		if(showingDialogueStr.Length < strDialogueText.Length) {
			showingDialogueStr = strDialogueText;
			StopCoroutine("PlayCharacter");


			nextSignScript.enable = true;

		}
		else {
			StopCoroutine("PlayCharacter");
			StopCoroutine("PlayLineDelay");
			ReadyForNext();
		}
		
	}

	public void DialogueDisappeared() {
		
		nextSignScript.enable = false;	
		// Clearing the delegate after calling it makes the report fire once per Play.
		if(reportToHandler != null) {
			reportToHandler();
			reportToHandler = null;
		}
	}

	/// <summary>
	/// Index in mDisplayingCharacterList for an id, or -1.
	/// </summary>
	public int GetCharacterInList(int charId)
	{
		for( int i = 0; i < mDisplayingCharacterList.Count; ++i)
		{
			if(mDisplayingCharacterList[i].id == charId)
			{
				return i;
			}
		}

		return -1;
	}

	static Dictionary<string, int> dno;

	/// <summary>
	/// Adds a portrait unless it is already shown. While the screen is full, it evicts the occupant
	/// of the newcomer's preferred slot if that occupant is not the main speaker, else the least
	/// recent speaker; the newcomer takes the freed slot. Example: maxCharacter 2, slots [5,7],
	/// newcomer prefers slot 1, 7 not main: 7 is stashed and the slots become [5,new].
	/// </summary>
	public void ShowCharacter(int id, DialogueProfilePicInfo theCharacter, Vector3 theOffset)
	{
		int removedIndex = -1;

		if(!mDisplayingCharacterList.Contains(theCharacter))
		{
			while(mDisplayingCharacterList.Count >= maxCharacter)
			{
				if(theCharacter.mOnScenePosition != -1 && !mDisplayingCharacterList[GetCharacterInList(mPositionCharacterList[theCharacter.mOnScenePosition])].isMain)
				{
					removedIndex = TempHideCharacter(mPositionCharacterList[theCharacter.mOnScenePosition]);
				}
				else
				{
					removedIndex = TempHideCharacter(mSortingCharacterList[0]);
				}
			}
			
			int index = mDisplayingCharacterList.Count;
			
			int displayingIndex = index;
			if(removedIndex != -1)
			{
				displayingIndex	= removedIndex;
			}
			
			// A returning character leaves the stash of pushed-off portraits.
			mRemovedCharacterList.Remove(id);
			mDisplayingCharacterList.Add(theCharacter);
			mSortingCharacterList.Add(id);
			mPositionCharacterList.Insert(displayingIndex, id);
			isProfileChanged = true;
			theCharacter.gameObject.SetActive(true);
			theCharacter.OnScene();
			ResetPosition();
		}
	}

	/// <summary>
	/// Tells each portrait its slot index from mPositionCharacterList.
	/// </summary>
	public void ResetPosition()
	{
			for(int i=0;i<mDisplayingCharacterList.Count;++i)
			{
				mDisplayingCharacterList[i].SetCharacterPosId(mPositionCharacterList.IndexOf(mDisplayingCharacterList[i].id), false);
			}
	}

	/// <summary>
	/// Start x mirrored by the target's side: offset 100 gives -700 for a target left of 0 and 700
	/// otherwise.
	/// </summary>
	public float GetCharacterInitPos(float offset, float targetX)
	{
		return (-800+offset) * ((targetX<0)?1:-1);
	}

	/// <summary>
	/// Moves a shown character to the stash and out of all three lists; returns its former slot
	/// index, or -1 if it was not shown.
	/// </summary>
	public int TempHideCharacter(int theCharId)
	{
		int charListIdx = GetCharacterInList(theCharId);

		int actualRemoveIndex = -1;


		if(charListIdx != -1)
		{
			mRemovedCharacterList.Add(theCharId, mDisplayingCharacterList[charListIdx]);

			actualRemoveIndex = mPositionCharacterList.IndexOf(theCharId);
			mPositionCharacterList.Remove(theCharId);
			mSortingCharacterList.Remove(theCharId);
			mDisplayingCharacterList[charListIdx].OffSceneStay();

			mDisplayingCharacterList.RemoveAt(charListIdx);
			isProfileChanged = true;
		}
		return actualRemoveIndex;
	}

	/// <summary>
	/// Plays the die-out with dieEffect_2 when dieEffect_1 is already active, else with
	/// dieEffect_1, for shown and stashed portraits alike.
	/// </summary>
	public void DieCharacter(DialogueProfilePicInfo theCharacter)
	{
		if(mDisplayingCharacterList.Contains(theCharacter))
		{
			int theCharIndex = mDisplayingCharacterList.IndexOf(theCharacter);
			int theCharId = mDisplayingCharacterList[theCharIndex].id;

			mDisplayingCharacterList[theCharIndex].DieOut((dieEffect_1.activeSelf)?dieEffect_2:dieEffect_1);

			mDisplayingCharacterList.RemoveAt(theCharIndex);
			mPositionCharacterList.Remove(theCharId);
			mSortingCharacterList.Remove(theCharId);
			isProfileChanged = true;
		}

		if(mRemovedCharacterList.ContainsValue(theCharacter))
		{
			theCharacter.DieOut((dieEffect_1.activeSelf)?dieEffect_2:dieEffect_1);
			mRemovedCharacterList.Remove(theCharacter.id);
		}
		
	}

	/// <summary>
	/// Sends a shown or stashed portrait off screen and drops it from every list.
	/// </summary>
	public void HideCharacter(DialogueProfilePicInfo theCharacter)
	{
		if(mDisplayingCharacterList.Contains(theCharacter))
		{
			int theCharIndex = mDisplayingCharacterList.IndexOf(theCharacter);
			int theCharId = mDisplayingCharacterList[theCharIndex].id;

			mDisplayingCharacterList[theCharIndex].OffSceneOut();

			mDisplayingCharacterList.RemoveAt(theCharIndex);
			mPositionCharacterList.Remove(theCharId);
			mSortingCharacterList.Remove(theCharId);
			isProfileChanged = true;
		}

		if(mRemovedCharacterList.ContainsValue(theCharacter))
		{
			theCharacter.OffSceneOut();
			mRemovedCharacterList.Remove(theCharacter.id);
		}
	}

	public void RemoveCharacterFromList(DialogueProfilePicInfo go, int charIndex)
	{
	}

	void ArrangeHideCharacterPosition(DialogueProfilePicInfo go, int charIndex)
	{
	}

	/// <summary>
	/// Places each portrait on the anchor for its slot within the layout for the current count, for
	/// example slots 0 and 1 of mAnchorPointList[1] when two are shown, and passes the fast-forward
	/// flag along.
	/// </summary>
	void RearrangeCharacterPosition()
	{
			for( int i = 0 ; i < mDisplayingCharacterList.Count; ++i ) {
				
				Vector3 pos = mAnchorPointList[mDisplayingCharacterList.Count - 1][mPositionCharacterList.IndexOf(mDisplayingCharacterList[i].id)];
				
				mDisplayingCharacterList[i].SetTargetPosition(pos, mPositionCharacterList.IndexOf(mDisplayingCharacterList[i].id), storyDialogueParent.isFastForward);
			}
	}

	/// <summary>
	/// Moves the speaker to the end of the recency list and in front of sibling portraits. With
	/// more than one shown, every portrait gets fade-out set, and SetMain marks only the speaker.
	/// </summary>
	void RearrangeCharacterDisplay(int _charId)
	{
		currentCharacterId = _charId;
		
		for( int i = 0 ; i < mDisplayingCharacterList.Count; ++i ) {
			DialogueProfilePicInfo charInfo = mDisplayingCharacterList[i];
			
			if( _charId == charInfo.id ) {
				
				mSortingCharacterList.Remove(_charId);
				mSortingCharacterList.Add(_charId);

				mDisplayingCharacterList[i].transform.SetAsLastSibling();
			}
			
			if(mDisplayingCharacterList.Count > 1)
			{
				mDisplayingCharacterList[i].SetCharacterFadeOut(true);
			}
			else
			{
				mDisplayingCharacterList[i].SetCharacterFadeOut(false);
			}

			mDisplayingCharacterList[i].SetMain(_charId == mDisplayingCharacterList[i].id);
		}
	}
}
