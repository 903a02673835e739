/*
 * Scrolls a block of dialogue text upward over a black screen and tells the story handler when the
 * scroll finishes. Play stores the callback and text, and CreateAnimation sets the end point above
 * the visible area. Update moves the text there at speed units per second, which rises to 500
 * while pressed and returns to 20 on release.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlackScreenDialogue : UIObjectWithText {
	private const float rollerSpeed = 20f;
	public GameObject dialogueText;
	[HideInInspector]
	
	public Text dialogueTextObject;
	private StoryDialogueHandler.ReportScriptDoneDelegate reportToHandler;
	BlackScreenText mDialogueScript;
	private RectTransform mDialogueRT;
	private Vector3 targetPos = Vector3.zero;

	public float speed = 20f;
	public override bool enable{
		get { return mEnable; }
		set{
			if(value){
				// Only enabling activates the GameObject. Disabling just clears mEnable and leaves
				// deactivation to SetActive.
				gameObject.SetActive(value);
			}
			mEnable = value;
			SetActive();
		}
	}

	public override void Awake(){
		base.Awake();
		dialogueTextObject = dialogueText.GetComponent<Text>();
		mDialogueScript = dialogueText.GetComponent<BlackScreenText>();
		mDialogueScript.parentScript = this;
		mDialogueRT = dialogueText.GetComponent<RectTransform>();
		targetPos = mDialogueRT.localPosition;
	}
	
	public void CreateAnimation() {
		// Target y is the text height plus the rect height. For example, 300 + 100 gives 400
		// units, about 20 s at speed 20 or 0.8 s at 500.
		targetPos = new Vector3(mDialogueRT.localPosition.x,dialogueTextObject.preferredHeight + Mathf.Abs(mDialogueRT.rect.height),mDialogueRT.localEulerAngles.z);
	}
	
	private void OnTriggerEnter2D()
	{
		speed = 500f;
	}
	
	private void OnTriggerExit2D()
	{
		speed = rollerSpeed;
	}

	private void OnMouseDown()
	{
		speed = 500f;
	}
	
	private void OnMouseUp()
	{
		speed = rollerSpeed;
	}
	
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
		if(enable) {
			dialogueTextObject.text = showingDialogueStr;
			Vector3 pos = Vector3.MoveTowards(mDialogueRT.localPosition,targetPos, Time.deltaTime * speed);
			mDialogueRT.localPosition = pos;
			// Once within 0.1 units the report fires. DialogueDisappeared clears the callback, so
			// later frames call it again harmlessly.
			if(Vector3.Distance(mDialogueRT.localPosition,targetPos) < 0.1f){
				DialogueDisappeared();
			}
		}
	}
	/// <summary>
	/// Play dialogue and report to StoryDialogueHandler.
	/// </summary>
	/// <param name="_report">Story dialogue handler's delegate function.</param>
	/// <param name="_dialogue">Dialogue.</param>
	public void Play(StoryDialogueHandler.ReportScriptDoneDelegate _report, string _dialogue)
	{
		reportToHandler = _report;
		showingDialogueStr = _dialogue;
		dialogueTextObject.text = showingDialogueStr;
		CreateAnimation();
	}
	/// <summary>
	/// Sends the report to handler.
	/// </summary>
	public void DialogueDisappeared()
	{
		if(reportToHandler != null){
			reportToHandler();
			// Clearing the callback makes the handler hear about each Play only once.
			reportToHandler=null;
		}
	}
}
