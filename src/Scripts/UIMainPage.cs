/*
 * Main hub page. Each show resets the last zoomed view, refreshes the gift box mark and starts the
 * menu music and tutorial. It also finds the world 2 chapter whose explorer search ends soonest,
 * to drive a countdown panel. Buttons switch pages through the main UI controller; the camp, map
 * and castle buttons first start a zoom on the camp. The fox button starts a chain: a character
 * profile download, retried until it succeeds, then a shop sync whose event opens the special
 * shop.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIMainPage : MainUI
{
    public Button boxButton;
    public MainCamp mainCamp;    
    public GameObject searchGroup;
    public tk2dTextMesh searchTimerLabel;
    public Text searchingLabel;
    public GameObject searchSuccessText;
    public GameObject boxLetter;
    public tk2dTextMesh boxLabel;
    public GameObject content;

    /// <summary>
    /// Last transform zoomed by SelectAnimation; Show puts its scale back to 1 so the page is not
    /// left zoomed in.
    /// </summary>
    private RectTransform currentTransform;
    private TimerComponent timer;
    private List<GiftData> giftList;
    private MainUIController mainUIController;
    
    protected override void Awake()
    {
        base.Awake();
        
        mainUIController = UIController.getInstance() as MainUIController;
    }
    
    public override void Show()
    {
        if (currentTransform != null)
        {
            currentTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        this.updateBox();
        this.mainUIController.playTutorial();

        AudioController.PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick Main UI Music", true, 0, AudioController.Layer.MenuMusic);
        
        List<ChapterStaticInfo> chapters = ServerConnection.GetInstance().GetWorld(2).chapters;
        
        // Keeps the chapter with explorer info and the smallest endDate, and ties keep the earlier
        // chapter. Example: end dates 500, 300 and 400 pick the second chapter.
        ChapterStaticInfo searchData = null;
        foreach (ChapterStaticInfo chapterData in chapters)
        {
            if (chapterData.explorerInfo != null)
            {
                if (searchData == null) 
                {
                    searchData = chapterData;
                }
                else 
                {
                    if (chapterData.explorerInfo.endDate < searchData.explorerInfo.endDate)
                    {
                        searchData = chapterData;
                    }
                }
            }
        }    
        // If no chapter has explorer info, the search panel is hidden.
        if (searchData != null)
        {       
            this.setupSearch(searchData);
        }
        else
        {
            searchGroup.SetActive(false);
        }
        
        content.gameObject.SetActive(true);
    }
    
    public override void Hide()
    {
        content.gameObject.SetActive(false);
    }
    
    public override void onClickBack()
    {      
        this.uIController.askExitGame();
    }  
    
    public void updateBox()
    {
        giftList = ServerConnection.GetInstance().GetGiftList();
        // A null list hides both the letter and its label. Otherwise only the letter is toggled,
        // and it is shown when there is at least one gift.
        if (giftList != null)
        {
            boxLetter.SetActive((giftList.Count > 0));
        }
        else
        {
            boxLetter.SetActive(false);
            boxLabel.gameObject.SetActive(false);
        }
    }
    
    public void onClickBox()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_goft_box");
        
        this.mainUIController.PageShow(MainUIController.MainUIPage.GIFTBOX, true);
    }
    
    public void onClickCamp()
    {
        StartCoroutine(SelectAnimation(mainCamp.scrollRect.transform.GetComponent<RectTransform>(), 10.0f));
        // The zoom starts whatever happens, but the sound and tutorial step follow only when
        // PageShow reports that the page switch went through.
        bool ret = this.mainUIController.PageShow(MainUIController.MainUIPage.SELECTISLAND, true);
        if (ret)
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_camp_press");
            this.mainUIController.playTutorial();
        }
    }
    
    public void onClickMap()
    {
        if (this.mainUIController.selectedIslandId1 == -1)
        {
            // no island picked yet: the one the islands page starts on, the story world's last with stages
            ChapterStaticInfo island = ServerConnection.GetInstance().GetWorld((int)World.WorldID.STORY_MODE).chapters.FindLast(x => x.stage.Count > 0);
            this.mainUIController.selectedIslandId1 = island.id;
            this.mainUIController.selectedIslandId2 = island.hardId;
        }
        StartCoroutine(SelectAnimation(mainCamp.scrollRect.transform.GetComponent<RectTransform>(), 10.0f));
        bool ret = this.mainUIController.PageShow(MainUIController.MainUIPage.SELECTSTAGE, true);
        if (ret)
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_camp_press");
            this.mainUIController.playTutorial();
        }
    }
    
    public void onClickRanking()
    {
        // stageTitle is cleared only when the ranking page actually opened.
        bool ret = this.mainUIController.PageShow(MainUIController.MainUIPage.RANKING, true);
        if (ret) 
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/stage_island_select");  
            GlobalData.GetInstance().stageTitle = string.Empty;    
        }
    }
    
    public IEnumerator SelectAnimation(RectTransform obj, float scale)
    {
        // Stored before the first yield so Show can undo the zoom even if the coroutine is cut
        // short.
        this.currentTransform = obj;
        yield return 0;
        Vector3 fromScale = obj.localScale;

        float orifx, orify, orifz, curx, cury, curz, duration, time;
        orifx = fromScale.x;
        orify = fromScale.y;
        orifz = fromScale.z;
        curx = orifx;
        cury = orify;
        curz = orifz;
        time = 0;
        duration = 0.2f;

        // For 0.2 seconds, x and y grow linearly by up to 2 over their start value while z is
        // kept. Each frame uses the time before deltaTime is added. Example: from scale 1, at 0.1
        // seconds the scale is 1 + 0.1 / 0.2 * 2 = 2.
        while(time < duration)
        {
            yield return 0;
            obj.localScale = new Vector3(curx + time / duration * 2.0f, cury + time / duration * 2.0f, curz);
            time += Time.deltaTime;
        }
        // The last step jumps straight to the requested scale, 10 from every caller here, rather
        // than to the start value plus 2.
        obj.localScale = new Vector3(scale, scale, curz);
        yield break;
    }
    
    public void onClickCastle()
    {    
        GlobalData.GetInstance().stageTitle = string.Empty; 
        StartCoroutine(SelectAnimation(mainCamp.scrollRect.transform.GetComponent<RectTransform>(), 10.0f)); 
        this.mainUIController.PageShow(MainUIController.MainUIPage.SPECIALEVENT, true);
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_castle_press");
    }

    public void onClickFox()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_mystery_buyer");
        this.downloadFox();
    }
    
    private void downloadFox()
    {
        List<int> cardNoList = new List<int>();
        cardNoList.Add(268);
        ServerConnection.GetInstance().DownloadCharacterProfile(cardNoList, _goFox);
    }
    
    private void _goFox(bool isSuccess)
    {
        // A failed download starts another one, with no limit on attempts.
        if (!isSuccess)
        {
            this.downloadFox();
            return;
        }
        
        // The listener is added before GetShops so the sync result is caught; it is found by
        // method name, so syncShopCallback must keep its name.
        EventManager.GetInstance().addEventListener(ServerEvent.SYNC_SHOP.ToString(), this.gameObject, "syncShopCallback");
        ServerConnection.GetInstance().GetShops();             
    }
    
    public void syncShopCallback(ServerEvent e)
    {
        if (e.result == ServerEvent.ServerResultCode.SUCCESS)
        {            
            // The special shop opens only after a successful shop sync; a failure shows the server
            // error instead.
            if (this.mainUIController.PageShow(MainUIController.MainUIPage.SHOPSPECIAL, true)) {};
        }
        else
        {            
            mainUIController.showErrorPopup(e.error);
        }
    }
    
    public void onClickDog()
    {
        AudioController.Play("Sounds/SFX Master/ogg/Dialogue/character_dog_bark");
    }
    
    public void setupSearch(ChapterStaticInfo _info)
    {
        // Reuses the page's TimerComponent and adds one the first time. An existing timer is
        // disabled so a previous countdown stops before the new state is set.
        timer = this.GetComponent<TimerComponent>();
        if (timer == null) {
            timer = this.gameObject.AddComponent<TimerComponent>();
        }
        else {
            timer.enable = false;
        }    
        searchGroup.SetActive(true);
        if (checkEnd(_info))
        {
            setSearchEnd();
        }
        else 
        {
            setSearching(_info);
        }
    }
    
    public void setSearching(ChapterStaticInfo info)
    {
        searchGroup.SetActive(true);
        searchSuccessText.SetActive(false);
        searchTimerLabel.gameObject.SetActive(true);    
        searchingLabel.gameObject.SetActive(true);
        
        timer = this.GetComponent<TimerComponent>();
        if (timer == null) {
            timer = this.gameObject.AddComponent<TimerComponent>();
        }
        else {
            timer.enable = false;
        }    
        // The timer counts down to endDate, passes the remaining time in the HMMSS format to
        // setTimerLabel, and calls timerEndCallback when it runs out.
        timer.addTimer(setTimerLabel, info.explorerInfo.endDate, TimerController.TimeStringType.HMMSS, timerEndCallback);        
        // Started by name, so the string must match the method.
        StartCoroutine("searchTextAnim");
    }
    
    public void setSearchEnd()
    {
        searchGroup.SetActive(true);
        searchSuccessText.SetActive(true);
        searchTimerLabel.gameObject.SetActive(false);    
        searchingLabel.gameObject.SetActive(false);
    }
    
    public void setTimerLabel(string txt)
    {
        searchTimerLabel.text = txt;
    }
    
    public void timerEndCallback()
    {       
        // The timer is disabled first so it stops ticking before the panel switches to the ended
        // state.
        timer.enable = false;
        this.setSearchEnd();
    }
    
    private bool checkEnd(ChapterStaticInfo info)
    {
        if (info.explorerInfo != null)
        {
            // Only a time strictly later than endDate counts as ended; at exactly endDate the
            // countdown path is taken.
            return TimerController.getInstance().getCurrentTime() > info.explorerInfo.endDate;
        }
        else
        {
            return false;
        }
    }
    
    private IEnumerator searchTextAnim()
    {
        string _txt = StringDefine.SEARCH_ISLAND_SEARCHING;
        // Typewriter loop: it clears the label, adds one character every 0.07 seconds, then rests
        // 1.5 seconds and starts over. Example: a 10-character text takes 0.07 + 10 * 0.07 = 0.77
        // seconds to type before the pause.
        while(true)
        {
            string txt = string.Empty;
            searchingLabel.text = txt;
            yield return new WaitForSeconds(0.07f);
            for (int i = 0; i < _txt.Length; i++)
            {
                txt += _txt[i];
                searchingLabel.text = txt;
                yield return new WaitForSeconds(0.07f);
            }
            yield return new WaitForSeconds(1.5f);
        }
    }

    public void onClickPracticeModeButton()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/stage_island_select");  

        // Clears the selected world, chapters, stage, partner and story state so practice mode
        // starts with no stage context from the menu.
        GlobalData.GetInstance().currentIsHard = false;
        GlobalData.GetInstance().currentWorld = -1;
        GlobalData.GetInstance().currentChapter = -1;
        GlobalData.GetInstance().currentHardChapter = -1;
        GlobalData.GetInstance().currentStage = -1;
        GlobalData.GetInstance().partnerUserId = 0;
        GlobalData.GetInstance().finishedMatch = false;
        GlobalData.GetInstance().readingStoryChapter = -1;
        GlobalData.GetInstance().stageTitle = string.Empty;    
        AutoFade.LoadLevelAsync(ScreenId.PRACTICE_MODE, 0, 0, new Color(0.0f, 0.0f, 0.0f), false, null, true);
    }
}
