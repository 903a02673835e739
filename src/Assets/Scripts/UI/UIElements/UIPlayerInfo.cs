/*
 * Drives the player status header: level, name, coin and diamond counts, stamina (AP) and
 * experience bars, and the show and hide motion of the side bars and menu. SetUp registers
 * UpdateData for the user-sync event and runs it once. UpdateData reloads the profile, redraws
 * every label and bar, and starts either the stamina countdown or the name-swap coroutine. The
 * countdown is chained through a TimerComponent: each expiry adds one stamina point to the shared
 * profile and re-arms the timer until the maximum is reached. The AP bar animations share
 * mMovingValue, mEndAPValue and mIsUpdatingAPBar, and each new request stops the running one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Globalization;

public class UIPlayerInfo : MonoBehaviour
{

	//---Inspector
	public List<Button> menuButton;

	public GameObject allDetail;
	public GameObject allMenuButton;
	public Text levelLabel;
	public Text nameLabel;
	public Text diamondLabel;
	public Text coinLabel;
	public Text apLabel;
	public Text apTimeLabel;
	public Image apProgressImage;
	public Image expProgressImage;

	public Animation upBar;
	public Animation bottomBar;
	public Animation leftBar;
	public Animation rightBar;

	public Transform top1;
	public Transform top2;
	public Transform bottom1;
	public Transform bottom2;
	public Transform left;
	public Transform right;

	//-----------
	//-Animation-
	//-----------
	public bool mIsUpdatingAPBar = false;
	/// <summary>
	/// Target fill (0 to 1) that the running AP coroutine moves toward; mMovingValue is the fill it
	/// currently shows.
	/// </summary>
	public float mEndAPValue = 0.0f;
	public float mMovingValue = 0.0f;

	#region Data

	private int displayLv;
	private long displayCoin;
	private long displayDiamond;
	private int displayMaxAp;
	private int displayAp;
    private float displayApBar;

    private int displayMaxExp;
    private int displayExp;
    private float displayExpBar;

	/// <summary>
	/// Cached in UpdateData and refreshed in apTimerTimesUp; NameSwap reads it, so NameSwap must
	/// not run before UpdateData has filled it.
	/// </summary>
	private PlayerProfile playerProfile;
	/// <summary>
	/// When the next stamina point arrives. Each expiry moves it forward by energyTime seconds.
	/// </summary>
	private DateTime nextEnergyTime;
	private int energyTime;
	private TimerComponent timer;
    public MainUIExpButton expButton;

	#endregion

	/// <summary>
	/// Call this before anything else. UpdateData creates the timer that updateApTimeLabel and
	/// apTimerTimesUp use. The listener is keyed to this gameObject, so OnDestroy can remove it.
	/// </summary>
	public void SetUp()
	{
		EventManager.GetInstance().addEventListener(SyncEvent.SYNC_USER_INFO, gameObject, "UpdateData");
		UpdateData();
	}

    private bool swaped;
    public IEnumerator NameSwap()
    {
        // Every restart begins on the username phase.
        swaped = false;

        while (true)
        {
            // While the label is inactive, the loop waits one frame per pass and does not flip
            // swaped, so the cycle pauses where it was.
            if (nameLabel.gameObject.activeSelf)
            {
                var text = nameLabel.text;
                var color = new Color32(255, 255, 255, 255); 

                // With an empty nickname the text is left alone, but the timing and the flag still
                // alternate.
                if (playerProfile.nickname.CompareTo(string.Empty) != 0)
                {
                    if (swaped)
                    {
                        text = playerProfile.nickname;
                        color = new Color32(225, 178, 81, 255);
                    }
                    else
                    {
                        text = playerProfile.username;
                    }

                    nameLabel.text = text;
                    nameLabel.color = color;
                }

                // The nickname stays up for 2 seconds and the username for 3.
                if (swaped)
                {
                    yield return new WaitForSeconds(2);
                }
                else
                {
                    yield return new WaitForSeconds(3);
                }

                swaped = !swaped;
            }
            else
            {
                yield return null;
            }
        }
    }

    private void OnDestroy()
    {
        EventManager.RemoveAllEventListeners(gameObject);
    }

    public void UpdateData(SyncEvent e = null)
    {
        // The component is reused. Disabling an existing timer stops any running countdown before
        // updateApTimeLabel adds a new one.
        timer = GetComponent<TimerComponent>();
        if (timer == null)
        {
            timer = gameObject.AddComponent<TimerComponent>();
        }
        else
        {
            timer.enable = false;
        }

        ServerConnection.GetInstance().LoadPlayerInfo();
        playerProfile = GlobalData.GetInstance().playerProfile;
        displayLv = playerProfile.currentLevel;
        displayCoin = playerProfile.coin;
        displayDiamond = playerProfile.diamond;
        displayMaxAp = playerProfile.maxStamina;
        // The bar value is clamped so the bar never exceeds full. The label below still shows the
        // raw stamina, e.g. 12/10.
        displayAp = (int)Mathf.Min(playerProfile.currentStamina, playerProfile.maxStamina);

        displayMaxExp = (int)playerProfile.nextExp;
        displayExp = (int)Mathf.Min(playerProfile.currentExp, playerProfile.nextExp);

        // If the maximum is 0, displayAp is at most 0, so the ternaries below give a bar of 0
        // instead of the NaN from this division.
        float apBarValue = (((float)displayAp) / (float)displayMaxAp);
        float expBarValue = (((float)displayExp) / (float)displayMaxExp);

        //--Set display
        levelLabel.text = displayLv + string.Empty;

	expButton.Setup ();

        diamondLabel.text = displayDiamond + string.Empty;
        // The "#,#" pattern renders zero as an empty string, so small values are printed plainly.
        // From 1000 up, 1234567 becomes "1,234,567" with invariant-culture commas.
        if (displayCoin < 1000)
        {
            coinLabel.text = string.Empty + displayCoin;
        }
        else
        {
			coinLabel.text = displayCoin.ToString("#,#",CultureInfo.InvariantCulture);
        }
        apLabel.text = playerProfile.currentStamina + "/" + displayMaxAp;

        float apBar = displayAp > 0 ? apBarValue : 0;
        float expBar = displayExp > 0 ? expBarValue : 0;

        apProgressImage.fillAmount = apBar;
        expProgressImage.fillAmount = expBar;


        nameLabel.text = playerProfile.username;
        var color = new Color32(255, 255, 255, 255); 
        nameLabel.color = color;

        // At or above the maximum, no countdown is armed.
        if (playerProfile.currentStamina >= playerProfile.maxStamina)
        {
            setApTimeLabel("max");
        }
        else
        {
            updateApTimeLabel();
        }

        // Stopping and restarting resets swaped, so the name cycle begins again on the username
        // after every data sync.
        if (playerProfile.nickname != string.Empty)
        {
            StopCoroutine("NameSwap");
            StartCoroutine("NameSwap");
        }
        else
        {
            StopCoroutine("NameSwap");
        }
    }

	//-----------
	//-Animation-
	//-----------
	public void AddAPBar(int startAP, int endAP)
	{
		// Converts stamina points to a fill fraction. With max 50, each point is 0.02, so start 10
		// and end 20 give a fill of 0.2 to 0.4.
		float numeratorAP = 1.0f / GlobalData.GetInstance().playerProfile.maxStamina;

		float startValue = (float)(numeratorAP * startAP);
		float endValue = (float)(numeratorAP * endAP);

		// While an animation runs, the fill jumps to the new start. Otherwise it keeps the current
		// fill if that is already lower, so the bar grows from where it is.
		mMovingValue = (mIsUpdatingAPBar) ? startValue : (mMovingValue < startValue) ? mMovingValue : startValue;
		mEndAPValue = endValue;

		if (mIsUpdatingAPBar)
		{
			StopCoroutine("DeduceAPBarPerFrame");
			StopCoroutine("AddAPBarPerFrame");
		}

		StartCoroutine("AddAPBarPerFrame");
	}

	public void DeduceAPBar(int startAP, int endAP)
	{
		float numeratorAP = 1.0f / GlobalData.GetInstance().playerProfile.maxStamina;

		float startValue = (float)(numeratorAP * startAP);
		float endValue = (float)(numeratorAP * endAP);

		// Mirror of AddAPBar: when idle, the fill starts from the current value if that is already
		// higher than the requested start.
		mMovingValue = (mIsUpdatingAPBar) ? startValue : (mMovingValue > startValue) ? mMovingValue : startValue;
		mEndAPValue = endValue;
		
		if (mIsUpdatingAPBar)
		{
			StopCoroutine("DeduceAPBarPerFrame");
			StopCoroutine("AddAPBarPerFrame");
		}

		StartCoroutine("DeduceAPBarPerFrame");
	}
	
	public IEnumerator AddAPBarPerFrame()
	{
		mIsUpdatingAPBar = true;

		while (mMovingValue < mEndAPValue)
		{
			// Moves by Time.deltaTime per fixed-update step and clamps at the target to avoid
			// overshoot.
			mMovingValue += Time.deltaTime;
			if (mMovingValue > mEndAPValue )
				mMovingValue = mEndAPValue;
			apProgressImage.fillAmount = mMovingValue;

			yield return new WaitForFixedUpdate();
		}
		
		// Cleared only when the coroutine finishes. A coroutine stopped from outside leaves the
		// flag true, which sends the next request down the jump-to-start branch.
		mIsUpdatingAPBar = false;
	}
	
	public IEnumerator DeduceAPBarPerFrame()
	{
		mIsUpdatingAPBar = true;

		while (mMovingValue > mEndAPValue)
		{
			mMovingValue -= Time.deltaTime;
			if (mMovingValue < mEndAPValue )
				mMovingValue = mEndAPValue;
			apProgressImage.fillAmount = mMovingValue;
			
			yield return new WaitForFixedUpdate();
		}
		
		mIsUpdatingAPBar = false;
	}

	public void Show(bool withBar, bool withInfo, bool withAnim)
	{
		if(withInfo)
		{
			foreach(Button button in menuButton)
			{
				button.enabled = true;
			}
			
			// Requires at least six entries in menuButton, otherwise indexing throws.
			menuButton[5].enabled = true;
			
			
			allDetail.gameObject.SetActive(true);
			allMenuButton.gameObject.SetActive(true);
			if(withAnim){
				allDetail.GetComponent<Animation>().Play("PlayInfoDetailShow");
				allMenuButton.GetComponent<Animation>().Play("PlayInfoMenuShow");
			}
			else 
			{
				// Without animation, the panels are placed directly at their shown positions, and
				// the side bars sit at fixed horizontal offsets.
				allDetail.transform.localPosition = new Vector3(0,0,0);
				allMenuButton.transform.localPosition = new Vector3(0,0,0);
			}
		}
		
		if(withBar)
		{
			upBar.gameObject.SetActive(true);
			bottomBar.gameObject.SetActive(true);
			leftBar.gameObject.SetActive(true);
			rightBar.gameObject.SetActive(true);
			
			if(withAnim)
			{
				upBar.Play("PlayInfoDetailShow");
				bottomBar.Play("PlayInfoMenuShow");
				leftBar.Play("PlayInfoBarLShow");
				rightBar.Play("PlayInfoBarRShow");
			}
			else 
			{
				upBar.transform.localPosition = new Vector3(0,0,0);
				bottomBar.transform.localPosition = new Vector3(0,0,0);
				leftBar.transform.localPosition = new Vector3(-361.56f,0,0);
				rightBar.transform.localPosition = new Vector3(361.55f,0,0);
			}
		}
	}
	/// <summary>
	/// Buttons are disabled in both modes. With animation the panels stay active and the hide clips
	/// move them away; without it they are deactivated at once.
	/// </summary>
	public void Hide(bool withBar, bool withAnim)
	{
		foreach(Button button in menuButton)
		{
			button.enabled = false;
		}
		
		if(withAnim){
			allDetail.GetComponent<Animation>().Play("PlayInfoDetailHide");
			allMenuButton.GetComponent<Animation>().Play("PlayInfoMenuHide");
			if(withBar){
				upBar.Play("PlayInfoDetailHide");
				bottomBar.Play("PlayInfoMenuHide");
				leftBar.Play("PlayInfoBarLHide");
				rightBar.Play("PlayInfoBarRHide");
			}
		}
		else {
			allDetail.gameObject.SetActive(false);
			allMenuButton.gameObject.SetActive(false);
			if(withBar)
			{
				upBar.gameObject.SetActive(false);
				bottomBar.gameObject.SetActive(false);
				leftBar.gameObject.SetActive(false);
				rightBar.gameObject.SetActive(false);
			}
		}
	}
	
	//-------
	//- Coin-
	//-------
	
	public void AddCoin(int addValue)
	{
		// Restarting keeps a single count-up running. The new one starts from the latest profile
		// total.
		StopCoroutine("AddCoinWithAnim");
		StartCoroutine("AddCoinWithAnim", addValue);
	}

	public void UpdateCoin()
	{
        long value = (long)GlobalData.GetInstance().playerProfile.coin;
        if (value < 1000)
        {
            coinLabel.text = string.Empty + value;
        }
        else
        {
			coinLabel.text = value.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture);
        }
	}
	
	/// <summary>
	/// The profile already holds the new total, so the display counts up from total minus addValue
	/// over 0.5 seconds. With coin 1500 and add 500, it starts at 1000 and shows 1250 at 0.25
	/// seconds. After the loop, the exact total is written.
	/// </summary>
	public IEnumerator AddCoinWithAnim(int addValue)
	{
		long toValue = (long)GlobalData.GetInstance().playerProfile.coin;
		long fromValue = toValue - addValue;
		
		float time = 0.0f;
		while (time<.5f)
		{
			long value = (long)((time/.5f)*(float)addValue) + fromValue;
            if (value < 1000)
            {
                coinLabel.text = string.Empty + value;
            }
            else
            {
				coinLabel.text = value.ToString("#,#",CultureInfo.InvariantCulture);
            }
			time += Time.deltaTime;
			yield return 0;
		}
		
		if (toValue < 1000)
        {
            coinLabel.text = string.Empty + toValue;
        }
        else
        {
            coinLabel.text = toValue.ToString("#,#",CultureInfo.InvariantCulture);
        }
	}
	
	#region Button Calback
	
	public void onClickBuy()
	{
        ServerConnection.GetInstance().BuyShopItem(7, 7, 0);
    }
	#endregion

	#region apTime

	/// <summary>
	/// The countdown target is the last user update time plus the recovery period. The timer sends
	/// MM:SS text to setApTimeLabel and calls apTimerTimesUp at expiry.
	/// </summary>
	public void updateApTimeLabel()
	{
		UserSyncData cUser = DB.GetInstance().getUser();
		var cUpdateDate = Parser.JsonParse<DateTime>(cUser.updateDate);
		energyTime = ServerConnection.GetInstance().energyRecoverPeriod;
		nextEnergyTime = cUpdateDate.AddSeconds(energyTime);

		timer.addTimer(setApTimeLabel, nextEnergyTime, TimerController.TimeStringType.MMSS, apTimerTimesUp, false);
	}

	public void setApTimeLabel(string time)
	{
		apTimeLabel.text = time;
	}

	/// <summary>
	/// Adds one stamina point to the shared profile locally and redraws the label and bar. The
	/// timer is re-armed for the following point while stamina is below the maximum.
	/// </summary>
	public void apTimerTimesUp()
	{
		timer.enable = false;
		nextEnergyTime = nextEnergyTime.AddSeconds(energyTime);

		var cPlayerProfile = GlobalData.GetInstance().playerProfile;
		cPlayerProfile.currentStamina += 1;

		playerProfile = GlobalData.GetInstance().playerProfile;
		apLabel.text = playerProfile.currentStamina + "/" + playerProfile.maxStamina;

		// This local variable shadows the displayAp field, so the field keeps the value set by
		// UpdateData.
		int displayAp = (int)Mathf.Min(playerProfile.currentStamina, playerProfile.maxStamina);
		float apBarValue = (((float)displayAp) / (float)playerProfile.maxStamina);
		float apBar = displayAp > 0 ? apBarValue : 0;
		apProgressImage.fillAmount = apBar;

		
		if (playerProfile.currentStamina < playerProfile.maxStamina)
		{
			timer.addTimer(setApTimeLabel, nextEnergyTime, TimerController.TimeStringType.MMSS, apTimerTimesUp, false);
		}
		else
		{
			setApTimeLabel("MAX");
		}
	}

	#endregion apTime
}
