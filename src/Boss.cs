/*
 * Runs a boss enemy's turns in a turn-based battle, where a special skill is charged on one turn
 * and released on a later one. It shows a range indicator shaped as a rectangle, fan or circle,
 * and tests which battle objects fall inside it. It also performs a normal move-and-attack against
 * heroes and summons. MonsterAction switches between charging and releasing through skillInCharge,
 * and subclasses supply the skill through the MonsterSkillSetUp, FindHeroInSkillRange and
 * BurstSkill hooks. SetUpRangeDisplay must run before any range test or lock, because those read
 * the indicator's world position and the shared rangeAngle and currentAngle. save and load persist
 * the skill state, the effect transforms and the indicator state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// Base for concrete bosses: the virtual hooks here either return neutral values or play a generic
/// effect, so real skill behaviour comes from overrides.
/// </summary>
public class Boss : Monster
{
    /// <summary>
    /// True while a charged skill is pending. The next MonsterAction releases it, StopSkill can
    /// clear it, and load uses it to rebuild the range indicator.
    /// </summary>
    public ObscuredBool skillInCharge;
    /// <summary>
    /// The charge effect is hidden when the skill is released. The action effect is shown for 3.5
    /// seconds by the base BurstSkill. The ready effect is only saved and restored in this class.
    /// </summary>
    public Transform BossSkillCharge;
    public Transform BossSkillReady;
    public Transform BossSkillAction;

    /// <summary>
    /// First child of the range indicator. Its Renderer is handed to displayController.ranger2.
    /// </summary>
    public Transform displayObject;
    /// <summary>
    /// Range indicator, rotated about z by currentAngle. Its world position is the origin for every
    /// range test. It stays null until SetUpRangeDisplay finds or creates it.
    /// </summary>
    public Transform rotateObject;

    Vector2[] uv1List;
    Vector2[] uv2List;

    /// <summary>
    /// Set from the angle passed to SetUpRangeDisplay. The fan test treats it as the allowed
    /// angular offset from the centre, and the rectangle test treats it as the facing direction.
    /// </summary>
    public ObscuredFloat rangeAngle;
    /// <summary>
    /// Indicator rotation in degrees about z. It is also the centre direction used by the fan test.
    /// </summary>
    public ObscuredFloat currentAngle;
    /// <summary>
    /// Only saved and restored within this class.
    /// </summary>
    public ObscuredFloat changeAngle;
    bool aimAlpha;

    public bool skillLockHero = false;
    public bool skillLockBomb = false;

    /// <summary>
    /// COUNT means no range has been set up. load skips rebuilding the indicator in that case.
    /// </summary>
    public SuperSkillRangeType mRangeType = SuperSkillRangeType.COUNT;
    /// <summary>
    /// StopSkill cancels a charge only when this is true.
    /// </summary>
    public ObscuredBool canSkillStop = false;

    /// <summary>
    /// Cached GameObject of a newly created indicator, used to save and restore its active state.
    /// </summary>
    public GameObject rotateObjectGO;

    /// <summary>
    /// Read from the "iDef" key of the boss parameters and false when that key is absent. A null
    /// parameter dictionary leaves it unchanged.
    /// </summary>
    public bool ignoreDef;

    public virtual void setupBossParam(Dictionary<string, object> param)
    {
        if(param != null)
        {
            ignoreDef = Common.getBoolByKey(param, "iDef", false);
        }
    }

    /// <summary>
    /// Tags this object as a boss for code that branches on battleObjectType.
    /// </summary>
    protected override void setBattleObjectType()
    {
        this.battleObjectType = BattleObject.BattleObjectType.BOSS;
    }

    /// <summary>
    /// On a turn where no skill is charged, it resets the cooldown, waits the setup delay and marks
    /// the skill charged. If rounds remain it counts down and ends the turn; if none remain it
    /// releases the skill in this same turn. On a turn where the skill is charged, it releases it.
    /// Each release path ends the round through BurstSkill, not here.
    /// </summary>
    protected override IEnumerator MonsterAction(bool isActionAgain = false)
    {
        BattleUIController.getInstance().setMonsterTurn(true);
        yield return new WaitForSeconds(0.5f);

        if (skillInCharge)
        {
            BossSkillCharge.gameObject.SetActive(false);
            // BurstSkill runs as its own coroutine, so skillInCharge is cleared right after it
            // starts, before the burst has finished.
            StartCoroutine(BurstSkill());
            skillInCharge = false;
        }
        else if(skillInCharge == false)
        {
            // The cooldown is reset before setup so that mRemainRound reflects the new charge when
            // it is checked below.
            ResetRemainSkillCD();

            // The returned value is the number of seconds to wait for the setup animation. The
            // base class returns 0.
            yield return new WaitForSeconds(MonsterSkillSetUp());
            skillInCharge = true;

            yield return new WaitForSeconds(0.2f);

            // A remaining count of 1 or more defers the release to a later turn. A count of 0
            // makes the charge resolve immediately.
            if (mRemainRound >= 1)
            {
                UpdateRemainSkillCD();
                EndSelfRound();
            }
            else
            {
                BossSkillCharge.gameObject.SetActive(false);
                StartCoroutine(BurstSkill());
                skillInCharge = false;
            }
        }
    }


    /// <summary>
    /// Cancels only a charge that is both stoppable and in progress. It changes only the flag and
    /// the remaining-round counter.
    /// </summary>
    public virtual IEnumerator StopSkill()
    {
        if (canSkillStop == true && skillInCharge == true)
        {
            skillInCharge = false;
            ResetRemainRound();
        }

        // Yields one frame so callers can run or await it as a coroutine.
        yield return 0;
    }

    /// <summary>
    /// Subclasses set up their skill here and return the delay before the charge is marked.
    /// </summary>
    protected virtual ObscuredFloat MonsterSkillSetUp()
    {
        return 0.0f;
    }

    //設定技能，也允許立即施放
    public virtual ObscuredFloat MonsterSkillSetUpWithoutAnim()
    {
        // The base version delegates, so it returns the same delay as MonsterSkillSetUp.
        return MonsterSkillSetUp();
    }

    protected override IEnumerator MonsterMove(float startCheck, Vector2 moveDir2, bool isActionAgain = false)
    {
        // Points the camera at this boss, then waits startCheck seconds before the swipe.
        BattleFieldCamera.getInstance().objectMove(this);
        yield return new WaitForSeconds(startCheck);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_swipe");
        // With t = max(0,|d|-1)/max(0,searchDistance-1), the power is (0.6t² + 0.4t) × drag ×
        // 10.2. For example, |d| = 3, searchDistance = 5 and drag = 2 give t = 0.5, then 0.35 × 2
        // × 10.2 ≈ 7.14. A zero denominator with a nonzero numerator gives infinity, which the cap
        // below turns into 24.
        float movePower =
            (Mathf.Pow(Mathf.Max(0, moveDir2.magnitude - 1) / Mathf.Max(0, ((float)searchDistance) - 1), 2) * .6f +
            Mathf.Max(0, moveDir2.magnitude - 1) / Mathf.Max(0, ((float)searchDistance) - 1) * .4f)
                            * mRigiBody.drag * 0.3f * 40f * .85f;
        if (movePower > 24f)
        {
            movePower = 24f;
        }

        // The direction is normalized so that movePower alone sets the strength of the push.
        ToMove(moveDir2.normalized, movePower);
        yield return new WaitForSeconds(.1f);
        // Polls every 0.2 seconds until the scene reports that all monsters have stopped, so the
        // attack uses final positions.
        while (!mBattleScene.CheckAllSteadyMonsterMove())
        {
            yield return new WaitForSeconds(.2f);
        }
        moveEndUpdate(true);
        MonsterAttack();
    }
    /// <summary>
    /// Virtual entry point for the attack. By default it starts the generic in-range attack.
    /// </summary>
    public virtual void MonsterAttack()
    {
        StartCoroutine(ProgressMonsterAttack());
    }

    /**
	 * [Super Skill] set up range display.
	 * -----
	 * type: SuperSkillRangeType
	 * angle: skill range angle
	 * rotateAngle: default rotate angle
	 */
    public void SetUpRangeDisplay(SuperSkillRangeType type, float angle, float rotateAngle = 0)
    {
        // Reuses an indicator already parented under the displayer, so repeated calls only rotate
        // it. The type and angle fields are overwritten on both paths.
        rotateObject = displayController.displayer.Find("skillRange");
        rangeAngle = angle;
        currentAngle = rotateAngle;
        mRangeType = type;

        if (rotateObject == null)
        {
            rotateObject = SceneResources.GetInstance().GetSkillRange_Monster(type);

            if (type == SuperSkillRangeType.RECTANGLE)
            {
                //nothing.
            }
            else if (type == SuperSkillRangeType.FAN)
            {
                // Fan texture by width: up to 30 uses the small texture, up to 45 the medium and
                // up to 60 the large. An angle of 40, for example, picks the medium one. Wider
                // fans keep the mesh's existing texture.
                if (angle <= 30)
                {
                    rotateObject.GetChild(0).GetComponent<MeshRenderer>().material.mainTexture = SceneResources.GetInstance().monsterSkillRangeFan_S;
                }
                else if (angle <= 45)
                {
                    rotateObject.GetChild(0).GetComponent<MeshRenderer>().material.mainTexture = SceneResources.GetInstance().monsterSkillRangeFan_M;
                }
                else if (angle <= 60)
                {
                    rotateObject.GetChild(0).GetComponent<MeshRenderer>().material.mainTexture = SceneResources.GetInstance().monsterSkillRangeFan_L;
                }

            }
            else if (type == SuperSkillRangeType.CIRCLE)
            {
                //nothing.
            }

            if (rotateObject != null)
            {
                rotateObjectGO = rotateObject.gameObject;
                // Renamed so that the Find call above locates it on the next setup.
                rotateObject.name = "skillRange";
                rotateObject.SetParent(displayController.displayer);
                rotateObject.localPosition = new Vector3(0, 0, 1);
                // Local z is 1 and world z is forced to -2 while the indicator is hidden.
                // showSkillRange later moves it to -1.
                rotateObject.position = new Vector3(rotateObject.position.x, rotateObject.position.y, -2f);
                // Stays hidden until showSkillRange(true) is called.
                rotateObject.gameObject.SetActive(false);
                rotateObject.localRotation = Quaternion.Euler(0, 0, rotateAngle);
                displayObject = rotateObject.GetChild(0);
                displayController.ranger2 = displayObject.GetComponent<Renderer>();

                if (type == SuperSkillRangeType.FAN)
                {
                    // Fan and circle scale uniformly by rangeFactor2. The rectangle below scales x
                    // by rangeFactor2 and y by rangeFactor, and passes their ratio to the shader
                    // as _ratio. For example, 2 and 4 give 0.5.
                    rotateObject.localScale = new Vector3(rangeFactor2, rangeFactor2, 1);
                    displayObject.localPosition = new Vector3(0, 0, 0);
                }
                else if (type == SuperSkillRangeType.RECTANGLE)
                {
                    rotateObject.localScale = new Vector3((float)rangeFactor2, (float)rangeFactor, 1f);
                    displayObject.localPosition = new Vector3(0f, 0f, 0f);
                    rotateObject.GetComponentInChildren<Renderer>().material.SetFloat("_ratio", (float)rangeFactor2 / (float)rangeFactor);
                }
                else if (type == SuperSkillRangeType.CIRCLE)
                {
                    rotateObject.localScale = new Vector3((float)rangeFactor2, (float)rangeFactor2, 1f);
                    displayObject.localPosition = new Vector3(0f, 0f, 0f);
                }
            }
        }
        else
        {
            rotateObject.localRotation = Quaternion.Euler(0, 0, rotateAngle);
        }

        // Registers the indicator with the display controller on both the create path and the
        // reuse path.
        displayController.setBossSkillRange(rotateObject);
    }

    /// <summary>
    /// Does nothing before an indicator exists. Showing it also plays the aim sound and sets its
    /// depth.
    /// </summary>
    public virtual void showSkillRange(bool show)
    {
        if (rotateObject != null)
        {
            rotateObject.gameObject.SetActive(show);
            if (show == true)
            {
                AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_aim");
                updateSkillRangeZ(rotateObject);
            }
        }
    }

    /// <summary>
    /// Sets world z to -1 and keeps x and y.
    /// </summary>
    private void updateSkillRangeZ(Transform range)
    {
        Vector3 skillRangePosition = range.transform.position;
        skillRangePosition.z = -1f;
        range.transform.position = skillRangePosition;
    }

    /// <summary>
    /// Hook used by skillLock for both heroes and bombs. The base returns false, so nothing is ever
    /// locked.
    /// </summary>
    protected virtual ObscuredBool FindHeroInSkillRange(BattleObject theObject)
    {
        return false;
    }

    /**
	 * Find target in rectangle range.
	 */
    public List<BattleObject> CheckObjectInRange_Rectangle(List<BattleObject> theObjectList)
    {
        List<BattleObject> objectsInRange = new List<BattleObject>();

        foreach (BattleObject o in theObjectList)
        {
            if (CheckObjectInRange_Rectangle(o) == true)
            {
                objectsInRange.Add(o);
            }
        }

        return objectsInRange;
    }

    /// <summary>
    /// The rectangle starts at the indicator origin and extends along the rangeAngle direction.
    /// Length is measured along that axis and half the width across it, each enlarged by a quarter
    /// of the target's coinSize. For example, a target 3 units straight ahead (+y) with rangeAngle
    /// 0 gives n = 3 and m = 0, which is inside when rangeFactor ≥ 3 − coinSize/4.
    /// </summary>
    public ObscuredBool CheckObjectInRange_Rectangle(BattleObject theObject)
    {
        if (theObject == null || !theObject.surival)
        {
            return false;
        }

        Transform objectTransform = theObject.transform;
        Vector2 targetPosition = new Vector2(objectTransform.position.x, objectTransform.position.y);

        // The indicator position is read without a check, so SetUpRangeDisplay must have run
        // first.
        Vector2 bossPosition = new Vector2(rotateObject.position.x, rotateObject.position.y);

        float distance = Vector2.Distance(targetPosition, bossPosition);

        Vector2 touchVector = new Vector2((targetPosition.x - bossPosition.x), (targetPosition.y - bossPosition.y)).normalized;
        // Subtracting 90 makes 0 degrees point along +y, and the wrap below maps negative results
        // into 0–360.
        float touchAngle = Mathf.Atan2(touchVector.y, touchVector.x) * Mathf.Rad2Deg - 90;


        if (touchAngle > 360)
        {
            touchAngle -= 360;
        }
        else if (touchAngle < 0)
        {
            touchAngle += 360;
        }

        // Folded into 0–180, the smallest angle between the target and the facing direction.
        float objAngle = Mathf.Abs(touchAngle - this.rangeAngle);
        if (objAngle > 180)
        {
            objAngle = 360 - objAngle;
        }

        // n is the distance along the facing axis and m the distance across it. A negative n means
        // the target is behind the origin.
        float n = Mathf.Cos(objAngle * Mathf.Deg2Rad) * distance;
        float m = Mathf.Sin(objAngle * Mathf.Deg2Rad) * distance;

        if (n < 0)
        {
            return false;
        }
        else if (n > rangeFactor + (float)theObject.coinSize / 4)//寬度判斷
        {
            return false;
        }
        else if (m > (float)rangeFactor2 / 2 + (float)theObject.coinSize / 4)//高度判斷
        {
            return false;
        }

        return true;
    }

    /**
	 * Find target in circle range.
	 */
    public virtual List<BattleObject> CheckObjectInRange_Circle(List<BattleObject> theObjectList)
    {
        List<BattleObject> objectsInRange = new List<BattleObject>();

        foreach (BattleObject o in theObjectList)
        {
            if (CheckObjectInRange_Circle(o) == true)
            {
                objectsInRange.Add(o);
            }
        }

        return objectsInRange;
    }

    /// <summary>
    /// The target is inside if its distance from the indicator is at most rangeFactor/2 +
    /// coinSize/4. For example, rangeFactor 6 and coinSize 2 give a reach of 3.5.
    /// </summary>
    public virtual ObscuredBool CheckObjectInRange_Circle(BattleObject theObject)
    {
        if (theObject == null || theObject.surival == false)
        {
            return false;
        }

        Transform objectTransform = theObject.transform;
        Vector2 targetPosition = new Vector2(objectTransform.position.x, objectTransform.position.y);

        Vector2 bossPosition = new Vector2(rotateObject.position.x, rotateObject.position.y);

        float distance = Vector2.Distance(targetPosition, bossPosition);

        if (distance <= (float)rangeFactor / 2 + (float)theObject.coinSize / 4)
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    /**
	 * Find target in full screen range.
	 */
    public List<BattleObject> CheckObjectInRange_FullScreen(List<BattleObject> theObjectList)
    {
        List<BattleObject> objectsInRange = new List<BattleObject>();

        foreach (BattleObject o in theObjectList)
        {
            if (o.surival)
            {
                objectsInRange.Add(o);
            }
        }

        return objectsInRange;
    }

    /// <summary>
    /// Any non-null surviving object counts as in range.
    /// </summary>
    public ObscuredBool CheckObjectInRange_FullScreen(BattleObject theObject)
    {
        if (theObject == null || theObject.surival == false)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /**
	 * Find target in fan range.
	 */
    public List<BattleObject> CheckObjectInRange_Fan(List<BattleObject> theObjectList)
    {
        List<BattleObject> objectsInRange = new List<BattleObject>();

        foreach (BattleObject o in theObjectList)
        {
            if (CheckObjectInRange_Fan(o) == true)
            {
                objectsInRange.Add(o);
            }
        }

        return objectsInRange;
    }

    /// <summary>
    /// The target must be within rangeFactor2/2 + coinSize/4 of the indicator. It is then inside if
    /// its angle from currentAngle is less than rangeAngle. Otherwise it still counts when its
    /// perpendicular distance to the edge, sin(excess) × distance, is under coinSize/4. For
    /// example, with rangeAngle 30, a target 35° off at distance 4 has an excess of 5°, giving
    /// about 0.35, which is under 0.5 for coinSize 2.
    /// </summary>
    public ObscuredBool CheckObjectInRange_Fan(BattleObject theObject)
    {
        if (theObject == null || !theObject.surival)
        {
            return false;
        }

        Transform objectTransform = theObject.transform;
        Vector2 targetPosition = new Vector2(objectTransform.position.x, objectTransform.position.y);
        Vector2 bossPosition = new Vector2(rotateObject.position.x, rotateObject.position.y);

        float distance = Vector2.Distance(targetPosition, bossPosition);

        Vector2 touchVector = new Vector2((targetPosition.x - bossPosition.x), (targetPosition.y - bossPosition.y)).normalized;
        float touchAngle = Mathf.Atan2(touchVector.y, touchVector.x) * Mathf.Rad2Deg - 90;

        if (touchAngle > 360)
        {
            touchAngle -= 360;
        }
        else if (touchAngle < 0)
        {
            touchAngle += 360;
        }

        float objAngle = Mathf.Abs(touchAngle - this.currentAngle);
        if (objAngle > 180)
        {
            objAngle = 360 - objAngle;
        }

        if (distance > (float)rangeFactor2 / 2 + (float)theObject.coinSize / 4)
        {
            return false;
        }

        if (objAngle < this.rangeAngle)
        {
            return true;
        }

        float limit = objAngle - this.rangeAngle;
        // Beyond 90 degrees past the edge, the sine no longer measures distance to the edge line,
        // so the target is rejected.
        if (limit > 90)
        {
            return false;
        }

        float height = Mathf.Sin(limit * Mathf.Deg2Rad) * distance;
        if (height < (float)theObject.coinSize / 4)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Notifies the magic circle and props controllers, then gathers the live, active heroes and
    /// summons that Ranger.CheckInRange accepts. If there are any and the boss is neither stunned
    /// nor frozen, it plays the camera move and attack animation and then calls AfterAttack.
    /// Otherwise it resets the face and pauses briefly. Every path ends the round.
    /// </summary>
    protected override IEnumerator ProgressMonsterAttack(bool isActionAgain = false)
    {
        if (mBattleScene.magicCircleController != null)
        {
            mBattleScene.magicCircleController.onMonsterBeforeAttack(this);
        }

        if (mBattleScene.propsController != null)
        {
            mBattleScene.propsController.beforeAttack(this);
        }

        // A new list on each attack, so targets from an earlier attack never carry over.
        attackHerosList = new List<BattleObject>();
        List<Heros> tempEnemyList = mBattleScene.heroesList;

        for (int i = 0; i < tempEnemyList.Count; i++)
        {
            if (tempEnemyList[i] == null)
            {
                continue;
            }
            if (tempEnemyList[i].surival == false || tempEnemyList[i].gameObject.activeSelf == false)
            {
                continue;
            }

            if (Ranger.CheckInRange(this, tempEnemyList[i]))
            {
                attackHerosList.Add(tempEnemyList[i]);
            }
        }

        List<Summon> summonsList = mBattleScene.summonsList;

        for (int i = 0; i < summonsList.Count; i++)
        {
            if (summonsList[i] == null)
            {
                continue;
            }
            if (summonsList[i].surival == false || summonsList[i].gameObject.activeSelf == false)
            {
                continue;
            }

            if (Ranger.CheckInRange(this, summonsList[i]))
            {
                attackHerosList.Add(summonsList[i]);
            }
        }

        if (attackHerosList.Count > 0)
        {
            bool skipAction = false;

            // A single stunned or frozen status is enough to skip the attack.
            foreach (CoinsStatus ststus in mStatusList)
            {
                if (ststus.CheckIsStatus(CoinsStatus.status.Stunned) || ststus.CheckIsStatus(CoinsStatus.status.Frozen))
                {
                    skipAction = true;
                    break;
                }
            }

            if (!skipAction)
            {
                // The count is captured before the list is replaced below, because AfterAttack
                // receives it afterwards.
                int attackCount = attackHerosList.Count;
                numOfAttackEnemies = attackHerosList.Count;

                // The camera call returns how long to wait for its skill shot.
                yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackHerosList));

                mDisplayController.HideCanAttack();

                yield return StartCoroutine(tempAttackAnimator.Gogogo(this, attackHerosList));

                yield return 0;
                // The animator coroutine can return before the attack finishes, so this polls each
                // frame until the animator reports completion.
                while (!tempAttackAnimator.GetFinishAnimationAttack())
                {
                    yield return 0;
                }


                attackHerosList = new List<BattleObject>();
                AfterAttack(attackCount);
            }
            else
            {
                mDisplayController.SetFace(CoinsDisplayControl.FaceType.NORMAL);
                yield return new WaitForSeconds(0.2f);
                mDisplayController.HideCanAttack();
            }
        }
        else
        {
            mDisplayController.SetFace(CoinsDisplayControl.FaceType.NORMAL);
            yield return new WaitForSeconds(0.2f);
            mDisplayController.HideCanAttack();
        }

        // Reached on every branch, so the boss always hands over its turn.
        EndSelfRound();
    }

    /**
	 * Find closet hero.
	 */
    protected Heros FindClosetHero()
    {
        // Returns the nearest active hero by 2D distance. The first hero seeds the minimum, ties
        // keep the earlier hero, and an empty list gives null.
        List<Heros> heroList = mBattleScene.getActiveHeroList();
        int index = -1;
        float minDistance = 90000;

        for (int i = 0; i < heroList.Count; i++)
        {
            Heros h = heroList[i];
            Vector2 heroPosition = new Vector2(h.transform.position.x, h.transform.position.y);
            Vector2 monsterPosition = new Vector2(this.transform.position.x, this.transform.position.y);
            float distance = Vector2.Distance(heroPosition, monsterPosition);

            if (index == -1)
            {
                minDistance = distance;
                index = i;
            }
            else if (distance < minDistance)
            {
                minDistance = distance;
                index = i;
            }
        }

        if (index == -1)
        {
            return null;
        }
        else
        {
            return heroList[index];
        }
    }

    /// <summary>
    /// Hook for grouping targets by skill hit. The base returns an empty list.
    /// </summary>
    protected virtual List<List<BattleObject>> CheckHeroInSkillRange(List<BattleObject> theHeroList)
    {
        List<List<BattleObject>> killList = new List<List<BattleObject>>();

        return killList;
    }

    /// <summary>
    /// Default release: shows the action effect for 3.5 seconds, hides it and ends the round.
    /// Overrides must end the round themselves, because MonsterAction does not.
    /// </summary>
    protected virtual IEnumerator BurstSkill()
    {
        BossSkillAction.gameObject.SetActive(true);
        yield return new WaitForSeconds(3.5f);
        BossSkillAction.gameObject.SetActive(false);

        EndSelfRound();
    }

    /// <summary>
    /// Damage hook. The base only waits one frame.
    /// </summary>
    protected virtual IEnumerator DamageHero(float delayTime, List<BattleObject> targetList)
    {
        yield return 0;
    }

    /// <summary>
    /// Undoes every lock this boss could have placed, following the same hero and bomb flags as
    /// skillLock.
    /// </summary>
    protected void ReleaseAllAim()
    {
        if (skillLockHero)
        {
            List<BattleObject> heroes = GetHeroInBattleObject();

            for (int i = 0; i < heroes.Count; i++)
            {
                heroes[i].TargetUnlockMe(this);
            }
        }

        if (skillLockBomb)
        {
            foreach (Bomb bomb in mBattleScene.bombList)
            {
                if (bomb != null)
                {
                    bomb.TargetUnlockMe(this);
                }
            }
        }
    }

    /// <summary>
    /// While this boss is enabled, alive and charged, it locks each hero or bomb that
    /// FindHeroInSkillRange accepts and unlocks the rest. In any other state it leaves existing
    /// locks untouched.
    /// </summary>
    public virtual void skillLock()
    {
        if (!skillLockHero && !skillLockBomb)
        {
            return;
        }

        if (enabled)
        {
            if (surival && skillInCharge == true)
            {
                if (skillLockHero)
                {
                    List<BattleObject> heroes = GetHeroInBattleObject();

                    for (int i = 0; i < heroes.Count; i++)
                    {
                        bool heroInRange = FindHeroInSkillRange(heroes[i]);

                        if (heroInRange)
                        {
                            heroes[i].TargetLockMe(this);
                        }
                        else
                        {
                            heroes[i].TargetUnlockMe(this);
                        }
                    }
                }

                if (skillLockBomb)
                {
                    List<Bomb> bombs = mBattleScene.bombList;

                    foreach (Bomb bomb in bombs)
                    {
                        if (bomb == null)
                        {
                            continue;
                        }

                        bool bombInRange = FindHeroInSkillRange(bomb);

                        // The unlock branch is the exact complement of the lock condition, so each
                        // non-null bomb is either locked or unlocked.
                        if (bomb.enabled && bomb.gameObject.activeSelf && bombInRange)
                        {
                            bomb.TargetLockMe(this);
                        }
                        else if (!bomb.enabled || !bomb.gameObject.activeSelf || !bombInRange)
                        {
                            bomb.TargetUnlockMe(this);
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// Base cleanup runs first, then the locks are released, so disabling a boss frees its targets.
	/// </summary>
	protected override void OnDisable()
	{
		base.OnDisable ();
		ReleaseAllAim ();
	}

    #region 儲存資料

    /// <summary>
    /// Extends the base data with one BossData entry. It stores the world position and local scale
    /// of five transforms, with missing transforms left at their defaults, plus both range
    /// renderers' enabled flags, the indicator's active state and the skill fields.
    /// </summary>
    public override BattleObjectData save()
    {
        BattleObjectData data = base.save();

        BossData boss = new BossData();

        if (BossSkillCharge != null)
        {
            boss.px1 = BossSkillCharge.position.x;
            boss.py1 = BossSkillCharge.position.y;
            boss.pz1 = BossSkillCharge.position.z;

            boss.sx1 = BossSkillCharge.localScale.x;
            boss.sy1 = BossSkillCharge.localScale.y;
            boss.sz1 = BossSkillCharge.localScale.z;
        }

        if (BossSkillReady != null)
        {
            boss.px2 = BossSkillReady.position.x;
            boss.py2 = BossSkillReady.position.y;
            boss.pz2 = BossSkillReady.position.z;

            boss.sx2 = BossSkillReady.localScale.x;
            boss.sy2 = BossSkillReady.localScale.y;
            boss.sz2 = BossSkillReady.localScale.z;
        }

        if (BossSkillAction != null)
        {
            boss.px3 = BossSkillAction.position.x;
            boss.py3 = BossSkillAction.position.y;
            boss.pz3 = BossSkillAction.position.z;

            boss.sx3 = BossSkillAction.localScale.x;
            boss.sy3 = BossSkillAction.localScale.y;
            boss.sz3 = BossSkillAction.localScale.z;
        }

        if (displayObject != null)
        {
            boss.px4 = displayObject.position.x;
            boss.py4 = displayObject.position.y;
            boss.pz4 = displayObject.position.z;

            boss.sx4 = displayObject.localScale.x;
            boss.sy4 = displayObject.localScale.y;
            boss.sz4 = displayObject.localScale.z;
        }

        if (rotateObject != null)
        {
            boss.px5 = rotateObject.position.x;
            boss.py5 = rotateObject.position.y;
            boss.pz5 = rotateObject.position.z;

            boss.sx5 = rotateObject.localScale.x;
            boss.sy5 = rotateObject.localScale.y;
            boss.sz5 = rotateObject.localScale.z;
        }

        if (displayController.ranger != null)
        {
            boss.range1 = displayController.ranger.enabled;
        }

        if (displayController.ranger2 != null)
        {
            boss.range2 = displayController.ranger2.enabled;
        }

        if (rotateObjectGO != null)
        {
            boss.rotateObjectGO = rotateObjectGO.activeSelf;
        }

        boss.rangeAngle = rangeAngle;
        boss.currentAngle = currentAngle;
        boss.changeAngle = changeAngle;
        boss.aimAlpha = aimAlpha;
        boss.canSkillStop = canSkillStop;
        boss.skillLockHero = skillLockHero;
        boss.skillLockBomb = skillLockBomb;
        boss.skillInCharge = skillInCharge;
        boss.mRangeType = mRangeType;

        data.bossData = new List<BossData>();
        data.bossData.Add(boss);

        return data;
    }

    /// <summary>
    /// Expects the single BossData entry written by save. The scalar fields are restored first. A
    /// charged boss with a range type then gets its indicator rebuilt and shown, and the saved
    /// transforms, renderer flags and active state override that display.
    /// </summary>
    public override void load(BattleObjectData data)
    {
        base.load(data);

        BossData boss = data.bossData[0];
        this.rangeAngle = boss.rangeAngle;
        this.currentAngle = boss.currentAngle;
        this.changeAngle = boss.changeAngle;
        this.aimAlpha = boss.aimAlpha;
        this.canSkillStop = boss.canSkillStop;
        this.skillLockHero = boss.skillLockHero;
        this.skillLockBomb = boss.skillLockBomb;
        this.skillInCharge = boss.skillInCharge;
        this.mRangeType = boss.mRangeType;

        if (skillInCharge)
        {
            if (mRangeType != SuperSkillRangeType.COUNT)
            {
                SetUpRangeDisplay(mRangeType, rangeAngle, currentAngle);
                showSkillRange(true);
            }
        }

        if (BossSkillCharge != null)
        {
            BossSkillCharge.transform.position = new Vector3(boss.px1, boss.py1, boss.pz1);
            BossSkillCharge.transform.localScale = new Vector3(boss.sx1, boss.sy1, boss.sz1);
        }

        if (BossSkillReady != null)
        {
            BossSkillReady.transform.position = new Vector3(boss.px2, boss.py2, boss.pz2);
            BossSkillReady.transform.localScale = new Vector3(boss.sx2, boss.sy2, boss.sz2);
        }

        if (BossSkillAction != null)
        {
            BossSkillAction.transform.position = new Vector3(boss.px3, boss.py3, boss.pz3);
            BossSkillAction.transform.localScale = new Vector3(boss.sx3, boss.sy3, boss.sz3);
        }

        if (displayObject != null)
        {
            displayObject.transform.position = new Vector3(boss.px4, boss.py4, boss.pz4);
            displayObject.transform.localScale = new Vector3(boss.sx4, boss.sy4, boss.sz4);
        }

        if (rotateObject != null)
        {
            rotateObject.transform.position = new Vector3(boss.px5, boss.py5, boss.pz5);
            rotateObject.transform.localScale = new Vector3(boss.sx5, boss.sy5, boss.sz5);
        }

        if (displayController.ranger != null)
        {
            displayController.ranger.enabled = boss.range1;
        }

        if (displayController.ranger2 != null)
        {
            displayController.ranger2.enabled = boss.range2;
        }

        if (rotateObjectGO != null)
        {
            // Applied last so that a saved hidden indicator stays hidden even after
            // showSkillRange(true) ran above.
            rotateObjectGO.gameObject.SetActive(boss.rotateObjectGO);
        }
    }
    #endregion
}
