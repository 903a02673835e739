/*
 * Runs an animated gacha reveal and then displays the drawn heroes. SetUp must run before Show: it
 * stores the currency and draw list, builds one nut sprite and one hero slot per result, and
 * themes the scene for the currency. Show starts the music and the DropBean coroutine, which plays
 * the intro and then sets the step to WAITFOROPEN. Update then lets the player drag the mouth
 * down; releasing far enough starts the eating animation and showResult, which hands off to
 * continueShowResult. That coroutine reveals slots one at a time and pauses for each new hero
 * until closeNewCharCallback resumes it. The gachaStep field gates input and records progress
 * through these stages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class GachaController : MainUI
{
    /// <summary>
    /// Stages of the reveal. Update reads input only in WAITFOROPEN; the other values mark progress
    /// for the coroutines and callbacks.
    /// </summary>
    private enum GachaStep
    {
        START,
        WAITFORTOUCH,
        DROP,
        WAITFOROPEN,
        EATING,
        SHOWRESULT,
        SHOWNEWCHAR,
        SHOWNEWCHAREND,
        SHOWED
    }
    /// <summary>
    /// Root of the gacha scene. It is enabled in startGacha and disabled in Hide.
    /// </summary>
    [SerializeField] public GameObject content;
    [SerializeField] public Camera mCamera;
    [SerializeField] public Animation bean;
    /// <summary>
    /// Two background patterns indexed by iGachaType. DropBean shows only the one for the current
    /// currency.
    /// </summary>
    [SerializeField] public List<GameObject> pattern;
    [SerializeField] public Animation eyes1;
    /// <summary>
    /// Second eye layers indexed by iGachaType. reset makes both invisible and inactive, and
    /// DropBean activates one.
    /// </summary>
    [SerializeField] public List<Animation> eyes2;
    [SerializeField] public GameObject hand;
    [SerializeField] public Animation tree;
    [SerializeField] public Animation mouth;
    [SerializeField] public Animation treeTop;
    /// <summary>
    /// Parent whose x and y scale grows from RESULT_START_SCALE to RESULT_END_SCALE as the mouth
    /// opens. It carries the whole nut group.
    /// </summary>
    [SerializeField] public Animation nutScaleParent;
    /// <summary>
    /// Holds the nut prefab instance built by SetUp. Its first count children are the nuts, and a
    /// new SetUp destroys the old one.
    /// </summary>
    [SerializeField] public Transform nutParent;
    [SerializeField] public List<SpriteRenderer> bottomLeaf;
    /// <summary>
    /// Renderers of the current nuts, filled by SetUp after reset clears the list. Update tints and
    /// animates each renderer together.
    /// </summary>
    [SerializeField] public List<SpriteRenderer> nutList;
    /// <summary>
    /// Three nut sprites: index 0 for rarity 1–2, 1 for rarity 3, 2 for rarity 4–5. See
    /// getResultSprite.
    /// </summary>
    [SerializeField] public List<Sprite> resultSprite;
    [SerializeField] public GameObject breakFx;
    [SerializeField] public GameObject light;

    /// <summary>
    /// Each themed list below holds two entries, indexed by iGachaType: 0 for PAL and 1 for any
    /// other currency.
    /// </summary>
    [SerializeField] public List<Sprite> beanSprite;
    [SerializeField] public List<Sprite> bg1Sprite;
    [SerializeField] public List<Sprite> bg2Sprite;
    [SerializeField] public List<Sprite> leaf1Sprite;
    [SerializeField] public List<Sprite> leaf2Sprite;
    [SerializeField] public List<Sprite> leaf3Sprite;
    [SerializeField] public List<Sprite> mouthSprite;
    [SerializeField] public List<Sprite> treeSprite;
    [SerializeField] public List<Sprite> bottomLeafSprite;

    [SerializeField] public SpriteRenderer beanSR;
    [SerializeField] public List<SpriteRenderer> bg1SR;
    [SerializeField] public List<SpriteRenderer> bg2SR;
    [SerializeField] public SpriteRenderer leaf1SR;
    [SerializeField] public SpriteRenderer leaf2SR;
    [SerializeField] public SpriteRenderer leaf3SR;
    [SerializeField] public Transform resultPage;
    /// <summary>
    /// Result slots laid out on a 6-column grid. SetUp clones slot 0 when more slots are needed,
    /// and the list is never shortened, so later draws reuse the extra slots.
    /// </summary>
    [SerializeField] public List<HeroSlot> heroSlotList;
    /// <summary>
    /// Up to three break particle systems. showResult turns on the first always, the second only
    /// when count &gt; 5, and the third only when count &gt; 10.
    /// </summary>
    [SerializeField] public List<Transform> nutBreakParticleList;
    [SerializeField] public List<Transform> currencyEffect;
    /// <summary>
    /// Eye effects shown while dragging with DIAMOND. friendEyeEffect is used for every other
    /// currency.
    /// </summary>
    [SerializeField] public List<Transform> currencyEyeEffect;
    [SerializeField] public List<Transform> friendEyeEffect;
    [SerializeField] public Button okButton;
    /// <summary>
    /// Particle textures per rarity band, chosen in SetUp in the same 1–2, 3, 4–5 order as
    /// resultSprite.
    /// </summary>
    [SerializeField] public List<Texture> nutTexture;
    [SerializeField] public Text resultLabel;
    
    //===============State================
    private GachaStep gachaStep;

    /// <summary>
    /// Touch position in world space when the current drag began. Vector2.zero means no drag is in
    /// progress.
    /// </summary>
    private Vector2 startTouchPos = Vector2.zero;

    //===============Config================
    private MainUIController mainUIController;

    /// <summary>
    /// Mouth rest and fully open positions. They are set in Awake, and their y difference is
    /// mouthOpenDist (about 4.0358 world units).
    /// </summary>
    private Vector3 mouthStartPos ;

    private Vector3 mouthEndPos ;

    private float mouthOpenDist ;

    private const string NUT_PREFAB_PATH = "Prefabs/UI/MainUI/GachaNut/GachaNut";

    private UserDefine.CurrencyType currencyType;

    /// <summary>
    /// 0 when the currency is PAL and 1 otherwise. It indexes every two-entry themed list.
    /// </summary>
    private int iGachaType;

    private List<GachaData> gachaData;

    /// <summary>
    /// Number of draws, copied from gachaData.Count in SetUp. Loops over slots and nuts stop here
    /// instead of at the list lengths.
    /// </summary>
    private int count;

    /// <summary>
    /// Index of the slot continueShowResult is revealing. It is advanced past a new hero by
    /// closeNewCharCallback so the reveal can resume.
    /// </summary>
    private int showResultIndex = 0;

    /// <summary>
    /// Nut group scale while the mouth is closed and when it is fully open.
    /// </summary>
    private const float RESULT_START_SCALE = 0.8f;

    private const float RESULT_END_SCALE = 1f;

    /// <summary>
    /// Seconds for a full-distance mouth tween. Partial moves scale this by the fraction of
    /// mouthOpenDist covered.
    /// </summary>
    private const float MOUTH_ANIM_TIME = 0.5f;

    /// <summary>
    /// Fraction of mouthOpenDist the drag must exceed on release to commit. With a distance of
    /// 4.0358, that is about 1.614 world units.
    /// </summary>
    private const float START_SHOW_RESULT = 0.4f;

    /// <summary>
    /// Slot grid origin and cell size in local units. The negative height makes each new row lie
    /// lower.
    /// </summary>
    private const float ICON_X = -225.8f;

    private const float ICON_Y = -3.8f;

    private const float ICON_W = 90.32f;

    private const float ICON_H = -90.5f;

    /// <summary>
    /// Opening fraction below which the nuts stay black and at the start scale. Above it, both ramp
    /// linearly to full.
    /// </summary>
    private const float RESULT_START_CHANGE_COLOR = 0.5f;

    /// <summary>
    /// Star layout values. Nothing in this class reads them.
    /// </summary>
    private const float STAR_POS_X = 0;

    private const float STAR_POS_Y = 4.92f;

    private const float STAR_POS_Z = -0.1f;

    private const float STAR_WIDTH = 1.44f;

    /// <summary>
    /// The mouth follows the drag in this many discrete notches across mouthOpenDist, with one
    /// notch of about 0.40358 units.
    /// </summary>
    private const int OPEN_MOUTH_STEP = 10;

    /// <summary>
    /// Last notch reached while dragging. It starts at -99, which no notch index can equal, so the
    /// first notch always plays a sound.
    /// </summary>
    private int mouthStepIndex = -99;

    //=============instance=====================
    private static GachaController instance;

    public static GachaController getInstance()
    {
        return instance;
    }

    /// <summary>
    /// Registers the singleton, fixes the mouth's rest and open positions, and adapts the
    /// orthographic size via BattleFieldCamera.Resize. Each slot button is given this camera as its
    /// view camera for touch hits.
    /// </summary>
    void Awake()
    {
        instance = this;

        mouthStartPos = new Vector3(0.12f, -4.6865f, 0.33473f);

        mouthEndPos = new Vector3(0.12f, -8.7223f, 0.33473f);

        mouthOpenDist = mouthStartPos.y - mouthEndPos.y;

        mCamera.orthographicSize = BattleFieldCamera.Resize(mCamera.orthographicSize);
        mainUIController = UIController.getInstance() as MainUIController;

        foreach (HeroSlot slot in heroSlotList)
        {
            slot.button.viewCamera = mCamera;
        }
    }

    /// <summary>
    /// Prepares the scene for one draw. gachaData must hold at least one entry, and each rarity
    /// should be 1–5; other values give a null nut sprite and leave the particle textures
    /// unchanged. The nut prefab path ends with the count, so "GachaNut" plus 10 is loaded for ten
    /// draws, and that prefab must have at least count children.
    /// </summary>
    public void SetUp(UserDefine.CurrencyType currencyType, List<GachaData> gachaData)
    {
        this.currencyType = currencyType;

        this.gachaData = gachaData;
        this.count = gachaData.Count;

        if (nutParent != null)
        {
            // Discard the previous draw's nuts before reset clears nutList, so no stale renderers
            // remain.
            GameObject.Destroy(nutParent.gameObject);
        }

        reset();

        nutParent = GameObject.Instantiate<Transform>(Common.GetResources(NUT_PREFAB_PATH + count));
        nutParent.SetParent(nutScaleParent.transform);
        nutParent.localPosition = new Vector3(0, 0, 0);
        nutParent.localScale = new Vector3(1f, 1f, 1f);

        resultLabel.text = string.Format(StringDefine.GACHA_RESULT_TEXT, count);

        //add icon
        for (int i = 0; i < count; i++)
        {
            if (i >= heroSlotList.Count)
            {
                // Extra slots are cloned from slot 0 under the same parent and scale, so a 12-draw
                // needs two clones when six slots exist.
                HeroSlot newSlot = (HeroSlot)GameObject.Instantiate(heroSlotList[0]);
                newSlot.transform.SetParent(heroSlotList[0].transform.parent);
                newSlot.transform.localScale = heroSlotList[0].transform.localScale;
                heroSlotList.Add(newSlot);
            }

            // Six slots per row. For i = 7: column 1 and row 1, giving x = -225.8 + 90.32 =
            // -135.48 and y = -3.8 - 90.5 = -94.3.
            Vector3 offset = new Vector3(ICON_X + ICON_W * (i % 6), ICON_Y + ICON_H * (i / 6), 0);
            heroSlotList[i].transform.localPosition = offset;

            heroSlotList[i].charIcon.sprite = UIResource.GetHeroIconSprite(gachaData[i].heroInfo.cardNo);
            heroSlotList[i].bg.sprite = UIResource.GetRankBgSprite(gachaData[i].heroInfo.rarity);
            heroSlotList[i].elementIcon.sprite = UIResource.GetElementIconSprite(gachaData[i].heroInfo.element);
            heroSlotList[i].starLabel.text = UIResource.getStarText(gachaData[i].heroInfo.rarity);
            heroSlotList[i].FavIcon.gameObject.SetActive(gachaData[i].isNew);
        }

        for (int i = 0; i < count; i++)
        {
            Transform t = nutParent.GetChild(i);
            SpriteRenderer r = t.GetComponent<SpriteRenderer>();
            r.sprite = getResultSprite(gachaData[i].heroInfo.rarity);
            // Nuts start black. Dragging the mouth open brightens their RGB toward white.
            r.color = new Color(0, 0, 0);

            nutList.Add(r);
        }

        //計算嘴巴啃開效果顏色
        bool has12Star = false;
        bool has3Star = false;
        bool has45Star = false;
        // Records which rarity bands appear. Rarity values outside 1–5 set no flag.
        foreach (GachaData data in gachaData)
        {
            switch (data.heroInfo.rarity)
            {
                case 1:
                case 2:
                    has12Star = true; break;
                case 3:
                    has3Star = true; break;
                case 4:
                case 5:
                    has45Star = true; break;
            }
        }

        // The else-if chain gives the lowest band present priority. A draw with any 1–2 star uses
        // texture 0 on all three particle systems; otherwise any 3 star uses texture 1; otherwise
        // texture 2.
        if (has12Star)
        {
            nutBreakParticleList[0].GetComponent<Renderer>().material.mainTexture = nutTexture[0];
            nutBreakParticleList[1].GetComponent<Renderer>().material.mainTexture = nutTexture[0];
            nutBreakParticleList[2].GetComponent<Renderer>().material.mainTexture = nutTexture[0];
        }
        else if (has3Star)
        {
            if (!has12Star)
            {
                nutBreakParticleList[0].GetComponent<Renderer>().material.mainTexture = nutTexture[1];
            }
            nutBreakParticleList[1].GetComponent<Renderer>().material.mainTexture = nutTexture[1];
            nutBreakParticleList[2].GetComponent<Renderer>().material.mainTexture = nutTexture[1];
        }
        else if(has45Star)
        {
            if (!has12Star && !has3Star)
            {
                nutBreakParticleList[0].GetComponent<Renderer>().material.mainTexture = nutTexture[2];
            }
            if (!has3Star)
            {
                nutBreakParticleList[1].GetComponent<Renderer>().material.mainTexture = nutTexture[2];
            }
            nutBreakParticleList[2].GetComponent<Renderer>().material.mainTexture = nutTexture[2];
        }

        // Every currency other than PAL uses the second sprite of each themed pair.
        iGachaType = (currencyType == UserDefine.CurrencyType.PAL) ? 0 : 1;
        beanSR.sprite = beanSprite[iGachaType];
        foreach (SpriteRenderer renderer in bg1SR) { renderer.sprite = bg1Sprite[iGachaType]; }
        foreach (SpriteRenderer renderer in bg2SR) { renderer.sprite = bg2Sprite[iGachaType]; }
        leaf1SR.sprite = leaf1Sprite[iGachaType]; leaf2SR.sprite = leaf2Sprite[iGachaType]; leaf3SR.sprite = leaf3Sprite[iGachaType];
        mouth.GetComponent<SpriteRenderer>().sprite = mouthSprite[iGachaType];
        tree.GetComponent<SpriteRenderer>().sprite = treeSprite[iGachaType];
        foreach (SpriteRenderer renderer in bottomLeaf) { renderer.sprite = bottomLeafSprite[iGachaType]; }

        foreach (Transform t in currencyEffect)
        {
            // The currency effects are shown only for DIAMOND draws.
            t.gameObject.SetActive(currencyType == UserDefine.CurrencyType.DIAMOND);
        }
    }

    /// <summary>
    /// Plays the tree music and a bird ambience on channels 0 and 1, hides the player info bar, and
    /// starts the sequence.
    /// </summary>
    public override void Show()
    {
        AudioController.PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick Tree Lottery Music", true, 0f, 0);
        AudioController.PlayBGM("Sounds/SFX Master/ogg/UI/Gacha/background_bird_ambience", true, 0f, 1);

        mainUIController.HidePlayerInfo(true, true);

        startGacha();
    }

    /// <summary>
    /// Returns every reveal element to its hidden or closed look and empties nutList. SetUp calls
    /// it before building the new nuts so the list only holds this draw's renderers.
    /// </summary>
    private void reset()
    {
        pattern[0].SetActive(false);
        pattern[1].SetActive(false);

        breakFx.SetActive(false);
        foreach (Transform trans in nutBreakParticleList)
        {
            trans.gameObject.SetActive(false);
        }

        hand.SetActive(false);

        resultPage.gameObject.SetActive(false);

        light.SetActive(true);

        // Both second eye layers become fully transparent white. DropBean later activates one.
        eyes2[0].GetComponent<SpriteRenderer>().color = new Color(1f, 1f ,1f ,0);
        eyes2[1].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0);

        // The first eyes start squashed to 0.375 of their height until eye_open plays.
        eyes1.transform.localScale = new Vector3(1f, 0.375f, 1f);

        treeTop.gameObject.SetActive(false);

        eyes2[0].gameObject.SetActive(false);
        eyes2[1].gameObject.SetActive(false);
        foreach (HeroSlot slot in heroSlotList)
        {
            slot.gameObject.SetActive(false);
        }
        nutList.Clear();

        foreach (Transform eyeEffect in currencyEyeEffect)
        {
            eyeEffect.gameObject.SetActive(false);
        }
        foreach (Transform eyeEffect in friendEyeEffect)
        {
            eyeEffect.gameObject.SetActive(false);
        }

        okButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restores the player info bar and hides the scene. Running coroutines are not stopped here.
    /// </summary>
    public override void Hide()
    {
        mainUIController.ShowPlayerInfo(true, true ,true);
        content.SetActive(false);
    }

    /// <summary>
    /// Places the camera high above the tree and starts the bean shake. It then hands timing to
    /// DropBean; Update ignores touches until DropBean sets WAITFOROPEN.
    /// </summary>
    private void startGacha()
    {
        mCamera.enabled = true;
        gachaStep = GachaStep.WAITFORTOUCH;

        mCamera.transform.localPosition = new Vector3(0, 13f, -10f);

        content.SetActive(true);

        bean.Play("beanShake");

        StartCoroutine(DropBean());
    }

    /// <summary>
    /// Drives the mouth drag, and only while the step is WAITFOROPEN with exactly one touch. The
    /// first frame of a touch starts a drag if it lands in the box; later frames move the mouth in
    /// notches; release either commits to eating or tweens back.
    /// </summary>
    private void Update()
    {
        if (gachaStep != GachaStep.WAITFORTOUCH && gachaStep != GachaStep.WAITFOROPEN) return;

        if (Common.GetTouchCount() == 1 && gachaStep == GachaStep.WAITFOROPEN)
        {
            Vector2 touchPos = Common.GetTouchPosition(0);
            // Converted to world units so the hit box and drag distance match the mouth's
            // coordinates.
            touchPos = mCamera.ScreenToWorldPoint(touchPos);
            if (startTouchPos == Vector2.zero)
            {
                // Any touch hides the hint hand and stops the tree animation, even one outside the
                // box.
                hand.SetActive(false);
                if (tree.GetComponent<Animation>().isPlaying) tree.GetComponent<Animation>().Stop();
                // Drags only start inside x (-4.5, 4.5) and y (-4, 2) in world space. A touch
                // outside leaves startTouchPos at zero, so the next frame tests again.
                if (touchPos.x > -4.5f && touchPos.x < 4.5f && touchPos.y > -4f && touchPos.y < 2f)
                {
                    startTouchPos = touchPos;

                    // A tween from an earlier release may still be running. Stopping it lets the
                    // new drag control the mouth, scale and tint directly.
                    if (mouth.GetComponent<Animation>().isPlaying)
                    {
                        mouth.GetComponent<Animation>().Stop();
                        nutScaleParent.GetComponent<Animation>().Stop();
                        foreach (SpriteRenderer renderer in nutList)
                        {
                            renderer.GetComponent<Animation>().Stop();
                        }
                    }

                    if (currencyType == UserDefine.CurrencyType.DIAMOND)
                    {
                        foreach (Transform eyeEffect in currencyEyeEffect)
                        {
                            eyeEffect.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        foreach (Transform eyeEffect in friendEyeEffect)
                        {
                            eyeEffect.gameObject.SetActive(true);
                        }
                    }
                }
            }
            else
            {
                // A positive offset means the finger moved down, which opens the mouth.
                float offset = startTouchPos.y - touchPos.y;

                if (Common.IsTouchUp(-1))
                {
                    float newY = 0, newScale = 0, alphaValue = 0;
                    // Commit when the drag exceeds 40% of the full opening. Otherwise the mouth
                    // snaps back closed and the eye effects are hidden.
                    if (offset > mouthOpenDist * START_SHOW_RESULT)
                    {
                        gachaStep = GachaStep.EATING;
                        newY = mouthEndPos.y;
                        newScale = RESULT_END_SCALE;
                        alphaValue = 1;

                        AudioController.Play("Sounds/SFX Master/ogg/UI/Gacha/tree_mouth_slide_down");
                        AudioController.Play("Sounds/SFX Master/ogg/UI/Gacha/tree_mouth_pushes_up", .75f);
                    }
                    else
                    {
                        newY = mouthStartPos.y;
                        newScale = RESULT_START_SCALE;
                        alphaValue = 0;

                        if (currencyType == UserDefine.CurrencyType.DIAMOND)
                        {
                            foreach (Transform eyeEffect in currencyEyeEffect)
                            {
                                eyeEffect.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            foreach (Transform eyeEffect in friendEyeEffect)
                            {
                                eyeEffect.gameObject.SetActive(false);
                            }
                        }
                    }
                    // Clearing the drag start lets the next touch begin a new drag.
                    startTouchPos = Vector2.zero;

                    float oldY = mouth.transform.localPosition.y;
                    float oldScale = nutScaleParent.transform.localScale.x;
                    // The red channel stands for the nuts' current brightness, because all three
                    // channels are always set equal.
                    float oldAlphaValue = nutList[0].color.r;

                    // Tween time is proportional to the distance left. Releasing at y = -6.7 to
                    // open fully gives (-6.7 + 8.7223) / 4.0358 × 0.5 ≈ 0.25 s. When closing, the
                    // value is negative and is made positive.
                    float changeTime = (oldY- newY) / mouthOpenDist * MOUTH_ANIM_TIME;
                    float totalMouthAnimTime = changeTime;
                    changeTime = (changeTime < 0) ? -changeTime : changeTime;

                    AnimationCurve animXCurve = new AnimationCurve();
                    AnimationCurve animYCurve = new AnimationCurve();
                    AnimationCurve animZCurve = new AnimationCurve();
                    animXCurve.AddKey(0f, 0.12f);
                    animXCurve.AddKey(changeTime, 0.12f);
                    animYCurve.AddKey(0f, oldY);
                    animYCurve.AddKey(changeTime, newY);
                    animZCurve.AddKey(0f, 0.33473f);
                    animZCurve.AddKey(changeTime, 0.33473f);

                    // When eating, the mouth holds open for 1 s and then jumps back to rest within
                    // 0.1 s. showResult receives this total so its effects start after the mouth
                    // closes.
                    if (gachaStep == GachaStep.EATING)
                    {
                        float waitTime = 1f;
                        totalMouthAnimTime += waitTime;
                        animXCurve.AddKey(totalMouthAnimTime, 0.12f);
                        animYCurve.AddKey(totalMouthAnimTime, newY);
                        animZCurve.AddKey(totalMouthAnimTime, 0.33473f);

                        float delayTime = 0.1f;

                        totalMouthAnimTime += delayTime;
                        animXCurve.AddKey(totalMouthAnimTime, 0.12f);
                        animYCurve.AddKey(totalMouthAnimTime, mouthStartPos.y);
                        animZCurve.AddKey(totalMouthAnimTime, 0.33473f);
                        StartCoroutine(showResult(totalMouthAnimTime));
                    }

                    // A legacy clip built at runtime under the name "anim". It tweens the mouth's
                    // local position; only y changes.
                    AnimationClip anim = new AnimationClip();
                    anim.legacy = true;
                    anim.SetCurve(string.Empty, typeof(Transform), "localPosition.x", animXCurve);
                    anim.SetCurve(string.Empty, typeof(Transform), "localPosition.y", animYCurve);
                    anim.SetCurve(string.Empty, typeof(Transform), "localPosition.z", animZCurve);
                    mouth.GetComponent<Animation>().AddClip(anim, "anim");
                    mouth.GetComponent<Animation>().Play("anim");

                    {
                        Animation scaleAnim = nutScaleParent.GetComponent<Animation>();

                        // The scale tween uses the X curve for both x and y and keeps z at 1,
                        // matching the uniform scaling done while dragging.
                        AnimationCurve _scaleAnimXCurve = new AnimationCurve();
                        AnimationCurve _scaleAnimYCurve = new AnimationCurve();
                        _scaleAnimXCurve.AddKey(0f, oldScale);
                        _scaleAnimXCurve.AddKey(changeTime, newScale);
                        _scaleAnimYCurve.AddKey(0f, 1f);
                        _scaleAnimYCurve.AddKey(changeTime, 1f);

                        AnimationClip scaleAnimationClip = new AnimationClip();
                        scaleAnimationClip.legacy = true;
                        scaleAnimationClip.SetCurve(string.Empty, typeof(Transform), "localScale.x", _scaleAnimXCurve);
                        scaleAnimationClip.SetCurve(string.Empty, typeof(Transform), "localScale.y", _scaleAnimXCurve);
                        scaleAnimationClip.SetCurve(string.Empty, typeof(Transform), "localScale.z", _scaleAnimYCurve);
                        scaleAnim.AddClip(scaleAnimationClip, "anim");
                        scaleAnim.Play("anim");
                    }
                   
                    {
                        // Despite the variable names, these curves drive the RGB brightness of the
                        // nuts, not their alpha.
                        AnimationCurve _alphaAnimCurve = new AnimationCurve();
                        _alphaAnimCurve.AddKey(0f, (float)oldAlphaValue);
                        _alphaAnimCurve.AddKey(changeTime, alphaValue);

                        AnimationClip _alphaAnimationClip = new AnimationClip();
                        _alphaAnimationClip.legacy = true;
                        _alphaAnimationClip.SetCurve(string.Empty, typeof(SpriteRenderer), "m_Color.r", _alphaAnimCurve);
                        _alphaAnimationClip.SetCurve(string.Empty, typeof(SpriteRenderer), "m_Color.g", _alphaAnimCurve);
                        _alphaAnimationClip.SetCurve(string.Empty, typeof(SpriteRenderer), "m_Color.b", _alphaAnimCurve);

                        foreach (SpriteRenderer renderer in nutList)
                        {
                            // When eating, each nut holds still until 1 s after the open tween
                            // ends. Over 0.2 s it then rises by 4.5–7.5 units and drifts -0.5 to
                            // 0.5 in x, each value picked at random per nut.
                            if (gachaStep == GachaStep.EATING)
                            {
                                float startMoveTime = changeTime + 1f;
                                float isMoveTime = 0.2f;

                                Vector3 startPos = renderer.transform.localPosition;
                                float moveX = UnityEngine.Random.value * 1f - 0.5f;
                                float moveHeight = UnityEngine.Random.value * 3f - 1.5f + 6f;
                                Vector3 endPos = new Vector3(startPos.x + moveX, startPos.y + moveHeight, startPos.z);
                                AnimationCurve _posAnimCurveX = new AnimationCurve();
                                AnimationCurve _posAnimCurveY = new AnimationCurve();
                                AnimationCurve _posAnimCurveZ = new AnimationCurve();
                                _posAnimCurveX.AddKey(0, startPos.x);
                                _posAnimCurveX.AddKey(startMoveTime, startPos.x);
                                _posAnimCurveX.AddKey(startMoveTime + isMoveTime, endPos.x);
                                _posAnimCurveY.AddKey(0, startPos.y);
                                _posAnimCurveY.AddKey(startMoveTime, startPos.y);
                                _posAnimCurveY.AddKey(startMoveTime + isMoveTime, endPos.y);
                                _posAnimCurveZ.AddKey(0, startPos.z);
                                _posAnimCurveZ.AddKey(startMoveTime, startPos.z);
                                _posAnimCurveZ.AddKey(startMoveTime + isMoveTime, endPos.z);

                                _alphaAnimationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", _posAnimCurveX);
                                _alphaAnimationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", _posAnimCurveY);
                                _alphaAnimationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", _posAnimCurveZ);
                            }

                            renderer.GetComponent<Animation>().AddClip(_alphaAnimationClip, "anim");
                            renderer.GetComponent<Animation>().Play("anim");
                        }
                    }
                }
                else
                {
                    // Mouth y follows the finger and is clamped to the range between the open and
                    // rest positions.
                    float originOffset = mouthStartPos.y - offset;
                    float newOffset = originOffset;
                    if (originOffset > mouthStartPos.y)
                    {
                        originOffset = mouthStartPos.y;
                        newOffset = originOffset;
                    }
                    else if (originOffset < mouthEndPos.y)
                    {
                        originOffset = mouthEndPos.y;
                        newOffset = originOffset;
                    }
                    else
                    {
                        // The notch index is negative because positions lie below the rest y, and
                        // the cast truncates toward zero. A 1.0-unit drag gives -1.0 / 0.40358 ≈
                        // -2.48, so notch -2 places the mouth at about -5.494.
                        int stepIndex = (int)((originOffset - mouthStartPos.y) / (mouthOpenDist / OPEN_MOUTH_STEP));
                        if (stepIndex != mouthStepIndex)
                        {
                            // Each new notch plays one of eight mouth sounds, numbered 01–08,
                            // picked at random.
                            AudioController.Play(string.Format("Sounds/SFX Master/ogg/UI/Gacha/tree_mouth_move_0{0}", ((int)(UnityEngine.Random.value * 10000) % 8) + 1));
                        }
                        newOffset = stepIndex * (mouthOpenDist / OPEN_MOUTH_STEP) + mouthStartPos.y;
                        mouthStepIndex = stepIndex;
                    }
                    mouth.transform.localPosition = new Vector3(0.12f, newOffset, 0.33473f);

                    // scaleAlpha is the opening fraction remapped so that 0–0.5 gives 0 and 0.5–1
                    // gives 0–1. At 75% open, the value 0.5 gives scale 0.9 and grey 0.5.
                    float scaleAlpha = (mouthStartPos.y - originOffset) / mouthOpenDist;
                    if (scaleAlpha < RESULT_START_CHANGE_COLOR)
                    {
                        scaleAlpha = 0;
                    }
                    else
                    {
                        scaleAlpha = (scaleAlpha - RESULT_START_CHANGE_COLOR) / RESULT_START_CHANGE_COLOR;
                    }

                    float scale = RESULT_START_SCALE + (RESULT_END_SCALE - RESULT_START_SCALE) * scaleAlpha;
                    nutScaleParent.transform.localScale = new Vector3(scale, scale, 1f);
                    foreach (SpriteRenderer renderer in nutList)
                    {
                        renderer.color = new Color(scaleAlpha, scaleAlpha, scaleAlpha);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the intro on a fixed timeline of about 4.3 s. It swaps to the theme chosen by
    /// iGachaType, then sets the nut scale to the start value and the step to WAITFOROPEN, which
    /// enables the drag.
    /// </summary>
    IEnumerator DropBean()
    {
        yield return new WaitForSeconds(0.5f);
        // Both branches play a drop sound; DIAMOND gets its own, and every other currency uses the
        // seed sound.
        gachaStep = GachaStep.DROP;
        bean.Play("beanDrop");
        if (currencyType == UserDefine.CurrencyType.DIAMOND)
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/Gacha/tree_diamond_gacha");
        }
        else
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/Gacha/tree_seed_gacha");
        }

        yield return new WaitForSeconds(0.6f);
        treeTop.gameObject.SetActive(true);
        treeTop.Play("treeTopGlow");
        yield return new WaitForSeconds(0.6f);
        mCamera.GetComponent<Animation>().Play("cameraPlanDown");
        tree.Play("treeMove");

        yield return new WaitForSeconds(0.7f);
        eyes1.Play("eye_open");

        yield return new WaitForSeconds(0.2f);
        eyes2[iGachaType].gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        pattern[iGachaType].gameObject.SetActive(true);

        yield return new WaitForSeconds(1f);
        hand.SetActive(true);

        yield return new WaitForSeconds(0.2f);
        gachaStep = GachaStep.WAITFOROPEN;
        nutScaleParent.transform.localScale = new Vector3(RESULT_START_SCALE, RESULT_START_SCALE, 1f);
    }

    /// <summary>
    /// Runs while the mouth eats. It turns on each nut's first child at once, then after the mouth
    /// tween plus 0.05 s shows the break effects. One second later it opens the result page and
    /// begins the slot reveal from index 0.
    /// </summary>
    IEnumerator showResult(float totalAnimTime)
    {
        foreach (SpriteRenderer nutEffect in nutList)
        {
            nutEffect.transform.GetChild(0).gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(totalAnimTime);
        yield return new WaitForSeconds(0.05f);

        breakFx.SetActive(true);
        nutBreakParticleList[0].gameObject.SetActive(true);
        // More particle systems join for larger draws: the second above 5 nuts, the third above
        // 10.
        if (count > 5)
        {
            nutBreakParticleList[1].gameObject.SetActive(true);
        }
        if (count > OPEN_MOUTH_STEP)
        {
            nutBreakParticleList[2].gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(1f);
        light.SetActive(false);
        gachaStep = GachaStep.SHOWRESULT;

        resultPage.gameObject.SetActive(true);
        mainUIController.ShowPlayerInfo(true, false, false);

        yield return new WaitForSeconds(1f);
        showResultIndex = 0;
        StartCoroutine(continueShowResult());
    }

    /// <summary>
    /// Hides this camera and the result page, then opens the hero profile for the current slot and
    /// runs its new-character presentation. directOut is true when this hero is the last result.
    /// </summary>
    void showNewChar(bool directOut = false)
    {
        this.mCamera.enabled = false;
        resultPage.gameObject.SetActive(false);
        gachaStep = GachaStep.SHOWNEWCHAR;
        mainUIController.ShowHeroProfile(gachaData[showResultIndex].heroInfo, true, false, directOut, false);
        mainUIController.uIHeroProfile.StartCoroutine(mainUIController.uIHeroProfile.showGachaNewCharacter(gachaData[showResultIndex]));
    }

    /// <summary>
    /// Reveals slots from showResultIndex to count - 1, one every 0.25 s. It is re-entered after
    /// each new-hero profile, so restarting it resumes where it stopped instead of replaying
    /// earlier slots.
    /// </summary>
    IEnumerator continueShowResult()
    {
        gachaStep = GachaStep.SHOWRESULT;
        resultPage.gameObject.SetActive(true);

        for (int i = showResultIndex; i < count; i++)
        {
            showResultIndex = i;
            heroSlotList[i].gameObject.SetActive(true);
            heroSlotList[i].GetComponent<Animation>().Play("gachaHeroSlotShow");
            AudioController.Play("Sounds/SFX Master/ogg/UI/Gacha/character_coin_flip");

            yield return new WaitForSeconds(.15f);
            // New heroes interrupt the reveal only for PAL or DIAMOND draws; PAL also plays the
            // "new" sound. With any other currency, the reveal just continues.
            if (gachaData[i].isNew)
            {
                if (currencyType == UserDefine.CurrencyType.PAL)
                {
                    AudioController.Play("Sounds/SFX Master/ogg/UI/Gacha/alt/character_text_new");
                    yield return new WaitForSeconds(.35f);
                    showNewChar(i == count - 1);
                    yield break;
                }
                else if (currencyType == UserDefine.CurrencyType.DIAMOND)
                {
                    yield return new WaitForSeconds(.35f);
                    showNewChar(i == count - 1);
                    yield break;
                }
            }

            yield return new WaitForSeconds(.1f);
        }

        // After the last slot, the OK button appears. Every visible slot button then gets a 1 × 1
        // × 0.2 collider so it can be held to open a profile.
        gachaStep = GachaStep.SHOWED;
        okButton.gameObject.SetActive(true);

        //新手教學回呼
        mainUIController.playTutorial();

        foreach(HeroSlot heroSlot in heroSlotList)
        {
            if (heroSlot.gameObject.activeSelf)
            {
                heroSlot.button.GetComponent<BoxCollider>().size = new Vector3(1, 1, .2f);
            }
        }
    }

    /// <summary>
    /// Maps a hero's rarity to the nut sprite, using the same bands as the particle textures. Other
    /// values return null.
    /// </summary>
    private Sprite getResultSprite(int rank)
    {
        switch (rank)
        {
            case 1:
            case 2:
                return resultSprite[0];
            case 3:
                return resultSprite[1];
            case 4:
            case 5:
                return resultSprite[2];
            default:
                return null;
        }
    }

    #region ButtonCallbacks
    /// <summary>
    /// Disables the main UI colliders first. Only when LastPageShow(true) returns true does it play
    /// the OK sound and call the tutorial hook.
    /// </summary>
    public void OnClickOK()
    {
        mainUIController.setColliderEnable(false);
        if (mainUIController.LastPageShow(true))
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_ok_button");

            //新手教學回呼
            mainUIController.playTutorial();
        }
    }

    private const float showProfileTime = 0.5f;

    /// <summary>
    /// Opens a hero's profile when a slot is held inside its bounds for more than 0.5 s. The
    /// button's tag indexes gachaData, and the gacha camera is switched off while the profile is
    /// open. Holds are ignored while the main UI is fading and the OK button is visible.
    /// </summary>
    public void OnClickHero(tk2dButton sender)
    {
        if (mainUIController.fading && okButton.gameObject.activeSelf) return;

        switch (sender.touchEvent)
        {
            case tk2dButton.TouchEvent.HOLD:
                if (!sender.touchOutside && sender.holdTime > showProfileTime)
                {
                    sender.SetDisableOne();

                    mainUIController.gachaPrefab.mCamera.enabled = false;
                    mainUIController.ShowHeroProfile(gachaData[sender.buttonTag].heroInfo, false, false, false, false);
                }
                break;
            case tk2dButton.TouchEvent.UP:
                break;
        }
    }

    /// <summary>
    /// Called when a new-hero profile closes. It re-enables the camera, steps past the hero just
    /// shown, and restarts continueShowResult from the next slot.
    /// </summary>
    public void closeNewCharCallback()
    {
        this.mCamera.enabled = true;
        gachaStep = GachaStep.SHOWNEWCHAREND;
        showResultIndex += 1;
        StartCoroutine(continueShowResult());
    }
    #endregion
}
