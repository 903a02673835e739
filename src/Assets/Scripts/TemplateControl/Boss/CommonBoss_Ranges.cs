/*
 * Runs one scripted boss action at a time, builds the skill-range markers the actions use, and
 * decides which battle objects those markers hit. doAction is the entry point: it first checks the
 * boss's own statuses, then starts the matching action coroutine and waits for it to finish.
 * Actions usually fetch a marker with getSkillRange_Circle, getSkillRange_Fan or
 * getSkillRange_Rect, reveal it with showSkillRange, collect targets with the matching
 * CheckObjectInRange method, and pass them to damageHero. The same partial class also routes hit
 * and move hooks to per-skill handlers and keeps hunter-boss parts and shape sprites attached to
 * the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// "Boss" of the moster.
/// </summary>
public partial class CommonBoss : Monster {

    //actions
    protected IEnumerator doAction(CommonBoss_ActionData actionData) {
        
        // If any entry in the boss's status list is Stunned, Frozen or the configured
        // brokenStatus, the whole action is skipped. One match is enough, so the loop breaks at
        // the first one.
        bool skipAction = false;
        foreach (CoinsStatus ststus in mStatusList) {
            if (ststus.CheckIsStatus(CoinsStatus.status.Stunned) ||
                ststus.CheckIsStatus(CoinsStatus.status.Frozen) ||
                ststus.CheckIsStatus(brokenStatus)) {
                skipAction = true;
                break;
            }
        }

        if (!skipAction) {            
            // Each case waits on its own coroutine, so the caller's next action can only start
            // after this one has fully finished. Some action types take no data and ignore
            // actionData.data.
            switch(actionData.actionType) {
            case CommonBoss_ActionType.Move:                
                yield return StartCoroutine(action_Move(actionData.data));
                break;

            case CommonBoss_ActionType.NormalAttack:                
                yield return StartCoroutine(action_NormalAttack(actionData.data));
                break;

            case CommonBoss_ActionType.CallMonster:                
                yield return StartCoroutine(action_CallMonster(actionData.data));
                break;

            case CommonBoss_ActionType.SkillCircle:                
                yield return StartCoroutine(action_SkillCircle(actionData.data));
                break;

            case CommonBoss_ActionType.SkillClosely:                
                yield return StartCoroutine(action_SkillClosely(actionData.data));
                break;

            case CommonBoss_ActionType.SkillFullscreen:                
                yield return StartCoroutine(action_SkillFullscreen(actionData.data));
                break;

            case CommonBoss_ActionType.SkillRandom:                
                yield return StartCoroutine(action_SkillRandom(actionData.data));
                break;

            case CommonBoss_ActionType.SkillUnderHeroClosely:
                yield return StartCoroutine(action_SkillUnderHeroClosely(actionData.data));
                break;

            case CommonBoss_ActionType.SkillUnderHeroRandom:
                yield return StartCoroutine(action_SkillUnderHeroRandom(actionData.data));
                break;

            case CommonBoss_ActionType.ReviveMonster:
                yield return StartCoroutine(action_ReviveMonster(actionData.data));
                break;

            case CommonBoss_ActionType.Heal:
                yield return StartCoroutine(action_Heal(actionData.data));
                break;

            case CommonBoss_ActionType.FullScreenStatus:
                yield return StartCoroutine(action_FullScreenStatus(actionData.data));
                break;

            case CommonBoss_ActionType.MarkingStatus:
                yield return StartCoroutine(action_MarkingStatus(actionData.data));
                break;

            case CommonBoss_ActionType.SkillLinkMonster:
                yield return StartCoroutine(action_SkillLinkMonster(actionData.data));
                break;

            case CommonBoss_ActionType.SkillSkipAction:
                yield return StartCoroutine(action_SkillSkipAction(actionData.data));
                break;

            case CommonBoss_ActionType.SkillClearSP:
                yield return StartCoroutine(action_SkillClearSP(actionData.data));
                break;

            case CommonBoss_ActionType.SkillConfusion:
                yield return StartCoroutine(action_SkillConfusion(actionData.data));
                break;

            case CommonBoss_ActionType.SkillExchange:
                yield return StartCoroutine(action_SkillExchange());
                break;

            case CommonBoss_ActionType.SkillRush:
                yield return StartCoroutine(action_SkillRush());
                break;

            case CommonBoss_ActionType.Protection:
                yield return StartCoroutine(action_Protection());
                break;

            case CommonBoss_ActionType.SkillTransform:
                yield return StartCoroutine(action_SkillTransform());
                break;
            case CommonBoss_ActionType.PoolMaster:
                yield return StartCoroutine(action_PoolMaster());
                break;
            case CommonBoss_ActionType.ValueBuff:
                yield return StartCoroutine(action_Buff(actionData.data));
                break;

            case CommonBoss_ActionType.CoralCrab:
                yield return StartCoroutine(action_CoralCrab());
                break;
            case CommonBoss_ActionType.SkillLine:
                yield return StartCoroutine(action_SkillLine(actionData.data));
                break;
            case CommonBoss_ActionType.SkillFan:
                yield return StartCoroutine(action_SkillFan(actionData.data));
                break;
            case CommonBoss_ActionType.ExchangePosition:
                yield return StartCoroutine(action_ExchangePosition(actionData.data));
                break;
            case CommonBoss_ActionType.SkillPush:
                yield return StartCoroutine(action_SkillPush(actionData.data));
                break;
            case CommonBoss_ActionType.RushExplode:
                yield return StartCoroutine(action_RushExplode(actionData.data));
                break;
            case CommonBoss_ActionType.SkillRandomCircle:
                yield return StartCoroutine(action_SkillRandomCircle(actionData.data));
                break;
            case CommonBoss_ActionType.MinAttackedValueUp:
                yield return StartCoroutine(action_MinAttackedValueUp(actionData.data));
                break;
            case CommonBoss_ActionType.FireDragon:
                yield return StartCoroutine(action_FireDragon());
                break;
            case CommonBoss_ActionType.Teleport:
                yield return StartCoroutine(action_Teleport(actionData.data));
                break;
            case CommonBoss_ActionType.CommonSkill:
                yield return StartCoroutine(action_CommonSkill(actionData.data));
                break;
            case CommonBoss_ActionType.ClearStatus:
                yield return StartCoroutine(action_ClearStatus(actionData.data));
                break;
            case CommonBoss_ActionType.LavaBabu:
                yield return StartCoroutine(action_LavaBabu());
                break;
            case CommonBoss_ActionType.SkillCross:
                yield return StartCoroutine(action_SkillCross(actionData.data));
                break;
            // Any action type without a case here falls through to the virtual DoAction, which
            // subclasses can override for boss-specific behaviour.
            default:
                yield return StartCoroutine(DoAction());
                break;
            }
        }
        //has status, skip action.
        else {            
            // On a skipped turn the attack hint is still hidden, and the coroutine still yields
            // once, so callers see the same pattern as a real action.
            mDisplayController.HideCanAttack();
            yield return new WaitForSeconds(0f);
        }
    }

    /// <summary>
    /// Default for action types that are not handled above: it waits one step and does nothing.
    /// </summary>
    protected virtual IEnumerator DoAction() {
        yield return 0;
    }


    /// <summary>
    /// Empty override, so the base class's touch behaviour does not run for bosses.
    /// </summary>
    public override void onTouchShowBase(bool show) {
    }

    public Transform getSkillRange_Circle(float size, bool followCoin = true) {
        // The marker is taken from the shared scene resources. getSkillRange then configures it
        // and leaves it hidden until showSkillRange is called.
        Transform skillRange = SceneResources.GetInstance().GetSkillRange_Monster(SuperSkillRangeType.CIRCLE);
        skillRange = getSkillRange(skillRange, size, followCoin);

        return(skillRange);
    }

    public Transform getSkillRange_Fan(float size, int rangeAngle, bool followCoin = true) {
        Transform skillRange = SceneResources.GetInstance().GetSkillRange_Monster(SuperSkillRangeType.FAN);
        skillRange = getSkillRange(skillRange, size, followCoin);
        // The fan's opening angle is passed to the child's material as the shader value _Angle.
        // The scale set by getSkillRange only controls the radius.
        skillRange.GetChild(0).GetComponent<MeshFilter>().GetComponent<Renderer>().material.SetFloat("_Angle", rangeAngle);
        return(skillRange);
    }

    public Transform getSkillRange_Rect(float size, float rectW, bool followCoin = true) {
        Transform skillRange = SceneResources.GetInstance().GetSkillRange_Monster(SuperSkillRangeType.RECTANGLE);
        skillRange = getSkillRange(skillRange, size, followCoin, rectW);
        
        return(skillRange);
    }

    /// <summary>
    /// Sets up a marker that was fetched from the scene resources. With followCoin it is parented
    /// to the boss displayer, so it moves with the boss and its local position (0,0,1) is relative
    /// to the boss. It starts inactive. A non-zero rectW gives a rectangle: the width goes on x and
    /// the length on y. Any other call gets a square scale of size by size. The marker is
    /// registered with displayController before it is returned.
    /// </summary>
    public Transform getSkillRange(Transform rotateObject, float size, bool followCoin = true, float rectW = 0) {
        if(followCoin) {
            rotateObject.SetParent(displayController.displayer);
        }
        
        rotateObject.localPosition = new Vector3(0,0,1);
        rotateObject.gameObject.SetActive(false);
        // A rectW of 0 means "not a rectangle", so circles and fans fall into the else branch. For
        // rectW 2 and size 8 the scale becomes (2,8,1), and the shader _ratio is 2/8 = 0.25.
        if(rectW != 0) {
            rotateObject.localScale = new Vector3(rectW, size, 1);
            rotateObject.GetChild(0).GetChild(1).GetComponent<Renderer>().material.SetFloat("_ratio", rectW / size);
        } else {        
            rotateObject.localScale = new Vector3(size, size, 1);
        }
        // The first child is pushed forward to local z -1 so the visual sits in front of its
        // parent.
        rotateObject.GetChild(0).localPosition = new Vector3(0, 0, -1);   
        
        displayController.setBossSkillRange(rotateObject);
        
        return rotateObject;
    }
    /// <summary>
    /// Forces the marker's world z to -1 after it is shown, whatever the parent's depth is.
    /// </summary>
    private void updateSkillRangeZ(Transform range) {
        Vector3 rangePos = range.transform.position;
        rangePos.z = -1;

        range.transform.position = rangePos;
    }
    /// <summary>
    /// Shows or hides a prepared marker. The z correction also runs when hiding.
    /// </summary>
    protected void showSkillRange(Transform range, bool show = true) {
        range.gameObject.SetActive(show);
        updateSkillRangeZ(range);
    }

    /// <summary>
    /// A null list gives an empty result. Null, dead and inactive objects are skipped. An object
    /// counts as hit when its XY distance to the marker is at most half the marker's local x scale
    /// plus a quarter of its coinSize. For example, scale 6 and coinSize 2 give a reach of 3 + 0.5
    /// = 3.5.
    /// </summary>
    protected List<BattleObject> checkObjectInRange_Circle (Transform range, List<BattleObject> battleObjectList) {
        List<BattleObject> battleObjectListInRange = new List<BattleObject>();
        
        if(battleObjectList != null) {
            for(int i = 0; i < battleObjectList.Count ; i++) {
                if(battleObjectList[i] == null || battleObjectList[i].isDie() || !battleObjectList[i].gameObject.activeSelf) {
                    continue;
                }

                // Only x and y are compared, so the depth offsets applied to markers do not affect
                // the distance.
                Vector3 pos3d = new Vector2(battleObjectList[i].transform.position.x, battleObjectList[i].transform.position.y);
                Vector2 pos2d = new Vector2(range.position.x, range.position.y);
                
                float dist = Vector2.Distance(pos3d,  pos2d);

                
                if(dist > range.transform.localScale.x / 2f + battleObjectList[i].coinSize / 4f ) {                    
                    continue;
                }

                battleObjectListInRange.Add(battleObjectList[i]);
            }
        }
        return(battleObjectListInRange);
    }

    /// <summary>
    /// Fan test: the target must be within the radius (local x scale / 2 + coinSize / 4) and inside
    /// the fan's angle. A target just outside the angle can still count if its sideways distance
    /// from the fan's edge is under coinSize / 4. Targets that are null or not surival are skipped.
    /// The list itself is not null-checked.
    /// </summary>
    public List<BattleObject> CheckObjectInRange_Fan (Transform range, List<BattleObject> theObjectList, float currentAngle, int rangeAngle) {
        List<BattleObject> battleObjectListInRange = new List<BattleObject>();
        foreach(BattleObject battleObject in theObjectList) {
            if(battleObject == null || !battleObject.surival) continue;
            
            Transform target = battleObject.transform;
            
            //跟範圍的距離
            Vector2 pos3d = new Vector2(range.position.x, range.position.y);
            Vector2 pos2d = new Vector2(target.position.x, target.position.y);
            
            float dist = Vector2.Distance(pos3d, pos2d);
            
            
            //範圍與目標的方向
            Vector2 direction = (pos2d - pos3d).normalized;
            // Atan2 is converted to degrees and shifted by -90, so 0 means straight up (+y). The
            // angle measured here must use the same convention as currentAngle.
            float goalAngle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI - 90;
            //如果是負數或超過360, 就轉成可比較的值
            if(goalAngle > 360) {
                goalAngle = goalAngle - 360;
            } else if (goalAngle < 0) {
                // Atan2 minus 90 lies in (-270, 90]. Adding 360 to negative values maps everything
                // into [0, 360), so it can be compared with currentAngle.
                goalAngle = goalAngle + 360;
            }
            
            //範圍當前的角度與, 可以導正的方向相比 0 ~ 180
            float offsetAngle = Mathf.Abs(goalAngle - currentAngle);
            // The absolute difference is folded to the shorter way around. For example, 350
            // against 10 gives 340, which becomes 20.
            if(offsetAngle > 180) {
                offsetAngle = 360 - offsetAngle;
            }

            // The distance check runs before the angle checks, so anything beyond the radius is
            // rejected whatever its direction.
            if(dist > range.localScale.x / 2f + battleObject.coinSize / 4f ) {
                continue;
            }
            
            //如果角度符合, 並且距離沒有超過, 中傷
            if(offsetAngle < rangeAngle / 2) {
                battleObjectListInRange.Add(battleObject);
            } else {
                //誤差的角度
                float degree = offsetAngle - rangeAngle / 2;                
                //依照誤差的角度, 中心點與目標間的距離, 可獲得誤差的距離
                float offsetDist = Mathf.Sin(degree * Mathf.Deg2Rad) * dist;

                if(offsetDist < battleObject.coinSize / 4f ) {//battleObject是有penetration參數, 但他為正三角型的位置, 誤差距離頂多是半個邊長的範圍
                    battleObjectListInRange.Add(battleObject);    
                } else {
                    continue;
                }
            }
        }
        return(battleObjectListInRange);
    }

    /// <summary>
    /// Rectangle test in the marker's own frame. The offset from the marker is split into a forward
    /// part (cos × dist) and a sideways part (sin × dist). The length runs forward from the marker
    /// origin by the full local y scale, and the width extends rangeW / 2 on each side. Both limits
    /// are padded by coinSize / 4. Objects behind the marker are ignored. canScaleRange is not
    /// read.
    /// </summary>
    public List<BattleObject> CheckObjectInRange_Rectangle (Transform range, List<BattleObject> theObjectList, float currentAngle, int rangeW, bool canScaleRange = false) {
        List<BattleObject> battleObjectListInRange = new List<BattleObject>();
        //有物件
        foreach(BattleObject battleObject in theObjectList) {
            //確認沒有壞掉
            if(!battleObject.surival) continue;

            Transform target = battleObject.transform;

            
            //跟範圍的距離
            Vector2 pos3d = new Vector2(range.position.x, range.position.y);
            Vector2 pos2d = new Vector2(target.position.x, target.position.y);
            
            float dist = Vector2.Distance(pos3d, pos2d);
            
            
            //範圍與目標的方向
            Vector2 direction = (pos2d - pos3d).normalized;
            // Same angle convention and normalisation as the fan test: 0 is +y, and the result
            // lies in [0, 360).
            float goalAngle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI - 90;
            //如果是負數或超過360, 就轉成可比較的值
            if(goalAngle > 360) {
                goalAngle = goalAngle - 360;
            } else if (goalAngle < 0) {
                goalAngle = goalAngle + 360;
            }
            
            //範圍當前的角度與, 可以導正的方向相比 0 ~ 180
            float offsetAngle = Mathf.Abs(goalAngle - currentAngle);
            if(offsetAngle > 180) {
                offsetAngle = 360 - offsetAngle;
            }
            
            //在自己前面的距離
            float frontDist = Mathf.Cos(offsetAngle * Mathf.PI / 180) * dist;
            //在自己周圍的距離
            float offsetDist = Mathf.Sin(offsetAngle * Mathf.PI / 180) * dist;
            
            //不在自己前方, 忽略攻擊
            if(frontDist < 0) {
                continue;
            }
                                             
            // The length is not halved, because the rectangle starts at the marker origin and only
            // extends forward.
            if(frontDist > range.transform.localScale.y + battleObject.coinSize / 4f) {
                continue;
            }
            
            // rangeW is an int, so rangeW / 2 is integer division, for example 5 gives 2.
            if(offsetDist > rangeW / 2 + battleObject.coinSize / 4f) {
                continue;
            }
            
            battleObjectListInRange.Add(battleObject);
        }
        return(battleObjectListInRange);
    }

    /// <summary>
    /// Transform version of the rectangle test, for objects that may not be BattleObjects. Objects
    /// that do have a BattleObject are skipped when not surival. Objects need a Collider2D, on
    /// themselves or on a child, and that collider's bounds width replaces coinSize as the padding.
    /// </summary>
    public List<Transform> CheckObjectInRange_Rectangle (Transform range, List<Transform> theObjectList, float currentAngle, int rangeW, bool canScaleRange = false) {
        List<Transform> battleObjectListInRange = new List<Transform>();
        //有物件
        foreach(Transform battleObject in theObjectList) {
            //確認沒有壞掉
            if(battleObject.GetComponent<BattleObject>() != null && !battleObject.GetComponent<BattleObject>().surival) continue;
            
            // Without any collider there is no width to pad with, so the object is never hit.
            if(battleObject.GetComponent<Collider2D>() == null && battleObject.GetComponentInChildren<Collider2D>() == null) continue;

            Transform target = battleObject.transform;
            
            //跟範圍的距離
            Vector2 pos3d = new Vector2(range.position.x, range.position.y);
            Vector2 pos2d = new Vector2(target.position.x, target.position.y);
            
            float dist = Vector2.Distance(pos3d, pos2d);
            
            
            //範圍與目標的方向
            Vector2 direction = (pos2d - pos3d).normalized;
            float goalAngle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI - 90;
            //如果是負數或超過360, 就轉成可比較的值
            if(goalAngle > 360) {
                goalAngle = goalAngle - 360;
            } else if (goalAngle < 0) {
                goalAngle = goalAngle + 360;
            }
            
            //範圍當前的角度與, 可以導正的方向相比 0 ~ 180
            float offsetAngle = Mathf.Abs(goalAngle - currentAngle);
            if(offsetAngle > 180) {
                offsetAngle = 360 - offsetAngle;
            }
            
            //在自己前面的距離
            float frontDist = Mathf.Cos(offsetAngle * Mathf.PI / 180) * dist;
            //在自己周圍的距離
            float offsetDist = Mathf.Sin(offsetAngle * Mathf.PI / 180) * dist;
            
            //不在自己前方, 忽略攻擊
            if(frontDist < 0) {
                continue;
            }

            float objectW = 0f;

            // The object's own collider is preferred, and the first child collider is used only
            // when the object has none. Half the bounds width is used as padding on both the
            // length and the width. For example, a width of 1.2 adds 0.6 to each limit.
            if(battleObject.GetComponent<Collider2D>() == null) {
                objectW = battleObject.GetComponentInChildren<Collider2D>().bounds.size.x;
            } else {
                objectW = battleObject.GetComponent<Collider2D>().bounds.size.x;
            }
            
            if(frontDist > range.transform.localScale.y + objectW / 2) {
                continue;
            }
            
            if(offsetDist > rangeW / 2 + objectW / 2) {
                continue;
            }
            
            battleObjectListInRange.Add(battleObject);
        }
        return(battleObjectListInRange);
    }

    /// <summary>
    /// Full-screen skills hit everything, so this only filters out null, dead and inactive entries.
    /// A null list gives an empty result.
    /// </summary>
    protected List<BattleObject> checkObjectInRnage_Fullscreen(List<BattleObject> battleObjectList) {
        List<BattleObject> battleObjectListInRange = new List<BattleObject>();        
        if(battleObjectList != null) {
            for(int i = 0; i < battleObjectList.Count; i++) {
                if(battleObjectList[i] == null || battleObjectList[i].isDie() || !battleObjectList[i].gameObject.activeSelf) {                    
                    continue;
                }
                
                battleObjectListInRange.Add(battleObjectList[i]);
            }
        }
        
        return(battleObjectListInRange);
    }
    
    /// <summary>
    /// Damages every target in the list. The hurt sound plays once per call, not once per target.
    /// Targets that are not surival, and the boss itself, are skipped. When data has fixHeroHp or
    /// fixMonsterHp at 0 or above, damage is set so the target drops to that HP. Otherwise the
    /// elemental damage of attack × damage is reduced by defence. Status, critical hit, the
    /// Attacked call and life steal are then handled per target.
    /// </summary>
    protected void damageHero(List <BattleObject> targetList, float damage, CommonBoss_SkillData data = null) {

        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_bullet_hurt");
        for(int i = 0; i < targetList.Count; i++) {
            float realDamage = 0f;

            bool isFixDamage = false;

            if(!targetList[i].surival || targetList[i] == this) {
                continue;
            }

            if(data != null) {
                // A negative value turns a fixed-HP setting off. The fixed damage is current HP
                // minus the target value, for example 300 HP with fixHeroHp 100 deals 200. Targets
                // at 1 HP or less, or targets of a type not covered, get 0.
                if(data.fixHeroHp >= 0 || data.fixMonsterHp >= 0) {
                    float resHp = 0;
                    
                    if((float)targetList[i].mHP > 1f) {
                        if(data.fixHeroHp >= 0) {
                            if(targetList[i] is Heros || targetList[i] is HeroNpc || targetList[i] is Summon) {
                                resHp = (float)targetList[i].mHP - data.fixHeroHp;
                            }
                        }
                        // This check runs after the hero check, so for an object matching both,
                        // the monster value wins.
                        if(data.fixMonsterHp >= 0 && targetList[i] is Monster) {
                            resHp = (float)targetList[i].mHP - data.fixMonsterHp;
                        }
                    }

                    isFixDamage = true;
                    realDamage = resHp;
                } else {
                    realDamage = Nature.ElementEffectDamage(this, targetList[i],
                                                                      ((float)attack * damage));
                }
            }  else {
                realDamage = Nature.ElementEffectDamage(this, targetList[i],
                                                                      ((float)attack * damage));
            }

            if((data == null || !data.ignoreDef) && !isFixDamage) {
                // Defence formula: damage squared over 5 × defence. For example, 100 raw damage
                // against defence 20 gives 10000 / 100 = 100, and against defence 50 gives 40.
                // Fixed-HP damage and ignoreDef skills bypass it.
                realDamage = (realDamage * realDamage) / (5f * (float)targetList[i].defence);
            }
            
            //預設不是反彈狀態
            bool isBack = false;
            
            //如果是武將
            if (targetList[i] is Coins) {
                //是否格檔狀態
                isBack = (bool)((Coins)targetList[i]).isBlock();

                // In the list version the extra status is rolled before Attacked, and only for
                // Coins. A roll at or below attackStatusFactor applies it for attackStatusRemain.
                if(data != null && data.attackStatus != 0) {
                    if(TempSceneController.GetInstance().getRandomValue() <= data.attackStatusFactor) {
                        ((Coins)targetList[i]).AddStatus(this, (CoinsStatus.status)data.attackStatus, data.attackStatusRemain);
                    }
                }

                // Fixed-HP damage can never be blocked, so the exact HP target is reached.
                if(isFixDamage) {
                    isBack = false;
                }
            }

            //是否爆擊
            bool isCri = false;
            // isCri only enables the roll. The hit is critical when the scene's random value is at
            // or below criFactor.
            if(data != null && data.isCri > 0 && TempSceneController.GetInstance().getRandomValue() <= data.criFactor) {
                isCri = true;
            }

            targetList[i].Attacked(this, realDamage, isCri, isBack, true);
            
            // The attack hint is hidden again after each target.
            mDisplayController.HideCanAttack();

            if(data != null) {
                // Life steal uses the damage computed here, before Attacked applies any reduction
                // of its own.
                checkSuckParam(targetList[i], realDamage, data);
            }
        }
    }
    
    /// <summary>
    /// Single-target version of the list overload, with the same fixed-HP, elemental and defence
    /// rules. It differs in three ways: it does not skip the boss itself, status is rolled after
    /// Attacked rather than before, and life steal runs even when the target is no longer surival.
    /// </summary>
    protected void damageHero(BattleObject target, float damage, CommonBoss_SkillData data = null) {		
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_bullet_hurt");		

        //傷害分別計算
        float realDamage = 0f;

        bool isFixDamage = false;

        if(data != null) {
            // A negative value disables each fixed-HP setting, and targets at 1 HP or less get 0
            // damage, as in the list version.
            if(data.fixHeroHp >= 0 || data.fixMonsterHp >= 0) {
                float resHp = 0;
                
                if((float)target.mHP > 1f) {
                    if(data.fixHeroHp >= 0) {
                        if(target is Heros || target is HeroNpc || target is Summon) {
                            resHp = (float)target.mHP - data.fixHeroHp;
                        }
                    }
                    if(data.fixMonsterHp >= 0 && target is Monster) {
                        resHp = (float)target.mHP - data.fixMonsterHp;
                    }
                }
                
                isFixDamage = true;
                realDamage = resHp;
            } else {
                realDamage = Nature.ElementEffectDamage(this, target, ((float)attack * damage));
            }
        } else {
            realDamage = Nature.ElementEffectDamage(this, target, ((float)attack * damage));
        }

        //判斷技能是否有忽略防禦
        if((data == null || !data.ignoreDef) && !isFixDamage) {
            realDamage = (realDamage * realDamage) / (5f * (float)target.defence);
        }
        // The damage has already been computed, so a target that is not surival still feeds its
        // value into the life-steal check below.
        if(target.surival) {
		    //預設不是反彈狀態
            bool isBack = false;
		    //如果是武將
            if(target is Coins) {
                //是否格檔狀態
                isBack = (bool)((Coins)target).isBlock();
            }

            if(isFixDamage) {
                isBack = false;
            }

            //是否爆擊
            bool isCri = false;
            if(data != null && data.isCri > 0 && TempSceneController.GetInstance().getRandomValue() <= data.criFactor) {
                isCri = true;
            }

            target.Attacked(this, realDamage, isCri, isBack, true);

            //附帶狀態
            if(data != null && data.attackStatus != 0) {
                if(TempSceneController.GetInstance().getRandomValue() <= data.attackStatusFactor) {
                    ((Coins)target).AddStatus(this, (CoinsStatus.status)data.attackStatus, data.attackStatusRemain);
                }
            }
        }

        if(data != null) {
            checkSuckParam(target, realDamage, data);
        }
    }

    /// <summary>
    /// Life steal runs only when suckFactor is above 0. The boss heals damage × suckFactor, and
    /// never less than 1. If the target has a damage-negating status, or is a PropsHpObject that
    /// cannot be attacked, the heal drops to exactly 1. Examples: damage 50 with factor 0.2 heals
    /// 10, and damage 3 with factor 0.1 gives 0.3, which is raised to 1.
    /// </summary>
    private void checkSuckParam(BattleObject target, float damage, CommonBoss_SkillData data) {
        if(data.suckFactor > 0.0f) {
            float factor = 0.0f;

            bool haveStatus = true;
             
            // Every status is scanned without an early exit. Any one of the three listed statuses
            // is enough to block full life steal.
            for(int i = 0; i < ((Coins)target).statusList.Count; i++) {
                if(((Coins)target).statusList[i].theStatus == CoinsStatus.status.AttackTypeDamageDown ||
                   ((Coins)target).statusList[i].theStatus == CoinsStatus.status.ElementNoDamage ||
                   ((Coins)target).statusList[i].theStatus == CoinsStatus.status.AttackNoDamage
                ) {
                    haveStatus = false;
                }
            }

            if(target is PropsHpObject && !((PropsHpObject)target).getCanAttack()) {
                haveStatus = false;
            }

            if(haveStatus) {
                factor = data.suckFactor;
            }
            if(factor > 0.0f) {            
                float recoveryHpFloat = damage;
                recoveryHpFloat *= factor;

                if(recoveryHpFloat <= 1f) {
                    recoveryHpFloat = 1f;
                }
                // The heal goes through suckHp with the target's Coins component as the source.
                suckHp(target.GetComponent<Coins>(), recoveryHpFloat);
            } else {
                suckHp(target.GetComponent<Coins>(), 1.0f);
            }
        }
    }

    /// <summary>
    /// Incoming damage is first scaled by damageDeduction, for example 0.3 leaves 70%. The
    /// counting-shield handler then sees the reduced value and may change it. The
    /// min-attacked-value hook runs next, but its result is not fed back into attackPoint here.
    /// Finally the base class processes the value.
    /// </summary>
    protected override ObscuredFloat BeforeAttacked(Coins from, ObscuredFloat attackPoint, bool isSuperSkill, Nature.Element element) {
        //防禦加成
        if(damageDeduction > 0f) {            
            // Only positive deductions apply, so 0 or less leaves the hit unchanged.
            attackPoint *= (1f - damageDeduction);
        }

        if(data_CountingShield != null) {
            attackPoint = BeforeAttacked_CountingShield(from, attackPoint, isSuperSkill, element);
        }

        if(data_MinAttackedValueUp != null) {
            BeforeAttacked_MinAttackedValueUp();
        }

        return base.BeforeAttacked(from, attackPoint, isSuperSkill, element);
    }
    protected override void AfterAttacked(Coins from, float damage, float fromHp) {
        // The base processing runs first, so the skill hooks below react to a hit that has already
        // been applied.
        base.AfterAttacked(from, damage, fromHp);

        if(data_CountingShield != null) {
            AfterAttacked_CountingShield();
        }

        if(data_MinAttackedValueUp != null) {
            AfterAttacked_MinAttackedValueUp();
        }
    }
    protected override void afterReportDoDamageOn (BattleObject target, bool isCri, bool isBlock) {
        // The normal-attack handler runs only while that action's data is set, and only after the
        // base report.
        base.afterReportDoDamageOn(target, isCri, isBlock);
        if(data_NormalAttack != null) {
            afterReportDoDamageOn_NormalAttack(target, isCri, isBlock);
        }
    }
    protected override void AfterMove() {
        base.AfterMove();
    }
    /// <summary>
    /// Every hero returned by GetHeroInBattleObject drops its lock on this boss.
    /// </summary>
    protected void ReleaseAllAim() {
        List <BattleObject> battleObjectListInRange = GetHeroInBattleObject();
        for(int i = 0; i < battleObjectListInRange.Count; i++) {
            battleObjectListInRange[i].TargetUnlockMe(this);
        }
    }

    protected override void OnDisable() {
        base.OnDisable();
        // When the boss is disabled, aim locks are released so heroes stop targeting an object
        // that is no longer active.
        ReleaseAllAim();
    }
    protected override void AfterKilled() {        
        // On death only the two under-hero skills get their cleanup. This override does not call
        // the base AfterKilled.
        OnDisable_SkillUnderHeroClosely();
        OnDisable_SkillUnderHeroRandom();
    }

    //hunter boss function

    public HunterBossPart getHunterBossPart() {
        return(hunterBossPart);
    }

    public List<HunterBossPart> getHunterBossParts() {
        return(hunterBossParts);
    }

    /// <summary>
    /// Stores the single part, then attaches it after a 0.5 second delay in setHunterBossPartPos.
    /// </summary>
    public void setHunterBossPart(HunterBossPart part) {
        hunterBossPart = part;
        StartCoroutine(setHunterBossPartPos());
    }

    /// <summary>
    /// The list is created on first use. Each call adds the part, even if it was added before. With
    /// followBoss the part is attached at once, without the delay the single-part path uses.
    /// </summary>
    public void setHunterBossParts(HunterBossPart part, bool followBoss = true) {
        if(hunterBossParts == null) {
            hunterBossParts = new List<HunterBossPart>();
        }
        hunterBossParts.Add(part);
        if(followBoss) {
            setHunterBossPartsPos(part);
        }
    }

    public override void PlayHurtAnimation() {
        // With shape sprites, the hurt variant of the current shape is shown and AfterHurt
        // restores the normal one after one second. Without shapes, the hurt face is used instead.
        if(shapeList.Count > 0) {
            setBossShape(shapeID, true);
            StartCoroutine(AfterHurt());
        } else {
            SetHurtFace();
        }
        

        // The attack animator's hurt animation plays in both cases, and coral-crab parts react
        // only while that skill's data is set.
        tempAttackAnimator.PlayHurtAnim();
        if(data_CoralCrab != null) {
            PlayHurtAnimation_CoralCrabParts();
        }
    }

    /// <summary>
    /// Waits one second, then switches the current shape back to its normal variant.
    /// </summary>
    protected override IEnumerator AfterHurt() {
        yield return new WaitForSeconds(1);

        setBossShape(shapeID, false);
    }

    /// <summary>
    /// shapeList[i] holds the variants of shape i: index 0 is normal and index 1 is hurt. With no
    /// shapes it only makes sure the HP bar is visible. An out-of-range shape index or a missing
    /// variant returns without changing anything. Otherwise every variant of every shape is hidden,
    /// the chosen one is shown, the HP bar moves to that shape's anchor, and the single hunter part
    /// is re-attached.
    /// </summary>
    public void setBossShape(int i, bool hurt = false) {
        if(shapeList.Count == 0) {
            if(!HpBar.gameObject.activeSelf) {
                HpBar.gameObject.SetActive(true);
            }
            return ;
        }

        int y = 0;
        if(hurt) {
            y = 1;
        }

        // Only the shape index is range-checked. y is always 0 or 1, so each shape is expected to
        // hold both variants.
        if(i >= shapeList.Count || shapeList[i][y] == null) {
            return;
        }
        for(int k = 0; k < shapeList.Count; k++) {
            for(int j = 0; j < shapeList[k].Count; j++) {
                shapeList[k][j].SetActive(false);
            }
        }
        shapeList[i][y].SetActive(true);

        if(HpBar != null) {
            if(!HpBar.gameObject.activeSelf) {
                HpBar.gameObject.SetActive(true);
            }
            //reset position
            HpBar.transform.SetParent(hpBarPosPoint[i]);
            HpBar.transform.localPosition = Vector3.zero;
        }

        if(getHunterBossPart() != null) {//網掉之後會找不到
            StartCoroutine(setHunterBossPartPos());
        }
    }

    /// <summary>
    /// Runs 0.5 seconds after it is started. The part stops colliding with the boss's own collider
    /// and is parented to partsPos[partID] when part anchors exist, otherwise to the HP-bar anchor
    /// of the current shape. Transform-type parts get a (1, 1.5, 0) local offset, and every other
    /// part is centred.
    /// </summary>
    private IEnumerator setHunterBossPartPos() {
        yield return new WaitForSeconds(0.5f);
        
        //有box collider 的時候一併解debug line錯誤
        if(hunterBossPart.GetComponent<Collider2D>() != null) {
            Physics2D.IgnoreCollision(hunterBossPart.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>());
        }

        if(partsPos.Count > 0) {
            hunterBossPart.transform.SetParent(partsPos[hunterBossPart.partID]);
        } else {
            hunterBossPart.transform.SetParent(hpBarPosPoint[shapeID]);
        }

        Vector3 pos = Vector3.zero;
        if(hunterBossPart.AI == AItype.HunterBossPart_Transform) {
            pos = new Vector3(1,1.5f,0);
        }
        hunterBossPart.transform.localPosition = pos;
    }

    /// <summary>
    /// Immediate attach used for listed parts. Their collider is enabled and set to ignore the
    /// boss's collider. Without part anchors the part keeps its parent and only its local position
    /// is reset to zero.
    /// </summary>
    private void setHunterBossPartsPos(HunterBossPart part) {
        Vector3 pos = Vector3.zero;
        //開啟carpa
        if(part.GetComponent<Collider2D>() != null) {
            part.GetComponent<Collider2D>().enabled = true;
            Physics2D.IgnoreCollision(part.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>());
        }
        if(partsPos.Count > 0) {
            part.transform.SetParent(partsPos[part.partID]);
        }
        part.transform.localPosition = pos;
    }

    /// <summary>
    /// The boss applies its configured status to itself with a remaining value of 99999.
    /// </summary>
    public void AddHuntingBossSelfStatus() {
        AddStatus(this, status, 99999);
    }
}
