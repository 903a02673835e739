/*
 * Tutorial browser with two pages. Awake loads the tutorial JSON and groups its entries by area
 * and then by category. Show places one button per area on page 1. Picking an area fills page 2
 * with category slots and sizes the scroll content. Picking a title opens a shared tutorial
 * overlay that is created on first use. The page field records which page is showing, so back goes
 * from page 2 to page 1 and from page 1 to the main menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITutorial : MainUI {
    private const float GROUP_Y = 236.5f;
    private const float GROUP_H = -100f;
    private const float SLOT_Y = -479.15f;

    public GameObject page1;
    public GameObject page2;
    public List<TutorialSlot> areaList;
    public List<TutorialSlot> catList;
    public Text page2Title;
    public RectTransform scrollContent;
    public TheFirst_Resources tutorialResources;
    
    private int page = 0;
    private string currentArea;
    /// <summary>
    /// Maps area to category to entries, and each list keeps the order of the JSON file.
    /// </summary>
    private Dictionary<string, Dictionary<string, List<TutorialData>>> tutorDict;

    private TheFirstContent theTutorScript;

    protected override void Awake() {
        base.Awake();

        titleString = StringDefine.TITLE_TUTORIAL;

        string js = AssetBundleController.GetInstance().GetJSText("tutorial");
        JSONObject jo = new JSONObject(js);

        tutorDict = new Dictionary<string, Dictionary<string, List<TutorialData>>>();
        foreach (JSONObject tutorialJo in jo.list) {
            TutorialData newTut = TutorialData.Parse(tutorialJo);

            // Areas and categories are created the first time they appear, so every entry lands in
            // exactly one list.
            if (!tutorDict.ContainsKey(newTut.area)) {
                tutorDict.Add(newTut.area, new Dictionary<string, List<TutorialData>>());
            }
            if (!tutorDict[newTut.area].ContainsKey(newTut.cate)) {
                tutorDict[newTut.area].Add(newTut.cate, new List<TutorialData>());
            }
            tutorDict[newTut.area][newTut.cate].Add(newTut);
        }
    }

    public override void Show() {
        base.Show();

        int groupNum = tutorDict.Count;
        List<string> areaKeys = new List<string>(tutorDict.Keys);
        for (int i = 0; i < groupNum; i++) {
            // areaList[0] serves as the template, so the list must never be empty. Clones go under
            // the same parent, and their scale is reset to 1 after reparenting.
            if (i >= areaList.Count) {
                TutorialSlot newTutSlot = Instantiate<TutorialSlot>(areaList[0]);
                newTutSlot.transform.SetParent(areaList[0].transform.parent);
                newTutSlot.transform.localScale = new Vector3(1, 1, 1);
                areaList.Add(newTutSlot);
            }
            // Areas are stacked 100 units apart, starting at 236.5. For example, the third area
            // (i=2) sits at y=36.5.
            areaList[i].transform.localPosition = new Vector3(0, GROUP_Y + i * GROUP_H, 0);
            areaList[i].transform.GetChild(0).GetComponent<Text>().text = areaKeys[i];
            areaList[i].area = areaKeys[i];
        }

        showPage1();
    }
    
    public override void Hide() {
        // The menu scroll is hidden before the base Hide runs.
        uIController.hideMenuScroll();
        base.Hide();
    }

    public override void onClickBack() {
        if (page == 0) {
            uIController.PageShow(MainUIController.MainUIPage.MENU, true);
        } else {
            showPage1();
        }
    }

    private void showPage1() {
        page1.SetActive(true);
        page2.SetActive(false);
        page = 0;
    }

    private void showPage2() {
        setupPage2();
        page1.SetActive(false);
        page2.SetActive(true);
        page = 1;
    }

    private void setupPage2() {
        // currentArea must already be set, which onClickGroupButton does before it calls
        // showPage2.
        int catNum = tutorDict[currentArea].Count;
        List<string> catKeys = new List<string>(tutorDict[currentArea].Keys);
        
        // Every slot is hidden first, so slots left over from an area with more categories stay
        // hidden.
        foreach (TutorialSlot tutSlot in catList) {
            tutSlot.gameObject.SetActive(false);
        }

        page2Title.text = currentArea;

        float targetY = SLOT_Y;
        float totalH = 0;
        for (int i = 0; i < catNum; i++) {
            if (i >= catList.Count) {
                TutorialSlot newTutSlot = Instantiate<TutorialSlot>(catList[0]);
                newTutSlot.transform.SetParent(catList[0].transform.parent);
                newTutSlot.transform.localScale = new Vector3(1, 1, 1);
                catList.Add(newTutSlot);
            }

            // setup returns the slot's height, and the next slot starts that height plus 30 lower.
            // For example, a first slot of height 200 at -479.15 puts the second slot at -709.15.
            float slotH = catList[i].setup(catKeys[i], tutorDict[currentArea][catKeys[i]]);
            totalH += slotH;
            
            catList[i].transform.localPosition = new Vector3(catList[i].transform.localPosition.x, targetY, 0);
            catList[i].gameObject.SetActive(true);
            targetY -= (slotH + 30);
        }

        // The content height is the sum of the slot heights plus 800, with a minimum of 1214. For
        // example, two slots of 150 give 1100, which is raised to 1214.
        totalH += 800;
        if (totalH < 1214) {
            totalH = 1214;
        }
        scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, totalH);
    }

    public void onClickGroupButton(string area) {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        currentArea = area;
        showPage2();
    }

    public void onClickTitleButton(TutorialData tutorialData) {
        // The overlay is loaded from Resources only once. It is placed under the UI controller at
        // z -10, and its dialogue canvas is bound to the UI camera. Later calls reuse it.
        if(theTutorScript == null)
        {
            GameObject theTutor = (GameObject)Instantiate(Resources.Load("TheFirstContent/TheFirst_MagicCircleCD", typeof(GameObject)));
            theTutorScript = theTutor.GetComponent<TheFirstContent>();

            theTutorScript.transform.SetParent(uIController.transform);
            theTutorScript.transform.localPosition = new Vector3(0f, 0f, -10f);
            theTutorScript.Dialogue.GetComponent<Canvas>().worldCamera = uIController.mCamera;
        }
        
        // The resources and close callback are set again on every click, before the chosen
        // tutorial is added.
        theTutorScript.SetTutorials(tutorialResources.resouces, theFirstContentCallback);
        theTutorScript.AddTutorial(tutorialData);
        theTutorScript.gameObject.SetActive(true);
    }

    /// <summary>
    /// Closing only hides the overlay, so the next title click reuses the same instance.
    /// </summary>
    public void theFirstContentCallback() {
        theTutorScript.gameObject.SetActive(false);
    }
}
