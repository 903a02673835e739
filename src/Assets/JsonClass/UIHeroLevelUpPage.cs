/// <summary>
/// Shows the result of feeding other heroes into one hero. setup records the hero's stats before
/// the feed (the passed-in hero) and after it (the same hero fetched again from the server
/// connection by bag id), so setup must run before Show. Show downloads the character profile, and
/// a successful callback starts the PlayAnim coroutine. PlayAnim absorbs the consumed hero icons,
/// shows a result banner chosen by the result type, and counts stat gains and the experience bar
/// upward before merging the gains into the base values. A touch while the numbers count calls
/// skip, which jumps to the final values; both paths then start checkSkip2, after which a touch or
/// back press reopens the level-up page with the updated hero.
/// </summary>
public class UIHeroLevelUpPage : MainUI
{
    public System.Collections.Generic.List<UnityEngine.GameObject> content;
    public System.Collections.Generic.List<UnityEngine.ParticleSystem> particleList;
    public System.Collections.Generic.List<UnityEngine.ParticleSystem> bgParticleList;
    public System.Collections.Generic.List<UnityEngine.Transform> successList;
    public System.Collections.Generic.List<UnityEngine.UI.Text> nameLabel;
    public UnityEngine.UI.Text noLabel;
    public UnityEngine.UI.Text levelLabel;
    public UnityEngine.UI.Text maxLevelLabel;
    public UnityEngine.UI.Image expBar;
    public System.Collections.Generic.List<UnityEngine.UI.Text> hpLabel;
    public UnityEngine.GameObject hpArrow;
    public System.Collections.Generic.List<UnityEngine.UI.Text> atkLabel;
    public UnityEngine.GameObject atkArrow;
    public System.Collections.Generic.List<UnityEngine.UI.Text> defLabel;
    public UnityEngine.GameObject defArrow;
    public System.Collections.Generic.List<UnityEngine.UI.Text> rcvLabel;
    public UnityEngine.GameObject rcvArrow;
    public System.Collections.Generic.List<UnityEngine.UI.Text> boostLabel;
    public UnityEngine.GameObject boostArrow;
    public System.Collections.Generic.List<UnityEngine.UI.Text> skillLabel;
    public UnityEngine.GameObject skillArrow;
    public System.Collections.Generic.List<HeroSlot> heroSlotList;
    public UnityEngine.GameObject heroSlotParent;
    public UnityEngine.Transform upEffect;
    public System.Collections.Generic.List<UnityEngine.GameObject> starList;
    public UnityEngine.UI.Image charSprite;
    public UnityEngine.UI.Image elementIcon;
    public UnityEngine.UI.Button closeButton;
    public UnityEngine.GameObject levelUpSprite;
    public UnityEngine.GameObject titleGroup;
    public UnityEngine.GameObject detailGroup;

    private const int MAX_SELECT = 5;
    private const float ICON_MAX_SCALE = 3.5f;
    private const float ICON_MIN_SCALE = 1.5f;
    /// <summary>
    /// Length in seconds of each counting loop in PlayAnim. The first loop is stretched by addLv +
    /// 1 because its timer advances by deltaTime / (addLv + 1).
    /// </summary>
    private const float COUNT_NUM_TIME = 0.4f;

    /// <summary>
    /// fromBagHero holds the hero as it was before the feed. toBagHero holds the same bag id looked
    /// up again after the feed, so the two are compared field by field.
    /// </summary>
    private BagHeroes fromBagHero;
    private BagHeroes toBagHero;
    private System.Collections.Generic.List<BagHeroes> selectedHero;
    /// <summary>
    /// The result type as an int, later used as an index into successList, so it must stay below
    /// that list's count.
    /// </summary>
    private int success;
    /// <summary>
    /// Number of non-null heroes in selectedHero, and so the number of filled slots at the front of
    /// heroSlotList and of absorb pulses in PlayAnim.
    /// </summary>
    private int totalSelected;
    private ProgressionResultServerData resultData;
    /// <summary>
    /// True only during the counting stages of PlayAnim. Update calls skip on every touch frame,
    /// but skip does nothing unless this is set.
    /// </summary>
    private bool canSkip;

    /// <summary>
    /// Each from value is the pre-feed stat, and each add value is the difference to toBagHero. An
    /// add of zero keeps that stat's gain label hidden and skips it in every counting loop.
    /// </summary>
    private float fromAtk;
    private float addAtk;
    private float fromDef;
    private float addDef;
    private float fromRcv;
    private float addRcv;
    private float fromHp;
    private float addHp;
    private int fromLv;
    private int addLv;
    private int toLv;
    /// <summary>
    /// Experience progress as a fraction of the current level's band, from 0 to 1. Level gains are
    /// carried separately in addLv.
    /// </summary>
    private float fromExp;
    private float toExp;
    private float fromBoost;
    private float addBoost;
    private float fromSkill;
    private float addSkill;

    /// <summary>
    /// Set by checkSkip2 half a second after it starts, and cleared when PlayAnim begins.
    /// onClickBack ignores presses until it is set.
    /// </summary>
    private bool canSkip2;

    protected override void Awake()
    {
        base.Awake();

        // Foreground particles draw on the TopUI sorting layer at order 1, and background
        // particles draw on UI at order 0, which puts the two groups above and below the page.
        foreach (UnityEngine.ParticleSystem p in particleList)
        {
            p.GetComponent<UnityEngine.Renderer>().sortingOrder = 1;
            p.GetComponent<UnityEngine.Renderer>().sortingLayerName = "TopUI";
        }

        foreach (UnityEngine.ParticleSystem p in bgParticleList)
        {
            p.GetComponent<UnityEngine.Renderer>().sortingOrder = 0;
            p.GetComponent<UnityEngine.Renderer>().sortingLayerName = "UI";
        }
    }

    public override void Show()
    {
        downloadAsset();
    }

    public override void Hide()
    {
        // content[0] and content[1] are the same two panels that downloadAssetCallback turns on
        // before the animation.
        content[0].SetActive(false);
        content[1].SetActive(false);
        uIController.ShowPlayerInfo(false, true, true);
    }

    public override void onClickBack()
    {
        // Leaving is only possible after checkSkip2 has waited its half second. The page is
        // rebuilt from toBagHero so any further levelling starts from the new stats.
        if (canSkip2)
        {
            // Stopped by name because it was started by name. When checkSkip2 itself calls this
            // method, the loop also breaks right after.
            StopCoroutine("checkSkip2");
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_back_button");
            uIController.uIHeroLevelUp.SetUp(toBagHero);
            uIController.PageShow(MainUIController.MainUIPage.HEROLEVELUP, true);
            uIController.playTutorial();
        }
    }

    /// <summary>
    /// Hides every element that PlayAnim or skip reveals stage by stage, so a reused page starts
    /// blank. Boost uses index 2 because boostLabel[1] holds the "/max" text.
    /// </summary>
    private void reset()
    {
        heroSlotParent.SetActive(false);

        foreach (HeroSlot h in heroSlotList)
        {
            h.gameObject.SetActive(false);
        }

        heroSlotParent.gameObject.SetActive(false);
        upEffect.gameObject.SetActive(false);

        foreach (UnityEngine.Transform t in successList)
        {
            t.gameObject.SetActive(false);
        }

        titleGroup.SetActive(false);
        detailGroup.SetActive(false);

        atkLabel[1].gameObject.SetActive(false);
        defLabel[1].gameObject.SetActive(false);
        hpLabel[1].gameObject.SetActive(false);
        rcvLabel[1].gameObject.SetActive(false);
        boostLabel[2].gameObject.SetActive(false);
        skillLabel[1].gameObject.SetActive(false);
        closeButton.gameObject.SetActive(false);
        levelUpSprite.SetActive(false);

        atkArrow.gameObject.SetActive(false);
        defArrow.gameObject.SetActive(false);
        rcvArrow.gameObject.SetActive(false);
        hpArrow.gameObject.SetActive(false);
        boostArrow.gameObject.SetActive(false);
        skillArrow.gameObject.SetActive(false);
    }

    public void setup(ProgressionResultServerData resultData, BagHeroes fromBagHero, System.Collections.Generic.List<BagHeroes> selectedHero)
    {
        canSkip = false;
        this.fromBagHero = fromBagHero;
        // The server copy is expected to already hold the post-feed state. Every gain and arrow is
        // computed from the difference between it and fromBagHero.
        this.toBagHero = ServerConnection.GetInstance().GetHeroById(fromBagHero.bagID);
        this.selectedHero = selectedHero;
        success = (int)resultData.type;
        this.resultData = resultData;
        reset();

        elementIcon.sprite = UIResource.GetElementIconSprite(fromBagHero.element);
        nameLabel[0].text = fromBagHero.translatedName;
        nameLabel[1].text = fromBagHero.translatedName;
        noLabel.text = "No. " + fromBagHero.cardNo.ToString("D4");
        // Both levels at zero is taken to mean the result carries no level data, so the hero's own
        // level is used for both ends.
        if (resultData.fromLevel == 0 && resultData.toLevel == 0) {
            fromLv = fromBagHero.level;
            toLv = fromBagHero.level;
        }
        else {
            fromLv = (int)resultData.fromLevel;
            toLv = (int)resultData.toLevel;
        }
        levelLabel.text = "" + fromLv;
        maxLevelLabel.text = "/ " + fromBagHero.maxLevel;
        hpLabel[0].text = "" + fromBagHero.hp;
        atkLabel[0].text = "" + fromBagHero.atk;
        rcvLabel[0].text = "" + fromBagHero.rcv;
        defLabel[0].text = "" + fromBagHero.def;
        boostLabel[0].text = "" + fromBagHero.boosted;
        boostLabel[1].text = "/" + fromBagHero.maxBoost;
        skillLabel[0].text = fromBagHero.skillLevel + "/" + fromBagHero.maxSkillLevel;

        hpLabel[1].text = "";
        atkLabel[1].text = "";
        rcvLabel[1].text = "";
        defLabel[1].text = "";
        boostLabel[2].text = "";
        skillLabel[1].text = "";

        // Position of exp inside the band from curExp to nextExp; for example, exp 150, curExp 100
        // and nextExp 200 give 0.5. The float cast makes this a float division. An empty band
        // gives Infinity or NaN, which is shown as a full bar.
        float expBarScale = (float)(fromBagHero.exp - fromBagHero.curExp) / (fromBagHero.nextExp - fromBagHero.curExp);

        if (float.IsInfinity(expBarScale) || float.IsNaN(expBarScale))
        {
            expBarScale = 1;
        }

        expBar.transform.localScale = new UnityEngine.Vector3(expBarScale, 1, 1);

        totalSelected = 0;
        // Null entries are skipped, and non-null heroes are packed into the first slots.
        // heroSlotList needs at least as many slots as there are non-null heroes.
        foreach (BagHeroes h in selectedHero)
        {
            if (h != null)
            {
                heroSlotList[totalSelected].charIcon.sprite = UIResource.GetHeroIconSprite(h.cardNo);
                heroSlotList[totalSelected].bg.sprite = UIResource.GetRankBgSprite(h.rarity);
                // Random.value lies in 0 to 1, so each icon gets a random scale from 1.5 to 3.5
                // and a random rotation of 0 to 360 degrees.
                float scale = UnityEngine.Random.value * 2 + ICON_MIN_SCALE;
                heroSlotList[totalSelected].transform.localScale = new UnityEngine.Vector3(scale, scale, 1);
                float angel = UnityEngine.Random.value * 360;
                heroSlotList[totalSelected].transform.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, angel));
                heroSlotList[totalSelected].gameObject.SetActive(true);
                totalSelected++;
            }
        }

        fromAtk = fromBagHero.atk;
        addAtk = toBagHero.atk - fromAtk;

        fromDef = fromBagHero.def;
        addDef = toBagHero.def - fromDef;

        fromRcv = fromBagHero.rcv;
        addRcv = toBagHero.rcv - fromRcv;

        fromHp = fromBagHero.hp;
        addHp = toBagHero.hp - fromHp;

        // addLv is measured from the hero's stored level, while toLv comes from the result data
        // when that data is present.
        fromLv = fromBagHero.level;
        addLv = toLv - fromLv;

        fromBoost = fromBagHero.boosted;
        addBoost = toBagHero.boosted - fromBoost;

        fromSkill = fromBagHero.skillLevel;
        addSkill = toBagHero.skillLevel - fromSkill;

        fromExp = (float)(fromBagHero.exp - fromBagHero.curExp) / (fromBagHero.nextExp - fromBagHero.curExp);
        // Only toExp is replaced with a full bar when the post-feed band is empty.
        toExp = (float)(toBagHero.exp - toBagHero.curExp) / (toBagHero.nextExp - toBagHero.curExp);
        if (float.IsNaN(toExp) || float.IsInfinity(toExp)) {
            toExp = 1;
        }
    }

    private void skip()
    {
        // Does the same final work as the end of PlayAnim, but immediately. The gain labels are
        // hidden and the base labels get the summed values.
        if (canSkip)
        {
            canSkip = false;

            // Works only because PlayAnim was started by its string name in downloadAssetCallback.
            StopCoroutine("PlayAnim");

            atkLabel[1].gameObject.SetActive(false);
            defLabel[1].gameObject.SetActive(false);
            hpLabel[1].gameObject.SetActive(false);
            rcvLabel[1].gameObject.SetActive(false);
            boostLabel[2].gameObject.SetActive(false);
            skillLabel[1].gameObject.SetActive(false);
            atkLabel[0].text = "" + (fromAtk + addAtk);
            defLabel[0].text = "" + (fromDef + addDef);
            hpLabel[0].text = "" + (fromHp + addHp);
            rcvLabel[0].text = "" + (fromRcv + addRcv);
            boostLabel[0].text = "" + (fromBoost + addBoost);
            skillLabel[0].text = "" + (fromSkill + addSkill) + "/" + fromBagHero.maxSkillLevel;

            if (addLv != 0) {
                string j = "" + (fromLv + addLv);
                // Compared as text. The flash and sound play only when the label doesn't already
                // contain the final level's digits, so a level-up that the count loop has already
                // shown isn't announced twice.
                if (!levelLabel.text.Contains(j))
                {
                    levelUpSprite.gameObject.SetActive(false);
                    levelUpSprite.gameObject.SetActive(true);
                    AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/fuse_level_up");
                }

                // When the final level equals the hero's max level, the bar is drawn full instead
                // of at the band fraction.
                if (toBagHero.maxLevel == (fromLv + addLv)) {
                    toExp = 1;
                }
                expBar.transform.localScale = new UnityEngine.Vector3(toExp, 1, 1);
            }
            else if (toExp != fromExp) {
                if (toBagHero.maxLevel == (fromLv + addLv)) {
                    toExp = 1;
                }
                expBar.transform.localScale = new UnityEngine.Vector3(toExp, 1, 1);
            }

            levelLabel.text = "" + toLv;
            maxLevelLabel.text = "/ " + fromBagHero.maxLevel;

            closeButton.gameObject.SetActive(true);
            uIController.playTutorial();
            showArrow();

            // Ends like PlayAnim: the close button shows and checkSkip2 begins waiting for the
            // touch that leaves the page.
            StartCoroutine("checkSkip2");
        }
    }

    /// <summary>
    /// Compares the stored stats of the two heroes directly, not the add fields. An arrow appears
    /// only for a stat that strictly increased.
    /// </summary>
    private void showArrow()
    {
        if (fromBagHero.atk < toBagHero.atk)
        {
            atkArrow.gameObject.SetActive(true);
        }

        if (fromBagHero.def < toBagHero.def)
        {
            defArrow.gameObject.SetActive(true);
        }

        if (fromBagHero.rcv < toBagHero.rcv)
        {
            rcvArrow.gameObject.SetActive(true);
        }

        if (fromBagHero.hp < toBagHero.hp)
        {
            hpArrow.gameObject.SetActive(true);
        }

        if (fromBagHero.boosted < toBagHero.boosted)
        {
            boostArrow.gameObject.SetActive(true);
        }

        if (fromBagHero.skillLevel < toBagHero.skillLevel)
        {
            skillArrow.gameObject.SetActive(true);
        }
    }

    private System.Collections.IEnumerator checkSkip2()
    {
        // The half-second delay means the touch that triggered skip, or the end of the animation,
        // doesn't immediately count as leaving the page.
        yield return new UnityEngine.WaitForSeconds(0.5f);
        canSkip2 = true;

        // Polls touches once per frame. The first frame with a touch calls onClickBack and ends
        // the coroutine.
        while (true)
        {
            if (Common.GetTouchCount() > 0)
            {
                onClickBack();
                break;
            }
            yield return 0;
        }
    }

    private void Update()
    {
        // Fires on every frame that has a touch. skip's own canSkip check limits the effect to the
        // counting stages.
        if (Common.GetTouchCount() >= 1)
        {
            skip();
        }
    }

    /// <summary>
    /// Timeline: wait 1 s, show the icons, wait 0.8 s, play one 0.17 s pulse per selected hero,
    /// wait 0.2 s, show the banner for 2 s, slide in the panels, wait 1 s, then count the gains,
    /// wait 1 s, and merge the gains into the base values.
    /// </summary>
    private System.Collections.IEnumerator PlayAnim()
    {
        canSkip2 = false;
        yield return new UnityEngine.WaitForSeconds(1f);
        AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/energy_ball_fly_in");
        heroSlotParent.gameObject.SetActive(true);
        yield return new UnityEngine.WaitForSeconds(0.8f);
        {
            for (int i = 0; i < totalSelected; i++)
            {
                // Turning the effect off and then on restarts it for every absorbed hero.
                upEffect.gameObject.SetActive(false);
                upEffect.gameObject.SetActive(true);
                charSprite.GetComponent<UnityEngine.Animation>().Stop();
                charSprite.GetComponent<UnityEngine.Animation>().Play("PowerUpCharAnim");
                // The first hero plays eat_01, the last plays eat_02 and any middle ones play
                // eat_03. With a single hero, i is 0, so only eat_01 plays.
                if (i == 0)
                {
                    AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/energy_ball_eat_01");
                } else if (i == totalSelected - 1)
                {
                    AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/energy_ball_eat_02");
                }
                else
                {
                    AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/energy_ball_eat_03");
                }
                yield return new UnityEngine.WaitForSeconds(0.17f);
            }
        }
        yield return new UnityEngine.WaitForSeconds(0.2f);
        AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/fuse_success");
        successList[success].gameObject.SetActive(true);
        yield return new UnityEngine.WaitForSeconds(2f);
        successList[success].gameObject.SetActive(false);
        titleGroup.SetActive(true);
        detailGroup.SetActive(true);
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");
        yield return new UnityEngine.WaitForSeconds(1f);
        // Touch-skipping becomes possible only once the detail panels are visible.
        canSkip = true;

        if (addAtk != 0)
        {
            atkLabel[1].gameObject.SetActive(true);
        }
        if (addDef != 0)
        {
            defLabel[1].gameObject.SetActive(true);
        }

        if (addHp != 0)
        {
            hpLabel[1].gameObject.SetActive(true);
        }

        if (addRcv != 0)
        {
            rcvLabel[1].gameObject.SetActive(true);
        }
        if (addBoost != 0)
        {
            boostLabel[2].gameObject.SetActive(true);
        }

        if (addSkill != 0)
        {
            skillLabel[1].gameObject.SetActive(true);
        }

        float time = 0;

        // Total bar travel measured in levels. For example, fromExp 0.5, addLv 2 and toExp 0.25
        // give 1.75, so the bar runs from 0.5 to 2.25 and crosses whole numbers once per gained
        // level.
        float totalAddExpPre = -fromExp + toExp + (addLv);
        float countLv = 1;
        while (time < COUNT_NUM_TIME)
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/blue_level_bar", 0, true);

            if (addAtk != 0)
            {
                // Each gain label shows the elapsed fraction of its total, truncated to an int.
                atkLabel[1].text = "+" + (int)(addAtk * time / COUNT_NUM_TIME) + "";
            }
            if (addDef != 0)
            {
                defLabel[1].text = "+" + (int)(addDef * time / COUNT_NUM_TIME) + "";
            }
            if (addHp != 0)
            {
                hpLabel[1].text = "+" + (int)(addHp * time / COUNT_NUM_TIME) + "";
            }
            if (addRcv != 0)
            {
                rcvLabel[1].text = "+" + (int)(addRcv * time / COUNT_NUM_TIME) + "";
            }
            if (addBoost != 0)
            {
                boostLabel[2].text = "+" + (int)(addBoost * time / COUNT_NUM_TIME) + "";
            }
            if (addSkill != 0)
            {
                int r = (int)(addSkill * time / COUNT_NUM_TIME);
                // The skill label keeps its previous text until the truncated gain reaches at
                // least 1.
                if (r > 0)
                    skillLabel[1].text = "+" + r + "";
            }

            if (addLv != 0) {
                // countLv is the next whole bar value to cross. In the example above, at 30% of
                // the time the scale is 0.5 + 1.75 × 0.3 = 1.025, which exceeds 1, so the label
                // shows fromLv + 1 and countLv becomes 2.
                float expBarScale = (fromExp + totalAddExpPre * time / COUNT_NUM_TIME);
                float _lv = fromLv + countLv;
                int _totalNeedExp = DB.GetInstance().heroExp(fromBagHero.cardID, (int)_lv);
                if (expBarScale > countLv)
                {
                    levelUpSprite.gameObject.SetActive(false);
                    levelUpSprite.gameObject.SetActive(true);
                    AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/fuse_level_up");
                    string levelText = "" + (int)(_lv) + "";
                    string maxLevelText = "/ " + fromBagHero.maxLevel;
                    levelLabel.text = levelText;
                    maxLevelLabel.text = maxLevelText;
                    countLv += 1f;
                }

                if (toBagHero.maxLevel == _lv) {
                    expBarScale = 1;
                }

                // Keeps only the fractional part so the bar wraps at each level, for example 1.025
                // becomes 0.025.
                expBarScale %= 1f;
                if (float.IsNaN(expBarScale) || float.IsInfinity(expBarScale)) {
                    expBarScale = 1;
                }
                expBar.transform.localScale = new UnityEngine.Vector3(expBarScale, 1, 1);
            }
            else if (toExp != fromExp) {
                float expBarScale = fromExp + (toExp - fromExp) * time / COUNT_NUM_TIME;
                if (float.IsNaN(expBarScale) || float.IsInfinity(expBarScale)) {
                    expBarScale = 1;
                }
                expBar.transform.localScale = new UnityEngine.Vector3(expBarScale, 1, 1);
                int _totalNeedExp = toBagHero.nextExp - toBagHero.curExp;
            }

            // Dividing by addLv + 1 makes this loop last 0.4 × (addLv + 1) seconds, so it takes
            // 1.2 s for two levels and gives each level about the same screen time.
            time += UnityEngine.Time.deltaTime / (addLv + 1);
            yield return 0;
        }

        // The loop stops before time reaches exactly 0.4 and truncates each value, so the exact
        // final gains are written here.
        if (addAtk != 0)
        {
            atkLabel[1].text = "+" + (int)addAtk;
        }

        if (addDef != 0)
        {
            defLabel[1].text = "+" + (int)addDef;
        }

        if (addHp != 0)
        {
            hpLabel[1].text = "+" + (int)addHp;
        }

        if (addRcv != 0)
        {
            rcvLabel[1].text = "+" + (int)addRcv;
        }

        if (addBoost != 0)
        {
            boostLabel[2].text = "+" + (int)addBoost;
        }
        if (addSkill != 0)
        {
            skillLabel[1].text = "+" + (int)addSkill;
        }

        // Sets the final level and bar even when the loop's crossings missed a level, with the
        // same text check against a repeated flash as skip.
        if (addLv != 0) {
            string j = "" + (fromLv + addLv);
            if (!levelLabel.text.Contains(j))
            {
                levelUpSprite.gameObject.SetActive(false);
                levelUpSprite.gameObject.SetActive(true);
            }

            levelLabel.text = "" + (fromLv + addLv);
            maxLevelLabel.text = "/ " + fromBagHero.maxLevel;
            if (toBagHero.maxLevel == (fromLv + addLv)) {
                toExp = 1;
            }

            expBar.transform.localScale = new UnityEngine.Vector3(toExp, 1, 1);
        }
        else if (toExp != fromExp) {
            if (toBagHero.maxLevel == (fromLv + addLv)) {
                toExp = 1;
            }
            expBar.transform.localScale = new UnityEngine.Vector3(toExp, 1, 1);
        }
        yield return new UnityEngine.WaitForSeconds(1f);
        time = 0;
        // Second pass over 0.4 s of real time. Each base value rises while its "+gain" label
        // shrinks by the same amount, so together they always add up to the final stat.
        while (time < COUNT_NUM_TIME)
        {
            if (addAtk != 0)
            {
                float _atk = addAtk * time / COUNT_NUM_TIME;
                atkLabel[0].text = "" + (int)(fromAtk + _atk);
                atkLabel[1].text = "+" + ((int)(addAtk - _atk));
            }

            if (addDef != 0)
            {
                float _def = addDef * time / COUNT_NUM_TIME;
                defLabel[0].text = "" + (int)(fromDef + _def);
                defLabel[1].text = "+" + ((int)(addDef - _def));
            }

            if (addHp != 0)
            {
                float _hp = addHp * time / COUNT_NUM_TIME;
                hpLabel[0].text = "" + (int)(fromHp + _hp);
                hpLabel[1].text = "+" + ((int)(addHp - _hp));
            }

            if (addRcv != 0)
            {
                float _rcv = addRcv * time / COUNT_NUM_TIME;
                rcvLabel[0].text = "" + (int)(fromRcv + _rcv);
                rcvLabel[1].text = "+" + ((int)(addRcv - _rcv));
            }

            if (addBoost != 0)
            {
                float _boost = addBoost * time / COUNT_NUM_TIME;
                boostLabel[0].text = "" + (int)(fromBoost + _boost);
                boostLabel[2].text = "+" + ((int)(addBoost - _boost));
            }

            if (addSkill != 0)
            {
                float _skill = addSkill * time / COUNT_NUM_TIME;
                skillLabel[0].text = "" + (int)(fromSkill + _skill) + "/" + fromBagHero.maxSkillLevel;
                int r = (int)(addSkill - _skill);
                if (r > 0)
                    skillLabel[1].text = "+" + r + "";
            }
            time += UnityEngine.Time.deltaTime;
            yield return 0;
        }

        // Writes the exact totals and hides the gain labels, since truncation in the loop can
        // leave them one short.
        if (addAtk != 0)
        {
            atkLabel[0].text = "" + (int)(fromAtk + addAtk);
            atkLabel[1].gameObject.SetActive(false);
        }

        if (addDef != 0)
        {
            defLabel[0].text = "" + (int)(fromDef + addDef);
            defLabel[1].gameObject.SetActive(false);
        }

        if (addHp != 0)
        {
            hpLabel[0].text = "" + (int)(fromHp + addHp);
            hpLabel[1].gameObject.SetActive(false);
        }

        if (addRcv != 0)
        {
            rcvLabel[0].text = "" + (int)(fromRcv + addRcv);
            rcvLabel[1].gameObject.SetActive(false);
        }

        if (addBoost != 0)
        {
            boostLabel[0].text = "" + (int)(fromBoost + addBoost);
            boostLabel[2].gameObject.SetActive(false);
        }

        if (addSkill != 0)
        {
            // Unlike the loops above, this final text takes the skill maximum from toBagHero.
            skillLabel[0].text = "" + (int)(fromSkill + addSkill) + "/" + toBagHero.maxSkillLevel;
            skillLabel[1].gameObject.SetActive(false);
        }
        showArrow();
        yield return new UnityEngine.WaitForSeconds(0.2f);
        closeButton.gameObject.SetActive(true);
        uIController.playTutorial();
        // After this, touches no longer go to skip; checkSkip2 takes over and handles leaving the
        // page.
        canSkip = false;
        StartCoroutine("checkSkip2");
    }

    private void downloadAsset()
    {
        // Requests profile assets for both the before and after card IDs. The loading overlay
        // appears only when the call reports that a download started.
        System.Collections.Generic.List<int> Ids = new System.Collections.Generic.List<int>();
        Ids.Add(fromBagHero.cardID);
        Ids.Add(toBagHero.cardID);

        bool downloadStarted = ServerConnection.GetInstance().DownloadCharacterProfile(Ids, new AssetBundleController.AssetBundleCallback(downloadAssetCallback));
        if (downloadStarted)
        {
            UIController.getInstance().showLoading();
        }
    }

     public void downloadAssetCallback(bool isSuccess)
     {
        // Each failure sends the same download request again, with no retry count.
        if (!isSuccess)
        {
            downloadAsset();
            return;
        }

        UIController.getInstance().hideLoading();
        charSprite.sprite = UIResource.GetHeroProfilePicSprite(fromBagHero.cardNo);
        // SetNativeSize resizes the image to the new portrait's own pixel dimensions.
        charSprite.SetNativeSize();
        uIController.HidePlayerInfo(false, true);
        content[0].SetActive(true);
        content[1].SetActive(true);
        // Started by name so that skip's StopCoroutine("PlayAnim") can cancel it.
        StartCoroutine("PlayAnim");
    }
}
