/*
 * Drives the hunter round timer. The caller feeds it the remaining time through `setTimerText`,
 * and it turns that into a countdown label, a ring that fills and reddens over the last 10
 * seconds, and a warning animation and sound on each shown second. It also switches between the
 * pass panel (g1) and the other panel (g2). The pass button is only enabled when it is this
 * player's round and the game data allows passing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleUIHunterTimer : MonoBehaviour
{
	public Text timerText;
	public GameObject g1;
	public GameObject g2;
	public bool showing;
	public Animation chatButtonAnim;

	public Image backgroundImage;
	public Image ringImage;
	public Image ringMask;
	public Button passButton;
	public Image passButtonMask;
	public Image placeholderImage;
	public Animator warningAnimator;

    private float currentValue;
    private float maxValue = 10f;
    private string lastText;

	private void Awake()
    {
        // Starting above 10 leaves the ring empty and the placeholder visible until the first real
        // time value arrives.
        currentValue = int.MaxValue;
        UpdateTimer();
    }

	#region Events
	public void onClickPass()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		BattleUIController_Hunter.instance.onClickPass();
	}
	
	public void onClickChat()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		BattleUIController_Hunter.instance.onClickGoChat();
	}
	#endregion
	
	#region Logic
	public void setTimerText(int sInt,float sFloat)
	{
		currentValue = sFloat;
		// Whole seconds of 11 or more show no digits; 10 and below show the number and trigger the
		// warning.
		SetTimerText(sInt >= 11 ? string.Empty : sInt.ToString(), sInt <= 10);
        UpdateTimer();
	}

    private void UpdateTimer()
    {
        if (currentValue <= 10f)
        {
            // Fill grows as time runs out. For example, 4 seconds left gives 4/10 = 0.4, so the
            // fill is 0.6 and the ring colour is 60% of the way from white to red.
            float debugFillAmount = currentValue / maxValue;
            debugFillAmount = 1f - debugFillAmount;
            backgroundImage.fillAmount = debugFillAmount;
            ringMask.fillAmount = debugFillAmount;
            ringImage.color = Color.Lerp(Color.white, Color.red, debugFillAmount);
        }
        else
        {
            backgroundImage.fillAmount = 0f;
            ringMask.fillAmount = 0f;
            ringImage.color = Color.white;
        }

        // The placeholder is only visible while more than 10 seconds remain.
        placeholderImage.gameObject.SetActive(currentValue > 10);
    }

    private void SetTimerText(string text, bool warning = false)
	{
        // The pop animation only runs when the text changes, so calling this every frame with the
        // same second does not restart it.
        if(lastText != text)
        {
            lastText = text;
            timerText.text = text;

            Tween.Add(gameObject, 0.5f, delegate ()
            {
                timerText.transform.localScale = new Vector3(2f, 2f, 2f);
                // Text colour goes from yellow at 10 seconds to red at 0, using the fractional
                // time.
                timerText.color = Color.Lerp(Color.red, Color.yellow, currentValue / maxValue);

                if (warning)
                {
                    warningAnimator.Play("Show");
                    AudioController.Play("Sounds/SFX Master/ogg/UI/2.0/UI_Hunting_timer");
                }
            }, delegate (float offset)
            {
                // The text scales down from 2x to 1x as the tween offset goes from 0 to 1.
                timerText.transform.localScale = Vector3.Lerp(new Vector3(2f, 2f, 2f), new Vector3(1f, 1f, 1f), offset);
            }, EaseType.easeOutCirc);
        }
	}
	
	public void showPass()
	{
		g1.SetActive(true);
		g2.SetActive(false);
		showing = true;
		// Passing is allowed only on this player's own round and when the game data says passing
		// is possible.
		if(TempSceneController_Hunter.hunterInstance.isSelfRound &&
		   TempSceneController_Hunter.hunterInstance.hunterGameData.canPass)
		{
			EnablePass();
		}else{
			DisablePass();
		}
	}
	
	public void EnablePass()
	{
		SetPassButton(true);
	}
	public void DisablePass()
	{
		SetPassButton(false);
	}
	
	void SetPassButton(bool isEnable)
	{
		passButton.interactable = isEnable;
		// The mask covers the button while it is disabled.
		passButtonMask.gameObject.SetActive(!isEnable);
	}

	/// <summary>
	/// Passing start as true switches panels without showing the chat button.
	/// </summary>
	public void HidePass(bool start = false)
	{
		g2.SetActive(true);
		g1.SetActive(false);
		showing = false;
		if(!start)
		{
			showChatButton();
		}
	}
	
	public void showChatButton()
	{
		chatButtonAnim.gameObject.SetActive(true);
		chatButtonAnim.Play("hunterChatButtonShow");
	}
	
	public void setChatButtonEnable(bool enable)
	{
		Button chatButton = chatButtonAnim.GetComponent<Button>();
		chatButton.interactable = enable;
		if(enable)
		{
			chatButton.image.color = new Color(1,1,1);
		}else{
			// A disabled chat button is tinted half grey.
			chatButton.image.color = new Color(0.5f,0.5f,0.5f);
		}
	}
	#endregion
}
