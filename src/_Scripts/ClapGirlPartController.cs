/*
 * A boss part that cancels all ordinary damage and is hurt only through partsAttacked, while it
 * drives two sub-parts (partsList[0] and [1]) as a clapping pair. On its action it detaches the
 * pair, places them at the left and right map edges on the target's row and marks a full-width
 * rectangle. It then pulls every hero, bomb and both sub-parts in that rectangle horizontally
 * toward the map centre. Sub-parts return to partsPos right after the clap, or after the round
 * reaches CHRACTERLOOP3 if a bomb was caught. The hurt flag, reset each round, decides whether the
 * round counts as safe for the boss.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class ClapGirlPartController : HunterBossPart
{
    /// <summary>
    /// Set by partsAttacked and cleared in StartSelfRound; only the first hit of a round teleports
    /// the pair home.
    /// </summary>
    private bool hurt;

    private TempSceneController tempSceneController;

    /// <summary>
    /// Code indexes entries 0 and 1 directly, so at least two parts are needed, matching
    /// partsPos[0] and [1].
    /// </summary>
    public System.Collections.Generic.List<Transform> partsList;

    /// <summary>
    /// True once a pull in MonsterAction caught a Bomb; it delays the pair's return until BombEnd.
    /// </summary>
    private bool containsBomb;

    public override void BossSetPart(Monster mBoss)
    {
        (mBoss as CommonBoss_ClapGirl).setHunterBossPart(this);
        // Gives this part AttackNoDamage for 99999 rounds.
        AddStatus(this, CoinsStatus.status.AttackNoDamage, 99999);
        tempSceneController = TempSceneController.GetInstance();
        // The range rectangle is data_partParam.size tall and mapWidth wide, so a size of 2 on a
        // width of 8 sets the shader _ratio to 0.25.
        skillRange = getSkillRange_Rect(data_partParam.size, tempSceneController.mapWidth);
        skillRange.GetChild(0).GetChild(1).GetComponent<Renderer>().material.SetFloat("_ratio", data_partParam.size / tempSceneController.mapWidth);
        foreach (Transform part in partsList)
        {
            // Each part runs in its own coroutine, so setups overlap.
            StartCoroutine(SetUpParts(part));
        }
    }

    private IEnumerator SetUpParts(Transform part)
    {
        part.gameObject.SetActive(true);
        part.GetComponent<ClapGirlPart>().SetUp((int)serverData.id, serverData.detectRange, serverData.cooldown, serverData.attack, serverData.attackType, serverData.attackRange.range1, serverData.attackRange.range2, serverData.hp, serverData.def, serverData.element, (int)serverData.size, (int)serverData.monsterNo, serverData.rewardList, serverData.skillCD, serverData.isBoss, serverData.recover, serverData.movement, (int)serverData.monsterAI, serverData.passiveSkill, serverData.param, serverData.rarity, serverData.name, serverData.description);
        part.GetComponent<ClapGirlPart>().mRemainRound = 99999;
        // Physics, monstersList entry and the activation below wait until this part's entry effect
        // finishes.
        yield return StartCoroutine(part.GetComponent<ClapGirlPart>().StartEffect(false, 0f));
        part.GetComponent<Rigidbody2D>().isKinematic = false;
        part.GetComponent<Collider2D>().enabled = false;
        tempSceneController.monstersList.Add(part.GetComponent<ClapGirlPart>());
        // Runs once per part, so this object is reactivated after each setup.
        gameObject.SetActive(true);
    }

    public override int Attacked_SuperSkill(Nature.Element element, Coins from, float attackPoint, bool isCri, bool isBlock, bool countCombo, bool fixDamage, bool reaction)
    {
        // Zeroing here and in the next two overrides means only partsAttacked passes real damage
        // to base._Damage.
        attackPoint = 0;
        return base.Attacked_SuperSkill(element, from, attackPoint, isCri, isBlock, countCombo, fixDamage, reaction);
    }

    public override void Attacked(Nature.Element element, ObscuredFloat attackPoint, bool isCri = false, bool isBlock = false, bool countCombo = true)
    {
        attackPoint = 0;
        base.Attacked(element, attackPoint, isCri, isBlock, countCombo);
    }

    public override ObscuredInt _Damage(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NONE, Nature.Element fromElement = Nature.Element.NO, Coins from = null, bool countCombo = true, bool ignoreStatus = false)
    {
        attackPoint = 0;
        return base._Damage(attackPoint, damageType, fromElement, from, countCombo, ignoreStatus);
    }

    public ObscuredInt partsAttacked(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NONE, Nature.Element fromElement = Nature.Element.NO, Coins from = null, bool countCombo = true, bool ignoreStatus = false)
    {
        // Only the first hit in a round sends the pair back; later hits in the same round just
        // deal damage.
        if (!hurt)
        {
            partTeleport();
        }
        hurt = true;
        // Forced true whatever the caller passed.
        ignoreStatus = true;
        return base._Damage(attackPoint, damageType, fromElement, from, countCombo, ignoreStatus);
    }

    private void partTeleport()
    {
        // Uses the local positions of partsPos.
        StartCoroutine(partsList[0].GetComponent<Coins>().teleport(partsPos[0].localPosition));
        StartCoroutine(partsList[1].GetComponent<Coins>().teleport(partsPos[1].localPosition));
    }

    public override void StartSelfRound()
    {
        hurt = false;
        base.StartSelfRound();
    }

    public override void EndSelfRound()
    {
        // A dead part skips the safe count, reparenting and bomb return.
        if (surival)
        {
            if (!hurt)
            {
                (mBoss as CommonBoss_ClapGirl).AddPartsSafeCount();
            }
            // Reattaches the pair that MonsterAction detached.
            partsList[0].SetParent(transform);
            partsList[1].SetParent(transform);
            if (!hurt && containsBomb)
            {
                StartCoroutine(BombEnd());
            }
        }
        base.EndSelfRound();
    }

    private IEnumerator BombEnd()
    {
        // Cleared first so a later EndSelfRound cannot start a second wait.
        containsBomb = false;
        // Polls once per frame and gives up if the part dies before the round state passes
        // CHRACTERLOOP3.
        while (tempSceneController.roundState <= BattleProcess.RoundStates.CHRACTERLOOP3)
        {
            if (!surival) yield break;
            yield return 0;
        }
        partTeleport();
    }

    protected override IEnumerator MonsterAction(bool isActionAgain = false)
    {
        yield return new WaitForSeconds(0.5f);
        // Detached so the pair can teleport and be pulled apart from this transform.
        partsList[0].parent = null;
        partsList[1].parent = null;
        containsBomb = false;
        // Two phases: the first call charges and shows the range, and the clap happens either now
        // or on a later call through the else branch.
        if (!charging_part)
        {
            charging_part = true;
            BattleObject target = getSearchTarget(data_partParam.action1);
            // Waits for the camera focus on the target plus half a second.
            yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, target.transform) + 0.5f);

            yield return StartCoroutine(charge());

            // Each part is inset by half its coinSize from an edge at the target's y; only the
            // second teleport is awaited.
            StartCoroutine(partsList[0].GetComponent<ClapGirlPart>().teleport(new Vector3(tempSceneController.mTileMapEdge.bounds.min.x + partsList[0].GetComponent<ClapGirlPart>().coinSize / 2f, target.transform.position.y)));
            yield return StartCoroutine(partsList[1].GetComponent<ClapGirlPart>().teleport(new Vector3(tempSceneController.mTileMapEdge.bounds.max.x - partsList[1].GetComponent<ClapGirlPart>().coinSize / 2f, target.transform.position.y)));
            yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, partsList) + 0.5f);

            // Centres the range horizontally and shifts it down by half its height from the
            // target's y.
            Vector2 newPos = new Vector2(tempSceneController.mTileMapEdge.bounds.center.x, target.transform.position.y - data_partParam.size / 2);
            skillRange.position = newPos;
            showSkillRange(skillRange, charging_part);
            ResetRemainSkillCD();

            // With rounds remaining the part stays charged and the clap waits for a later action.
            if (mRemainRound >= 1)
            {
            }
            else
            {
                yield return new WaitForSeconds(0.5f);

                charging_part = false;
                ReleaseAllAim();
                var targetList = new System.Collections.Generic.List<BattleObject>();
                // The new list is replaced by the range check; the pair is appended so the clap
                // also pulls them.
                targetList = CheckObjectInRange();
                targetList.Add(partsList[0].GetComponent<ClapGirlPart>());
                targetList.Add(partsList[1].GetComponent<ClapGirlPart>());
                yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, targetList) + 1.0f);

                // charging_part is false here, unlike the earlier call.
                showSkillRange(skillRange, charging_part);
                for (int i = 0; i < targetList.Count; i++)
                {
                    pull(targetList[i] as Coins);
                    if (targetList[i] is Bomb)
                    {
                        containsBomb = true;
                    }
                }
                // Without a bomb the pair goes home after one second; with one, EndSelfRound
                // schedules BombEnd.
                if (!containsBomb)
                {
                    yield return new WaitForSeconds(1f);
                    StartCoroutine(partsList[0].GetComponent<Coins>().teleport(partsPos[0].position));
                    yield return StartCoroutine(partsList[1].GetComponent<Coins>().teleport(partsPos[1].position));
                }
            }
        }
        else
        {
            charging_part = false;
            ReleaseAllAim();
            var targetList = new System.Collections.Generic.List<BattleObject>();
            targetList = CheckObjectInRange();
            targetList.Add(partsList[0].GetComponent<ClapGirlPart>());
            targetList.Add(partsList[1].GetComponent<ClapGirlPart>());
            yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, targetList) + 1.0f);

            showSkillRange(skillRange, charging_part);
            for (int i = 0; i < targetList.Count; i++)
            {
                pull(targetList[i] as Coins);
                if (targetList[i] is Bomb)
                {
                    containsBomb = true;
                }
            }
            if (!containsBomb)
            {
                yield return new WaitForSeconds(1f);
                StartCoroutine(partsList[0].GetComponent<Coins>().teleport(partsPos[0].position));
                yield return StartCoroutine(partsList[1].GetComponent<Coins>().teleport(partsPos[1].position));
            }
        }
        yield return base.MonsterAction(isActionAgain);
    }

    protected override System.Collections.Generic.List<BattleObject> CheckObjectInRange()
    {
        // Candidates are the heroes plus every listed bomb, then filtered to the rectangle across
        // mapWidth.
        var battleObjectList = GetHeroInBattleObject();
        foreach (Bomb bomb in tempSceneController.bombList)
        {
            battleObjectList.Add(bomb);
        }
        return CheckObjectInRange_Rectangle(skillRange, battleObjectList, 0f, (int)tempSceneController.mapWidth);
    }

    private void pull(Coins coin)
    {
        // Inactive coins are skipped without damage or bomb changes.
        if (!coin.isActiveAndEnabled)
        {
            return;
        }

        // Only the x sign of this vector is used, so movement is purely horizontal toward the
        // centre.
        Vector3 directon = tempSceneController.mTileMapEdge.bounds.center - coin.transform.position;
        float distance = (float)coinSize;
        // Full distance to the centre minus a quarter of the coin's size, scaled by this part's
        // coinSize: distance 5, coin size 2, own size 1 gives (5 - 0.5) * 1 = 4.5.
        float value = (Vector3.Distance(tempSceneController.mTileMapEdge.bounds.center, coin.transform.position) - coin.coinSize / 4f) * distance;
        Vector3 newDirection = new Vector3(directon.normalized.x, 0, 0);

        coin.ToMove(newDirection, value);
        if (coin is Heros)
        {
            // Heroes are damaged by data_partParam.damage as they are pulled.
            damageHero(coin, data_partParam.damage, data_partParam);
        }
        if (coin is Bomb)
        {
            // A pulled bomb loses its collider, is marked to explode and is shown as attackable.
            coin.GetComponent<Collider2D>().enabled = false;
            (coin as Bomb).explode = true;
            (coin as Bomb).displayController.DisplayCanAttack();
        }
    }

    protected override void AfterKilled()
    {
        // Every sub-part is killed with this part before the shape is set, the HP bar hidden and
        // all boss statuses removed.
        for (int i = 0; i < partsList.Count; i++)
        {
            partsList[i].GetComponent<ClapGirlPart>().Killed();
        }
        setPartShape(shapeID, surival);
        HpBar.gameObject.SetActive(false);
        mBoss.removeAllStatus();
    }
}
