/*
 * Shows a modal alert with either one centre button or a left and right pair. Setup picks the
 * layout, stores the callbacks and sounds, and grows the background to fit the message; it must
 * run before any click, because clicks use the uIController it assigns. Show and Hide play the
 * popup animations. Each click plays a sound, hides the popup through UIController, runs its
 * callback and then reports the close.
 */
using UnityEngine;
using System;


using UnityEngine.UI;
public class UIAlertPopup : UIPopup
{

	public delegate void AlertPopupButtonCallback ();

	public AlertPopupButtonCallback leftButtonCallback = null;
	
	public AlertPopupButtonCallback centreButtonCallback = null;
	
	public AlertPopupButtonCallback rightButtonCallback = null;

	public Button leftButton;
	public Button centreButton;
	public Button rightButton;
	
	public Text leftButtonText;
	public Text centreButtonText;
	public Text rightButtonText;
	

	public RectTransform bg;
	public Text mainText;
	public Animation animation;

	/// <summary>
	/// An empty value means the button's default sound is played instead.
	/// </summary>
	string buttonSound1 = string.Empty;
	string buttonSound2 = string.Empty;

	protected override void Awake ()
	{
		base.Awake ();
		leftButton.onClick.AddListener (OnClickLeftButton);
		centreButton.onClick.AddListener (OnClickCentreButton);
		rightButton.onClick.AddListener (OnClickRightButton);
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
		// Back closes the popup only when no button callback is set, so a popup that waits for a
		// choice ignores it.
		if (leftButtonCallback == null && rightButtonCallback == null && centreButtonCallback == null) {
			uIController.hideAlertPopup ();
		}
	}

	public void Setup (string mainText, string centreButtonText, AlertPopupButtonCallback centreButtonCallback, string buttonSound)
	{
		buttonSound1 = buttonSound;
		
		uIController = UIController.getInstance ();


		// The background grows by how much the preferred text height changes: if the text goes
		// from 100 to 160 and the background is 300 tall, it becomes 360, and never less than
		// 347.9.
		float currentHeight = this.mainText.preferredHeight;
		this.mainText.text = mainText;
		currentHeight = this.mainText.preferredHeight - currentHeight;

		float newHeight = bg.sizeDelta.y + currentHeight;
        newHeight = newHeight < 347.9f ? 347.9f : newHeight;
        bg.sizeDelta = new Vector2(bg.sizeDelta.x, newHeight);

		// Only the centre button is shown; the two Setup overloads switch these three flags the
		// other way around.
		leftButton.gameObject.SetActive (false);
		centreButton.gameObject.SetActive (true);
		rightButton.gameObject.SetActive (false);
		
		this.centreButtonText.text = centreButtonText;
		
		// Clearing the pair's callbacks keeps a reused popup from running stale left or right
		// actions, and lets onClickBack see only the centre callback.
		leftButtonCallback = null;
		rightButtonCallback = null;
		this.centreButtonCallback = centreButtonCallback;
	}

	public void Setup (string mainText, string leftButtonText, AlertPopupButtonCallback leftButtonCallback, 
                                        string rightButtonText, AlertPopupButtonCallback rightButtonCallback, string buttonSound1, string buttonSound2)
	{
		this.buttonSound1 = buttonSound1;
		this.buttonSound2 = buttonSound2;
		
		uIController = UIController.getInstance ();


		float currentHeight = this.mainText.preferredHeight;	// set to get original height
		this.mainText.text = mainText;
		currentHeight = this.mainText.preferredHeight - currentHeight;
        
		float newHeight = bg.sizeDelta.y + currentHeight;
        newHeight = newHeight < 347.9f ? 347.9f : newHeight;
        bg.sizeDelta = new Vector2(bg.sizeDelta.x, newHeight);

		leftButton.gameObject.SetActive (true);
		centreButton.gameObject.SetActive(false);
		rightButton.gameObject.SetActive (true);
		
		this.leftButtonText.text = leftButtonText;
		this.rightButtonText.text = rightButtonText;
		
		this.leftButtonCallback = leftButtonCallback;
		this.rightButtonCallback = rightButtonCallback;
		// Cleared so that onClickBack checks only the pair's callbacks.
		centreButtonCallback = null;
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
		
		// Hiding comes before the callback, and the close report comes after it.
		uIController.hideAlertPopup ();
		if (leftButtonCallback != null)
			leftButtonCallback ();
	    UIController.getInstance().closeAlertPopupCallback();
	}	
	
	public void OnClickCentreButton ()
	{
		if (buttonSound1.CompareTo (string.Empty) == 0) {
			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_ok_button");
		} else {
			AudioController.Play (buttonSound1);
		}
		
		uIController.hideAlertPopup ();
		if (centreButtonCallback != null)
			centreButtonCallback ();
        UIController.getInstance().closeAlertPopupCallback();
    }

	public void OnClickRightButton ()
	{
		if (buttonSound1.CompareTo (string.Empty) == 0) {
			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_ok_button");
		} else {
			AudioController.Play (buttonSound2);
		}
		
		uIController.hideAlertPopup ();
		if (rightButtonCallback != null)
			rightButtonCallback ();
        UIController.getInstance().closeAlertPopupCallback();
    }
	
}
