/*
 * Settings page that mirrors the saved game settings in five scrollbars: two volume sliders, a
 * flick value slider, and two scrollbars used as on/off switches. Show copies the saved values
 * into the scrollbars and redraws their indicators. Each change handler acts only when the value
 * really differs: it redraws the indicator, writes the new value into the shared settings object,
 * saves it and plays a click. The download button disables itself and requests a full asset
 * download through a named event listener. It is enabled again on failure, when nothing new is
 * found, or when the download finishes.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public partial class UISetting : MainUI
{
	public Scrollbar bgmScroll;
	public Transform bgmBar;
	
	public Scrollbar soundEffectScroll;
	public Transform soundEffectBar;

    public Scrollbar flickSettingScroll;
    public Transform flickSettingBar;
    
    public Scrollbar flickScroll;
    public GameObject flickOpen;
    public GameObject flickClose;

    public Scrollbar notificationScroll;
    public GameObject notificationOpen;
    public GameObject notificationClose;

	public Button downloadingBtn;
	
	protected override void Awake()
	{
		base.Awake();
		titleString					= StringDefine.TITLE_SETTING;
	}
	
	public override void Show()
	{
		base.Show();

		//Load value from saved setting
        bgmScroll.value                 = GlobalData.GetInstance().gameSetting.bgmValue;
        soundEffectScroll.value         = GlobalData.GetInstance().gameSetting.sfxValue;
        flickScroll.value               = GlobalData.GetInstance().gameSetting.flickDisplay;
        notificationScroll.value        = GlobalData.GetInstance().gameSetting.notificationEnable;
        flickSettingScroll.value        = GlobalData.GetInstance().gameSetting.flickValue;

        //Update value from saved value
		updateBgmBar();
		updateSoundEffectBar();
		updateFlickText();
		updateNotificationText();
        updateFlickValueBar();
	}
	
	public override void Hide()
	{
		base.Hide();
    }
	
	public override void onClickBack()
	{
        uIController.PageShow(MainUIController.MainUIPage.MENU);
	}

	public void onBgmValueChange()
	{
        // The guard prevents a save and a click sound when the value did not actually move.
        if (GlobalData.GetInstance().gameSetting.bgmValue != bgmScroll.value)
        {
            updateBgmBar();

            GlobalData.GetInstance().gameSetting.bgmValue = bgmScroll.value;
            // Both volumes are passed each time, so the sound effect level is applied again along
            // with the music level.
            AudioController.GetInstance().UpdateAudioVolume(bgmScroll.value, soundEffectScroll.value);
            GlobalData.GetInstance().SaveGameSetting();

            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        }
	}

	public void onSoundEffectValueChange()
	{
        if (GlobalData.GetInstance().gameSetting.sfxValue != soundEffectScroll.value)
        {
            updateSoundEffectBar();

            GlobalData.GetInstance().gameSetting.sfxValue = soundEffectScroll.value;
            AudioController.GetInstance().UpdateAudioVolume(bgmScroll.value, soundEffectScroll.value);
            GlobalData.GetInstance().SaveGameSetting();

            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        }
	}

    public void onFlickSettingChange()
    {
        if (GlobalData.GetInstance().gameSetting.flickValue != flickSettingScroll.value)
        {
            updateFlickValueBar();

            GlobalData.GetInstance().gameSetting.flickValue = flickSettingScroll.value;
            GlobalData.GetInstance().SaveGameSetting();

            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        }
    }

	public void onFlickValueChange()
	{
		if(GlobalData.GetInstance().gameSetting.flickDisplay != flickScroll.value)
		{
            updateFlickText();

			GlobalData.GetInstance().gameSetting.flickDisplay = flickScroll.value;
			GlobalData.GetInstance().SaveGameSetting();
            
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		}
	}

	public void onNotificationValueChange()
	{
		if(GlobalData.GetInstance().gameSetting.notificationEnable != notificationScroll.value)
		{
			updateNotificationText();

			GlobalData.GetInstance().gameSetting.notificationEnable = notificationScroll.value;
			GlobalData.GetInstance().SaveGameSetting();

            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		}
	}

	public void onClickDownload()
	{
		// The button stays disabled until DownloadAllAsset or FinishedDownload turns it back on,
		// so it cannot be clicked again while a request is pending.
		downloadingBtn.interactable = false;
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

		// The listener is bound by the method name string, so renaming DownloadAllAsset stops the
		// reply from reaching it; it is registered before the request so the reply can be caught.
		EventManager.GetInstance().addEventListener(ServerEvent.DOWNLOAD_ALL, gameObject, "DownloadAllAsset");
		ServerConnection.GetInstance().DownloadAll();
	}

	public void DownloadAllAsset(ServerEvent e)
	{
		if(e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			// HandleDLC reports whether new assets exist; the button stays disabled only while
			// that download runs, and FinishedDownload enables it again.
			bool newAssetFound = UIController.getInstance().HandleDLC();
			downloadingBtn.interactable = !newAssetFound;
			if(newAssetFound)	
				AssetBundleController.GetInstance().StartDownload(true, FinishedDownload );
			else	
				UIController.getInstance().showAlertPopup( StringDefine.NOTHING_TO_DOWNLOAD_POPUP, StringDefine.OK, (UIAlertPopup.AlertPopupButtonCallback)null );
		
		}
		else
        {
            downloadingBtn.interactable = true;
            UIController.getInstance().showErrorPopup(e.error);
        }
			
	}

	public void FinishedDownload(bool UIFuseEQSuccess)
	{
        // The success flag is not read: the button is enabled again and the completion popup shown
        // whatever the outcome.
        downloadingBtn.interactable = true;
        UIController.getInstance().hideDownloading();
		UIController.getInstance().showAlertPopup( StringDefine.DOWNLOAD_COMPLETED_POPUP, StringDefine.OK, (UIAlertPopup.AlertPopupButtonCallback)null );
	}
	
	private void updateBgmBar()
	{
		// Stretches the bar horizontally by the scrollbar value in 0..1; for example, 0.3 gives a
		// bar 30% of its full width.
		bgmBar.localScale = new Vector3(bgmScroll.value, 1f, 1f);
	}
	
	private void updateSoundEffectBar()
	{
        soundEffectBar.localScale = new Vector3(soundEffectScroll.value, 1f, 1f);
	}

    private void updateFlickValueBar()
    {
        flickSettingBar.localScale = new Vector3(flickSettingScroll.value, 1f, 1f);
    }

    private void updateFlickText()
    {
        // The scrollbar acts as a switch split at 0.5: 0.5 or more shows the on object, anything
        // lower shows the off object, so exactly one of the two is active.
        flickOpen.SetActive(flickScroll.value >= 0.5f);
        flickClose.SetActive(flickScroll.value < 0.5f);
    }

	private void updateNotificationText()
	{
        notificationOpen.SetActive(notificationScroll.value >= 0.5f);
        notificationClose.SetActive(notificationScroll.value < 0.5f);
	}
}
