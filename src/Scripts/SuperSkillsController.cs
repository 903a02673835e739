/*
 * Runs one hero's super skill from activation through aiming to confirm or cancel, and can replay
 * a recorded use. UseSkill checks readiness, changes the round state and stores the hero id and
 * skill in fields. The aiming callbacks, the target reports, ConfirmUseSkill and CancelUseSkill
 * all read those fields, so a successful UseSkill has to come first. Each aiming step recomputes
 * targets through GetObjectInRange and updateAim, which locks or unlocks the aim marker on every
 * object that allBattleObject gathers. ConfirmUseSkill starts the skill's coroutine according to
 * its kind, and useSkillByData rebuilds a use from a dictionary and confirms it after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一般這是屬於戰鬥層的 hero 的 Controller
/// 操作 technique 轉到另一個 Controller 驅動 
/// </summary>
public class SuperSkillsController : MonoBehaviour
{
    /// <summary>
    /// Set by UseSkill and read by ConfirmUseSkill(List) to pick the hero whose hyper state is
    /// reset before the skill fires.
    /// </summary>
    int currentActiveHeroID;
    /// <summary>
    /// Stays null until the first successful UseSkill. onTouch, the aiming methods, ConfirmUseSkill
    /// and updateAim dereference it without a check, and only CancelUseSkill has a fallback.
    /// </summary>
    private SuperSkills currentActiveSuperSkill;
    private Vector3 targetPosition = Vector3.zero;

    /// <summary>
    /// Looks up the scene singleton again on every access instead of caching it.
    /// </summary>
    private TempSceneController tempSceneController
    {
        get
        {
            return TempSceneController.GetInstance();
        }
    }

    /// <summary>
    /// Each call adds one more SuperSkills component to this GameObject. The component is set up
    /// from the hero's super skill and level, cast to int, and from the given cooldown.
    /// </summary>
    public SuperSkills AddSkill(Heros hero, int skillCd)
    {
        SuperSkills newSkill = this.gameObject.AddComponent<SuperSkills>();
        newSkill.SetUp(hero, (int)hero.superSkill, (int)hero.superSkillLevel, skillCd);
        return newSkill;

    }
    /// <summary>
    /// 目前 skill 的釋放條件是要能動，SP 滿了，是自己的 Hero
    /// </summary>
    public bool CanUseSkill2(int heroID, SuperSkills superSkill)
    {
        // SP has to equal maxSP exactly. heroID indexes heroesList directly, so an id outside the
        // list fails here.
        if (superSkill.currentSP != superSkill.maxSP) return false;
        if (!tempSceneController.heroesList[heroID].surival) return false;
        if (!tempSceneController.heroesList[heroID].gameObject.activeSelf) return false;

        return true;
    }
    /// <summary>
    /// Adds three conditions to CanUseSkill2: the round must be in HEROSTART, this controller's
    /// GameObject must be active, and the scene controller must allow skills. It is virtual, so a
    /// subclass can change the rule.
    /// </summary>
    public virtual bool CanUseSkill(int heroID, SuperSkills superSkill)
    {
        if (!CanUseSkill2(heroID, superSkill)) return false;
        if (tempSceneController.roundState != BattleProcess.RoundStates.HEROSTART) return false;
        if (!this.gameObject.activeSelf) return false;

        if (!tempSceneController.CanUseSkill()) return false;

        return true;
    }

    //BattleProcess 直接呼叫的 function 藉此使用 技能
    //SuperSkillController 負責技能的輸入和範圍
    public bool UseSkill(int heroID)
    {
        // Uses the skill component held by that hero.
        return UseSkill(heroID, tempSceneController.heroesList[heroID].mSuperSkillControl);
    }

    public bool UseSkill(int heroID, SuperSkills superSkill)
    {
        // The round state, the stored fields and all aiming setup change only when the check
        // passes. The same bool is returned either way.
        bool check = CanUseSkill(heroID, superSkill);
        if (check)
        {
            tempSceneController.UpdateRoundStates(17);

            // These two fields are the shared state that every later aiming, confirm and cancel
            // call works on.
            currentActiveHeroID = heroID;
            currentActiveSuperSkill = superSkill;

            tempSceneController.TapedUseSkill();
            // Shows the range preview only for skills aimed by area. Full-screen, one-target and
            // two-target types and team or monster picks have no area to show.
            if (superSkill.superSkillData.rangeType != SuperSkillRangeType.FULLSCREEN &&
                superSkill.superSkillData.rangeType != SuperSkillRangeType.TARGET_ONE &&
                superSkill.superSkillData.rangeType != SuperSkillRangeType.TARGET_TWO &&
                !superSkill.isTargetTeam && !superSkill.isTargetMonster2)
            {

                superSkill.showRangeObject(true);

                List<BattleObject> targets = superSkill.GetObjectInRange();
                updateAim(targets);
            }

            // Teleport, fly and summon skills reset their MoveRange and centre the rotate object.
            // canFire then comes from the tile check. Target-pick skills start with canFire false
            // until a target is reported.
            if (superSkill.isTeleport || superSkill.isFly||superSkill.isSummon)
            {
                superSkill.baseObject.GetComponent<MoveRange>().reset();
                if (superSkill.isFly)
                {
                    superSkill.setRectFlyBasePosition();
                }

                superSkill.rotateObject.localPosition = new Vector3(0, 0, 0);
                checkTeleportCanFire();
            }
            else if (superSkill.isTargetTeam || superSkill.isTargetMonster2)
            {
                superSkill.canFire = false;
            }

            // Movable skills also start centred on their parent.
            if (superSkill.canMove)
            {

                superSkill.rotateObject.localPosition = new Vector3(0, 0, 0);

            }
            tempSceneController.heroesList[tempSceneController.getMyPlayerIndex()].displayController.HideCanAttack();

            // skillRange is passed to the camera. It is set to -1 for full-screen and target
            // types, for SIXWIND and for baoGbro, and to 999 for SIXPhone. A plain rectangle is
            // doubled, so a base of 3 becomes 6. SIXPhone is checked last, so it overrides every
            // earlier value.
            float skillRange = SuperSkillDefine.GetSuperSkillRange(superSkill.superSkillData, superSkill.isMagicCircle);
            if (superSkill.superSkillData.rangeType == SuperSkillRangeType.FULLSCREEN || superSkill.superSkillData.rangeType == SuperSkillRangeType.TARGET_ONE || superSkill.superSkillData.rangeType == SuperSkillRangeType.TARGET_TWO)
            {
                skillRange = -1;
            }
            else if (superSkill.superSkillData.rangeType == SuperSkillRangeType.RECTANGLE)
            {
                if (superSkill.SIXWIND == true)
                {
                    skillRange = -1;
                }
                else
                {
                    skillRange = skillRange * 2;     //特別處理矩形範圍判斷跟矩形大小一樣 所以把中心點調到 (0,0)，再增加判斷距離，算起來跟原本一樣
                }
            }
            if (superSkill.baoGbro == true)
            {
                skillRange = -1;
            }
            if (superSkill.SIXPhone == true)
            {
                skillRange = 999;
            }
            BattleFieldCamera.getInstance().heroReadyUseSkill(tempSceneController.heroesList[tempSceneController.getMyPlayerIndex()], skillRange);

            if (superSkill.rotateObject != null)
            {
                // Only z is changed to -1.6, and x and y are kept.
                superSkill.rotateObject.position = new Vector3(superSkill.rotateObject.position.x, superSkill.rotateObject.position.y, -1.6f);
            }

            // Recomputes the aim after the camera and z changes, with the same type filter as the
            // first preview block.
            if (superSkill.superSkillData.rangeType != SuperSkillRangeType.FULLSCREEN &&
                superSkill.superSkillData.rangeType != SuperSkillRangeType.TARGET_ONE &&
                superSkill.superSkillData.rangeType != SuperSkillRangeType.TARGET_TWO &&
                !superSkill.isTargetTeam && !superSkill.isTargetMonster2)
            {
                List<BattleObject> targets = superSkill.GetObjectInRange();
                updateAim(targets);
            }

            // Clears the team targets left from an earlier selection so that a new pick starts
            // empty.
            if (superSkill.targetTeamId != null)
            {
                superSkill.targetTeamId.Clear();
            }
        }
        return check;
    }
    /// <summary>
    /// Dispatches a drag by range type. CIRCLE moves by the delta, and only when canMove is set.
    /// FAN and the two rectangle types rotate toward the touch point. Other types, and team or
    /// monster picks, ignore the touch.
    /// </summary>
    public void onTouch(Vector2 touchPos, Vector2 delta)
    {
        SuperSkills superSkill = currentActiveSuperSkill;
        if (superSkill.isTargetMonster2 || superSkill.isTargetTeam) return;  //目標釋放囉~~

        SuperSkillRangeType skillType = superSkill.superSkillData.rangeType;

        switch (skillType)
        {
            case SuperSkillRangeType.CIRCLE:

                if (superSkill.canMove)
                {
                    MoveSkillAiming(delta);
                }
                break;

            case SuperSkillRangeType.FAN:

                RotateSkillAiming(touchPos);
                break;

            case SuperSkillRangeType.RECTANGLE:

                RotateSkillAiming(touchPos);
                break;

            case SuperSkillRangeType.RECTANGLEANDCIRCLE:

                RotateSkillAiming(touchPos);
                break;
        }
    }
    /// <summary>
    /// Rotates the active skill toward the touch point and then refreshes the targets.
    /// </summary>
    public void RotateSkillAiming(Vector2 mousePos)
    {
        SuperSkills superSkill = currentActiveSuperSkill;

        superSkill.UpdateAngle(mousePos);

        updateAfterRotateRange();
    }
    /// <summary>
    /// Also called by useSkillByData after it sets the range transforms directly. Fly skills
    /// re-check the tile after each rotation.
    /// </summary>
    public void updateAfterRotateRange()   //外部介接口
    {
        SuperSkills superSkill = currentActiveSuperSkill;
        List<BattleObject> targets = superSkill.GetObjectInRange();
        updateAim(targets);

        if (superSkill.isFly)
        {
            checkTeleportCanFire();
        }
    }
    /// <summary>
    /// Moves the active skill's range by the drag delta and then refreshes canFire and the aim.
    /// </summary>
    public void MoveSkillAiming(Vector2 delta)
    {
        SuperSkills superSkill = currentActiveSuperSkill;

        superSkill.updatePos(delta);

        updateAfterMoveRange();

    }
    /// <summary>
    /// Teleport and summon skills get canFire from the tile check, and every other skill is set to
    /// canFire true after a move. Targets are recomputed only when the range is not NO.
    /// </summary>
    public void updateAfterMoveRange()    //外部介接口
    {
        SuperSkills superSkill = currentActiveSuperSkill;

        if (superSkill.isTeleport || superSkill.isSummon)
        {
            checkTeleportCanFire();
        }
        else
        {
            superSkill.canFire = true;
        }

        if (superSkill.superSkillData.range != SuperSkillRange.NO)
        {
            List<BattleObject> targets = superSkill.GetObjectInRange();
            updateAim(targets);
        }

    }
    /// <summary>
    /// Tests the base object's position. Where the first child is named "range", the "base" sprite
    /// is looked up on the rotate object's parent, otherwise on the rotate object itself. A valid
    /// tile sets the sprite colour's alpha to 2 and an invalid one sets it to 1. Only the valid
    /// case also sets the _alpha shader value on the range's second child.
    /// </summary>
    private void checkTeleportCanFire()
    {
        SuperSkills superSkill = currentActiveSuperSkill;

        if (tileCanUseSkill(superSkill.baseObject.position))
        {
            superSkill.canFire = true;
            if (superSkill.rotateObject.GetChild(0).name == "range")
            {
                superSkill.rotateObject.GetChild(0).GetChild(1).GetComponent<Renderer>().material.SetFloat("_alpha", 1.0f);
                Material circleMat = superSkill.rotateObject.parent.FindChild("base").GetComponent<SpriteRenderer>().material;
                circleMat.color = new Color(circleMat.color.r, circleMat.color.g, circleMat.color.b, 2);
            }
            else
            {
                Material circleMat2 = superSkill.rotateObject.FindChild("base").GetComponent<SpriteRenderer>().material;
                circleMat2.color = new Color(circleMat2.color.r, circleMat2.color.g, circleMat2.color.b, 2);
            }

        }
        else
        {
            superSkill.canFire = false;
            if (superSkill.rotateObject.GetChild(0).name == "range")
            {
                Material circleMat = superSkill.rotateObject.parent.FindChild("base").GetComponent<SpriteRenderer>().material;
                circleMat.color = new Color(circleMat.color.r, circleMat.color.g, circleMat.color.b, 1);
            }
            else
            {
                Material circleMat = superSkill.rotateObject.FindChild("base").GetComponent<SpriteRenderer>().material;
                circleMat.color = new Color(circleMat.color.r, circleMat.color.g, circleMat.color.b, 1);
            }
        }
    }

    /// <summary>
    /// 按確定的時候呼叫這 function 
    /// </summary>
    public bool ConfirmUseSkill()
    {
        // Collects the current hits and passes them to the scene controller, with the rotate, base
        // and second rotate transforms and the team ids, before confirming. The overload that
        // takes a list skips this notice.
        SuperSkills superSkill = currentActiveSuperSkill;


        List<BattleObject> targetInHit = superSkill.GetObjectInRange();

        tempSceneController.onConfirmUseSkill(superSkill.rotateObject, targetInHit, superSkill.targetTeamId, superSkill.baseObject, superSkill.rotateObject2);

        return ConfirmUseSkill(targetInHit);
    }

    public bool ConfirmUseSkill(List<BattleObject> targetInHit)
    {
        // If the round is already in HEROSKILLUSE, this returns true and does nothing else. Once
        // that state is reached, a repeated confirm cannot start the skill again or count it
        // twice.
        if (tempSceneController.roundState == BattleProcess.RoundStates.HEROSKILLUSE) return true;

        SuperSkills superSkill = currentActiveSuperSkill;

        // The scene hook and the hyper reset run before the round state moves on.
        tempSceneController.beforeUseSkill();

        tempSceneController.heroesList[currentActiveHeroID].resetHyperBeforeSkill();

        tempSceneController.UpdateRoundStates(18);

        tempSceneController.TapedConfirmSkill();



        List<SuperSkillStatus> statusList = superSkill.superSkillData.statusList;

        // Starts exactly one coroutine on the skill component, checked in this order: teleport,
        // exchange, fly, then the general UseSkill.
        if (superSkill.isTeleport)
        {
            superSkill.StartCoroutine(superSkill.UseSkill_TELEPORT(targetInHit, superSkill.rotateObject.transform.position));

            targetPosition = Vector3.zero;
        }
        else if (superSkill.isExchange)
        {
            superSkill.StartCoroutine(superSkill.UseSkill_EXCHANGE(targetInHit));
        }
        else if (superSkill.isFly)
        {
            superSkill.StartCoroutine(superSkill.UseSkill_FlyToPosition(targetInHit));
        }
        else
        {
            superSkill.StartCoroutine(superSkill.UseSkill(targetInHit));
        }



        // Hides the range object for every type except full-screen and the target types. Team and
        // monster picks are not excluded here.
        if (superSkill.superSkillData.rangeType != SuperSkillRangeType.FULLSCREEN &&
            superSkill.superSkillData.rangeType != SuperSkillRangeType.TARGET_ONE &&
            superSkill.superSkillData.rangeType != SuperSkillRangeType.TARGET_TWO)
            superSkill.showRangeObject(false);

        removeAllAim();

        // Counts one skill use for each confirm that gets past the early return.
        StatisticController.GetInstance().AddToBattleStat(BattleStatName.Number_Of_Skill_Used, 1);

        return true;
    }
    public void CancelUseSkill()
    {
        SuperSkills superSkill = currentActiveSuperSkill;
        if (currentActiveSuperSkill == null)//海王ai傳回的技能沒執行到設currentActiveSuperSkill會是null，所以給currentActiveSuperSkill初始值
        {
            int myHeroIndex = tempSceneController.getMyPlayerIndex();
            superSkill = tempSceneController.heroesList[myHeroIndex].mSuperSkillControl;
        }
        // A cancel has no effect once the skill is already being used.
        if (tempSceneController.roundState != BattleProcess.RoundStates.HEROSKILLUSE)
        {
            tempSceneController.TapedCancelSkill();
            tempSceneController.CancelUseSkill_UpdateRoundFlow();

            // Hides the range, clears the aim markers, shows the attack display again and resets
            // hero move input, which undoes what UseSkill set up.
            if (superSkill.superSkillData.rangeType != SuperSkillRangeType.FULLSCREEN &&
                superSkill.superSkillData.rangeType != SuperSkillRangeType.TARGET_ONE &&
                superSkill.superSkillData.rangeType != SuperSkillRangeType.TARGET_TWO)
                superSkill.showRangeObject(false);

            removeAllAim();

            tempSceneController.heroesList[tempSceneController.getMyPlayerIndex()].displayController.DisplayCanAttack();
            FingerGestureForBattle.getInstance().ResetHeroMoveInput2();
        }
    }

    /// <summary>
    /// Performs the same full-SP test as the first check in CanUseSkill2, without the hero state
    /// checks.
    /// </summary>
    public bool CheckSkillReady(SuperSkills superSkill)
    {
        if (superSkill.currentSP == superSkill.maxSP)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Works on a copy of targetList and adds to that copy, so the caller's list is not changed.
    /// The special flags add non-hero objects whose distance to a point is at most radius +
    /// coinSize/4. For example, with SIXPhone's radius 5 and a coinSize of 8, an object within 7
    /// units is added.
    /// </summary>
    public void updateAim(List<BattleObject> targetList)
    {
        Heros currentHero = tempSceneController.heroesList[tempSceneController.getMyPlayerIndex()];

        List<BattleObject> allObject = allBattleObject();

        List<BattleObject> allTargetList = new List<BattleObject>();
        targetList = new List<BattleObject>(targetList);
        allTargetList = targetList;
        // SIXPhone measures from each transform in SIXTList. The Contains check keeps any object
        // already in the list from being added again.
        if (currentActiveSuperSkill.SIXPhone == true)
        {
            foreach (Transform item in currentActiveSuperSkill.SIXTList)
            {
                foreach (BattleObject obj in allObject)
                {
                    if (((obj is Heros) == false) && targetList.Contains(obj) == false)
                    {
                        Vector2 objPoint = new Vector2(obj.transform.position.x, obj.transform.position.y);
                        Vector2 SkillPoint = new Vector2(item.position.x, item.position.y);

                        float distance = Vector2.Distance(SkillPoint, objPoint);
                        if (distance <= 5 + obj.coinSize / 4.0f)
                        {
                            allTargetList.Add(obj);
                        }
                    }
                }
            }
        }
        // The copy is cleared here, so the targetList.Contains test is false from now on. KoBe
        // therefore replaces the GetObjectInRange result with every non-hero within half the
        // CIRCLE range of the rotate object.
        if (currentActiveSuperSkill.KoBe == true)
        {
            allTargetList.Clear();
            List<Transform> monsterList = new List<Transform>();
            foreach (Monster item in tempSceneController.getActiveMonsterList())
            {
                monsterList.Add(item.transform);
            }
            foreach (BattleObject obj in allObject)
            {
                if (((obj is Heros) == false) && targetList.Contains(obj) == false)
                {
                    Vector2 objPoint = new Vector2(obj.transform.position.x, obj.transform.position.y);
                    Vector2 SkillPoint = new Vector2(currentActiveSuperSkill.rotateObject.position.x, currentActiveSuperSkill.rotateObject.position.y);

                    float distance = Vector2.Distance(SkillPoint, objPoint);
                    if (distance <= SuperSkillDefine.GetSuperSkillRange(SuperSkillRangeType.CIRCLE, currentActiveSuperSkill.superSkillData.range) / 2 + obj.coinSize / 4.0f)
                    {
                        allTargetList.Add(obj);
                    }
                }
            }
        }
        // Hides the four extra markers, then adds non-heroes within half the CIRCLE range of each
        // active hero. Objects near several heroes may be added more than once, which matters only
        // for the Contains test below.
        if (currentActiveSuperSkill.baoGbro == true)
        {
            List<Transform> bpList = new List<Transform>();
            List<Heros> heroList = new List<Heros>();
            Transform tr1 = currentActiveSuperSkill.rotateObject2;
            Transform tr2 = currentActiveSuperSkill.rotateObject3;
            Transform tr3 = currentActiveSuperSkill.rotateObject4;
            Transform tr4 = currentActiveSuperSkill.rotateObject5;
            bpList.Add(tr1);
            bpList.Add(tr2);
            bpList.Add(tr3);
            bpList.Add(tr4);
            for (int i = 0; i < bpList.Count; i++)
            {
                bpList[i].gameObject.SetActive(false);
            }
            Transform tr = currentActiveSuperSkill.rotateObject;
            foreach (Heros hr in tempSceneController.getActiveHeroList())
            {
                Transform htr = hr.transform;
                foreach (BattleObject obj in allObject)
                {
                    if (((obj is Heros) == false) && targetList.Contains(obj) == false)
                    {
                        Vector2 objPoint = new Vector2(obj.transform.position.x, obj.transform.position.y);
                        Vector2 SkillPoint = new Vector2(htr.position.x, htr.position.y);

                        float distance = Vector2.Distance(SkillPoint, objPoint);
                        if (distance <= SuperSkillDefine.GetSuperSkillRange(SuperSkillRangeType.CIRCLE, currentActiveSuperSkill.superSkillData.range) / 2 + obj.coinSize / 4.0f)
                        {
                            allTargetList.Add(obj);
                        }
                    }
                }
            }
            // Shows one marker at each active hero other than the skill's master, in list order.
            for (int i = 0; i < tempSceneController.getActiveHeroList().Count; i++)
            {
                if (tempSceneController.getActiveHeroList()[i] != null && tempSceneController.getActiveHeroList()[i] != currentActiveSuperSkill.master)
                {
                    heroList.Add(tempSceneController.getActiveHeroList()[i]);
                }
            }
            for (int j = 0; j < heroList.Count; j++)
            {
                bpList[j].gameObject.SetActive(true);
                bpList[j].position = heroList[j].transform.position;
            }


        }
        // Adds non-heroes within 7.5 + coinSize/4 of the second rotate object.
        if (currentActiveSuperSkill.SIXFLY == true || currentActiveSuperSkill.SIXWIND == true)
        {
            foreach (BattleObject obj in allObject)
            {
                if (((obj is Heros) == false) && targetList.Contains(obj) == false)
                {
                    Vector2 objPoint = new Vector2(obj.transform.position.x, obj.transform.position.y);
                    Vector2 SkillPoint = new Vector2(currentActiveSuperSkill.rotateObject2.position.x, currentActiveSuperSkill.rotateObject2.position.y);

                    float distance = Vector2.Distance(SkillPoint, objPoint);
                    if (distance <= 7.5f + obj.coinSize / 4.0f)
                    {
                        allTargetList.Add(obj);
                    }
                }
            }
        }
        // Every gathered object is locked when it is in the list and unlocked otherwise. The lock
        // is tied to the local player's hero.
        foreach (BattleObject obj in allObject)
        {



            if (allTargetList.Contains(obj))
            {
                obj.TargetLockMe(currentHero);
            }
            else // 瞄準點不該受 冰凍 影響
            {
                obj.TargetUnlockMe(currentHero);
            }

            // A skill with healDamage always leaves heroes unlocked, even when they were in the
            // list.
            if (obj.battleObjectType == BattleObject.BattleObjectType.HERO)
                if (currentHero.mSuperSkillControl.healDamage) obj.TargetUnlockMe(currentHero);
        }

    }

    /// <summary>
    /// Gathers heroes, then monsters, then attackable props, then hero NPCs, and keeps each one
    /// that is non-null, alive and active. The props controller and the NPC list may be null and
    /// are skipped if so; the hero and monster lists are not checked.
    /// </summary>
    public List<BattleObject> allBattleObject()
    {
        List<BattleObject> allObject = new List<BattleObject>();


        foreach (var obj in tempSceneController.heroesList)
        {
            if (obj != null && obj.surival && obj.gameObject.activeSelf)
            {
                allObject.Add(obj);
            }

        }


        foreach (var obj in tempSceneController.monstersList)
        {
            if (obj != null && obj.surival && obj.gameObject.activeSelf)
            {
                allObject.Add(obj);
            }

        }

        if (tempSceneController.propsController != null)
        {
            foreach (var obj in tempSceneController.propsController.heroCanAttackList)
            {
                if (obj != null && obj.surival && obj.gameObject.activeSelf)
                {
                    allObject.Add(obj);
                }

            }
        }


        if (tempSceneController.heroNpcList != null)
        {
            foreach (var obj in tempSceneController.heroNpcList)
            {
                if (obj != null && obj.surival && obj.gameObject.activeSelf)
                {
                    allObject.Add(obj);
                }

            }
        }

        return allObject;

    }

    /// <summary>
    /// Uses the same four sources and filter as allBattleObject and unlocks each object for the
    /// local player's hero.
    /// </summary>
    public void removeAllAim()
    {
        BattleObject currentHero = tempSceneController.heroesList[tempSceneController.getMyPlayerIndex()];


        foreach (var obj in tempSceneController.heroesList)
        {
            if (obj != null && obj.surival && obj.gameObject.activeSelf)
                obj.TargetUnlockMe(currentHero);

        }


        foreach (var obj in tempSceneController.monstersList)
        {
            if (obj != null && obj.surival && obj.gameObject.activeSelf)
                obj.TargetUnlockMe(currentHero);

        }

        if (tempSceneController.propsController != null)
        {
            foreach (var obj in tempSceneController.propsController.heroCanAttackList)
            {
                if (obj != null && obj.surival && obj.gameObject.activeSelf)
                    obj.TargetUnlockMe(currentHero);
            }
        }


        if (tempSceneController.heroNpcList != null)
        {
            foreach (var obj in tempSceneController.heroNpcList)
            {
                if (obj != null && obj.surival && obj.gameObject.activeSelf)
                    obj.TargetUnlockMe(currentHero);

            }
        }

    }
    /// <summary>
    /// Needs both a valid tile on the map and MoveRange.canFire. Note that it reads the skill of
    /// the hero at currentHeroID, not the stored active skill.
    /// </summary>
    public bool tileCanUseSkill(Vector3 pos)
    {
        SuperSkills superSkill = tempSceneController.heroesList[(int)tempSceneController.currentHeroID].mSuperSkillControl;
        return tempSceneController.mTileMap.validPositionForUseMoveSkill(pos) && superSkill.baseObject.GetComponent<MoveRange>().canFire();
    }


    /// <summary>
    /// Passes the team id to the local player's current hero skill, then refreshes the aim from the
    /// active skill.
    /// </summary>
    public void reportTargetHero(int teamId)
    {
        SuperSkills teleport = tempSceneController.getMyHeroList()[tempSceneController.getMyCurrentHeroTeamId()].mSuperSkillControl;
        teleport.reportTargetHero(teamId);

        List<BattleObject> targets = currentActiveSuperSkill.GetObjectInRange();
        updateAim(targets);
    }
    /// <summary>
    /// Works like reportTargetHero, and when isbject2 is set it also appends that skill's Range to
    /// the targets.
    /// </summary>
    public void reportTargetMonster(int index)
    {
        SuperSkills teleport = tempSceneController.getMyHeroList()[tempSceneController.getMyCurrentHeroTeamId()].mSuperSkillControl;
        teleport.reportTargetMonster(index);
        List<BattleObject> targets = currentActiveSuperSkill.GetObjectInRange();
        if (teleport.isbject2 == true) targets.AddRange(teleport.Range);
        updateAim(targets);
    }

    /// <summary>
    /// Rebuilds a skill use from a dictionary and only continues if UseSkill succeeds. The range
    /// transforms are restored only when all three rangePos keys exist, and rangeRotate and
    /// rangeScale are then required. Rotation is about z, and only the y scale is replaced.
    /// </summary>
    public IEnumerator useSkillByData(int teamId, SuperSkills superSkill, Dictionary<string, object> data)
    {
        //設定技能範圍
        if (UseSkill(teamId, superSkill))
        {


            if (data.ContainsKey("rangePosX") && data.ContainsKey("rangePosY") && data.ContainsKey("rangePosZ"))
            {
                Vector3 rangePos = new Vector3(System.Convert.ToSingle(data["rangePosX"]), System.Convert.ToSingle(data["rangePosY"]), System.Convert.ToSingle(data["rangePosZ"]));
                float rangeRotate = System.Convert.ToSingle(data["rangeRotate"]);
                float rangeScale = System.Convert.ToSingle(data["rangeScale"]);
                Transform range = superSkill.rotateObject;
                superSkill.newAngle = rangeRotate;
                range.rotation = Quaternion.Euler(new Vector3(0, 0, rangeRotate));
                range.localScale = new Vector3(range.localScale.x, rangeScale, range.localScale.z);
                range.position = rangePos;



                // When present, the second position moves the base object used by the tile check.
                if (data.ContainsKey("range2PosX") && data.ContainsKey("range2PosY") && data.ContainsKey("range2PosZ"))
                {
                    Vector3 rangePos2 = new Vector3(System.Convert.ToSingle(data["range2PosX"]), System.Convert.ToSingle(data["range2PosY"]), System.Convert.ToSingle(data["range2PosZ"]));

                    Transform range2 = superSkill.baseObject;
                    range2.position = rangePos2;
                }


                // When present, restores the second rotate object's position, z rotation and y
                // scale.
                if (data.ContainsKey("rangeRangePosX") && data.ContainsKey("rangeRangePosY") && data.ContainsKey("rangeRangePosZ"))
                {
                    Vector3 rangeRangePos = new Vector3(System.Convert.ToSingle(data["rangeRangePosX"]), System.Convert.ToSingle(data["rangeRangePosY"]), System.Convert.ToSingle(data["rangeRangePosZ"]));
                    float rangeRangeRotate = System.Convert.ToSingle(data["rangeRangeRotate"]);
                    float rangeRangeScale = System.Convert.ToSingle(data["rangeRangeScale"]);
                    Transform rangeRange = superSkill.rotateObject2;
                    rangeRange.rotation = Quaternion.Euler(new Vector3(0, 0, rangeRangeRotate));
                    rangeRange.localScale = new Vector3(rangeRange.localScale.x, rangeRangeScale, rangeRange.localScale.z);
                    rangeRange.position = rangeRangePos;

                }
                // Both refreshes run so that canFire and the aim match the restored transforms.
                updateAfterRotateRange();
                updateAfterMoveRange();
            }

            //技能目標

            List<BattleObject> targetList = new List<BattleObject>();
            // The "target" entry is required. Each index is unboxed with (int), so the values must
            // be boxed ints, because unboxing any other numeric type fails.
            Dictionary<string, object> target = (Dictionary<string, object>)data["target"];
            if (target.ContainsKey("hero"))
            {
                List<object> heroTarget = (List<object>)target["hero"];
                for (int i = 0; i < heroTarget.Count; i++)
                {
                    targetList.Add(tempSceneController.heroesList[(int)heroTarget[i]]);
                }
            }
            if (target.ContainsKey("heroNpc"))
            {
                List<object> heroNpcTarget = (List<object>)target["heroNpc"];
                for (int i = 0; i < heroNpcTarget.Count; i++)
                {
                    targetList.Add(tempSceneController.heroNpcList[(int)heroNpcTarget[i]]);
                }
            }
            if (target.ContainsKey("monster"))
            {
                List<object> monsterTarget = (List<object>)target["monster"];
                for (int i = 0; i < monsterTarget.Count; i++)
                {
                    targetList.Add(tempSceneController.monstersList[(int)monsterTarget[i]]);
                }
            }
            if (target.ContainsKey("summon"))
            {
                List<object> summonTarget = (List<object>)target["summon"];
                for (int i = 0; i < summonTarget.Count; i++)
                {
                    targetList.Add(tempSceneController.summonsList[(int)summonTarget[i]]);
                }
            }
            if (target.ContainsKey("props"))
            {
                List<object> propsTarget = (List<object>)target["props"];
                // Props indices refer to PropsController's own list, not to the scene controller's
                // props controller.
                List<BattleObject> propsList = PropsController.getInstance().heroCanAttackList;

                for (int i = 0; i < propsTarget.Count; i++)
                {
                    targetList.Add(propsList[(int)propsTarget[i]]);
                }
            }

            // The replayed team replaces any earlier team, because the list is cleared at the
            // first element. An empty team list leaves the old ids in place.
            if (data.ContainsKey("team"))
            {
                List<object> team = (List<object>)data["team"];
                for (int i = 0; i < team.Count; i++)
                {
                    if (superSkill.targetTeamId == null)
                    {
                        superSkill.targetTeamId = new List<int>();
                    }
                    else
                    {
                        if (i == 0) superSkill.targetTeamId.Clear();
                    }
                    superSkill.targetTeamId.Add((int)team[i]);
                }
            }
            // The aim shows the recorded targets, not a fresh range query.
            removeAllAim();
            updateAim(targetList);

            // Waits one second before confirming with the recorded list, which skips the
            // onConfirmUseSkill notice.
            yield return new WaitForSeconds(1f);


            //確認使用
            ConfirmUseSkill(targetList);
        }

    }
}
