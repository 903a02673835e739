/*
 * Shows a two-button alert where the right button starts a rewarded video instead of acting at
 * once. Its right callback runs only when a SHOP_BUY server event comes back. The left button
 * dismisses the popup and then, depending on videoType, either offers a revive or continues the
 * battle. Setup sizes the background as the plain alert popup does and must run before any click.
 */
using UnityEngine;
using System;


using UnityEngine.UI;
public class UIAlertPopup_Video : UIPopup
{
	
	public delegate void AlertPopupButtonCallback ();
	
	public AlertPopupButtonCallback leftButtonCallback = null;
	
	public AlertPopupButtonCallback rightButtonCallback = null;

	/// <summary>
	/// Set by Setup from an int with a plain cast and no range check; only REBIRTH and CONTINUE
	/// trigger anything.
	/// </summary>
	private JalnorexConfig.VideoType videoType;
	
	public Button videoButton;
	public Button videoButton_left;
	

	public RectTransform bg;
	public Text mainText;
	public Text leftButtonText;
	public Text rightButtonText;
	
	public Animation animation;
	
	string buttonSound1 = string.Empty;
	string buttonSound2 = string.Empty;

	protected override void Awake ()
	{
		base.Awake ();
		videoButton_left.onClick.AddListener (OnClickLeftButton);
		// The right button goes through watchVideo, so rightButtonCallback runs only from
		// videoCallback.
		videoButton.onClick.AddListener (watchVideo);
	}
	
	public override void Show ()
	{
        UIController.getInstance().openAlertPopupCallback();
		transform.localPosition = new Vector3 (0, 0, -19);
		animation.Play ("AlertPopupShow");
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_error_menu_pop_up");
	}
	
	public override void Hide ()
	{
		animation.Play ("AlertPopupHide");
	}
	
	public override void onClickBack ()
	{
		// Back closes the popup only when neither callback is set.
		if (leftButtonCallback == null && rightButtonCallback == null) {
			uIController.hideAlertPopup ();
		}
	}
	

	public void Setup (string mainText,  
	                   string leftButtonText, AlertPopupButtonCallback leftButtonCallback,
                       string rightButtonText, AlertPopupButtonCallback rightButtonCallback,
                       string buttonSound1, string buttonSound2, int videoType = -1)
	{
		this.buttonSound1 = buttonSound1;
		this.buttonSound2 = buttonSound2;
		
		uIController = UIController.getInstance ();

		
		float currentHeight = this.mainText.preferredHeight;	// set to get original height
		this.mainText.text = mainText;
		currentHeight = this.mainText.preferredHeight - currentHeight;
        
		// The background grows by the change in preferred text height, with a floor of 347.9.
		float newHeight = bg.sizeDelta.y + currentHeight;
        newHeight = newHeight < 347.9f ? 347.9f : newHeight;
        bg.sizeDelta = new Vector2(bg.sizeDelta.x, newHeight);

		this.leftButtonText.text = leftButtonText;
		this.rightButtonText.text = rightButtonText;
		
		this.leftButtonCallback = leftButtonCallback;
		this.rightButtonCallback = rightButtonCallback;

		this.videoType = (JalnorexConfig.VideoType)videoType;

	}
	
	
	/*
        order 1 play effect
        order 2 close popup
        order 3 execute callback
     */
	
	public void OnClickLeftButton ()
	{
		if (buttonSound1.CompareTo (string.Empty) == 0) {
			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_back_button");
		} else {
			AudioController.Play (buttonSound1);
		}
		
		uIController.hideAlertPopup_video ();
		if (leftButtonCallback != null)
			leftButtonCallback ();
		UIController.getInstance().closeAlertPopupCallback();

		// This battle step runs after the popup is hidden and the close is reported. The revive
		// popup opens only when the player holds at least one rebirth ticket.
		if (this.videoType == JalnorexConfig.VideoType.REBIRTH) {
			if ((int)GlobalData.GetInstance().playerProfile.rebirthTicket > 0)
				BattleUIController.getInstance().showReviveOnePopup();
		}else if (this.videoType == JalnorexConfig.VideoType.CONTINUE) {
			BattleUIController.getInstance().toContinue();
		}
		
		
	}

	public void watchVideo(){
		print ("watchVideo");
		// Registers videoCallback by name for SHOP_BUY on this object before the video starts, so
		// a fast reply is not missed.
		EventManager.GetInstance ().addEventListener (ServerEvent.SHOP_BUY, gameObject, "videoCallback");
		ServerConnection.GetInstance ().PlayContinueVideo ();
	}

	/// <summary>
	/// Runs the same sound, hide, callback and close steps as a normal right-button click, but only
	/// after the server event arrives.
	/// </summary>
	void videoCallback (ServerEvent s){
		if (buttonSound1.CompareTo (string.Empty) == 0) {
			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_ok_button");
		} else {
			AudioController.Play (buttonSound2);
		}

		uIController.hideAlertPopup_video ();
		if (rightButtonCallback != null)
			rightButtonCallback ();

		UIController.getInstance().closeAlertPopupCallback();
	}
	
}
