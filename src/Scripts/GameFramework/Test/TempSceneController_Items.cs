/*
 * Part of the battle scene controller that routes touch input by round state and keeps moving
 * units' depth in step with their position on each physics tick. It also gathers target lists from
 * heroes, NPCs, summons, monsters and props, and runs battle items (bomb, HP, SP, shield) as timed
 * coroutines. An item goes canUseItem, then useItem (round state USE_ITEM, camera targets cleared,
 * data saved), then its coroutine, then useItemEnd back to HEROSTART, with a usingX flag held true
 * in between. reportUsedItem writes the per-item counters and the per-round list, and
 * canUseItemTime and usedItemRound read them. Many virtual members return fixed defaults or do
 * nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class TempSceneController : MonoBehaviour
{
    /// <summary>
    /// Even-odd ray cast: toggles c for each polygon edge that a ray going right from p crosses.
    /// Example: square (0,0),(2,0),(2,2),(0,2) with p=(1,1); only the edge from (2,0) to (2,2)
    /// crosses at x=2 right of p, so one toggle gives true. An empty array skips the loop and
    /// returns false.
    /// </summary>
    public bool InsideEdge(Vector2[] edgePoints, Vector2 p)
    {
        int edgePointsCount = edgePoints.Length;
        bool c = false;
        Vector2 currentPoint, nextPoint;
        int i, j;

        // j trails i by one and starts at the last point, so the closing edge from the last point
        // back to the first is also tested.
        for (i = 0, j = edgePointsCount - 1; i < edgePointsCount; j = i++)
        {
            currentPoint = edgePoints[i];
            nextPoint = edgePoints[j];
            // Half-open y test (lower end inclusive, upper end exclusive) counts a vertex shared
            // by two edges only once. It also skips horizontal edges, so the division below never
            // has a zero denominator.
            if ((currentPoint.y <= p.y && p.y < nextPoint.y) || (nextPoint.y <= p.y && p.y < currentPoint.y))
            {
                // X where the edge meets the horizontal line through p; a crossing counts only
                // when it lies strictly right of p.
                if (p.x < (nextPoint.x - currentPoint.x) * (p.y - currentPoint.y) / (nextPoint.y - currentPoint.y) + currentPoint.x)
                    c = !c;
            }
        }
        return c;
    }

    public void onTouch()
    {
        // getMyPlayerIndex returns currentHeroID in this class, so the guard only takes effect
        // when a subclass maps players differently and getRedayNext is false.
        if ((int)currentHeroID != getMyPlayerIndex() && !getRedayNext()) return;
        if (battleState == BattleProcess.BattleStates.ROUNDLOOP && roundState == BattleProcess.RoundStates.HEROSTART)
        {
            // Each check below returns silently, so a touch during HEROSTART only starts move
            // input when the UI allows movement, the hero slot is filled and the hero is in
            // READYMOVE.
            if (!battleUIController.heroCanMove())
            {
                return;
            }
            if (heroesList[(int)currentHeroID] == null)
            {
                return;
            }
            if (heroesList[(int)currentHeroID].GetStates() == BattleProcess.HeroActionStates.READYMOVE)
            {
                userInputController.GetHeroMoveInput();
            }
        }
        else if (battleState == BattleProcess.BattleStates.ROUNDLOOP && roundState == BattleProcess.RoundStates.HEROSKILLAIMING)
        {
            // Branch order matters. One- or two-target skills choose the team side before the
            // monster side. Other skills test isTargetTeam, then isTargetMonster2, not
            // isTargetMonster. Anything left falls to the skill-use UI check.
            SuperSkills skill = heroesList[(int)currentHeroID].mSuperSkillControl;
            if ((skill.superSkillData.rangeType == SuperSkillRangeType.TARGET_ONE || 
                skill.superSkillData.rangeType == SuperSkillRangeType.TARGET_TWO) && skill.isTargetTeam)
            {
                userInputController.checkTargetSkill(true);
            }
            else if ((skill.superSkillData.rangeType == SuperSkillRangeType.TARGET_ONE || 
                skill.superSkillData.rangeType == SuperSkillRangeType.TARGET_TWO) && skill.isTargetMonster)
            {
                userInputController.checkTargetSkill(false);
            }
            else if (skill.isTargetTeam)
            {
                userInputController.checkTargetSkill(true);    
            }
            else if (skill.isTargetMonster2)
            {
                userInputController.checkTargetSkill(false);
            }
            else
            {
                battleUIController.battleUseSkill.check();
            }
        }
    }

    /// <summary>
    /// Runs only in the round states listed below, where units can be moving or resolving. In every
    /// other state it returns at once, so depth and lock updates stop.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        if (roundState != BattleProcess.RoundStates.HEROINACTION && roundState != BattleProcess.RoundStates.HEROEND &&
            roundState != BattleProcess.RoundStates.MONSTERLOOP && roundState != BattleProcess.RoundStates.MONSTEREND &&
            roundState != BattleProcess.RoundStates.RANDOMBOMB && roundState != BattleProcess.RoundStates.CHANGINGWAVE)
        {
            return;
        }
        if (heroesList != null && heroesList.Count > 0)
        {
            foreach (var hero in heroesList)
            {
                // Dead, inactive or null units keep their depth; only live movers are touched.
                if (hero == null || !hero.gameObject.activeSelf || !hero.surival)
                    continue;
                // Exact non-zero comparison: any residual velocity triggers a depth update, and a
                // unit at rest keeps its last z.
                if (hero.GetComponent<Rigidbody2D>().velocity.magnitude != 0f)
                {
                    Vector3 pos = hero.transform.position;
                    // z is recomputed from the unit's own position through GetDepth so that draw
                    // order follows its place on the field.
                    pos.z = GetDepth(pos);
                    hero.transform.position = pos;
                    
                    // The range display has its own depth and must be refreshed after the body
                    // moves.
                    hero.displayController.UpdatedRangeDisplayDepth();
                }
            }
        }
        
        if (summonsList != null && summonsList.Count > 0)
        {
            foreach (var summon in summonsList)
            {
                if (summon == null || !summon.gameObject.activeSelf || !summon.surival)
                    continue;
                if (summon.GetComponent<Rigidbody2D>().velocity.magnitude != 0f)
                {
                    Vector3 pos = summon.transform.position;
                    pos.z = GetDepth(pos);
                    summon.transform.position = pos;
                    
                    summon.displayController.UpdatedRangeDisplayDepth();
                }
            }
        }

        if (monstersList != null && monstersList.Count > 0)
        {
            foreach (var monster in monstersList)
            {
                if (monster == null || !monster.gameObject.activeSelf || !monster.surival)
                    continue;
                if (monster.GetComponent<Rigidbody2D>().velocity.magnitude != 0)
                {
                    Vector3 pos = monster.transform.position;
                    pos.z = GetDepth(pos);
                    monster.transform.position = pos;
                
                    monster.displayController.UpdatedRangeDisplayDepth();
                }

                // skillLock runs every tick for each live boss, whether or not it moves. A monster
                // that passes the Boss test takes only the Boss call.
                if (monster is Boss)
                {
                    ((Boss)monster).skillLock();
                }
                else if (monster is CommonBoss)
                {
                    ((CommonBoss)monster).skillLock();
                }
            }
        }
        
        if (bombList != null && bombList.Count > 0)
        {
            foreach (var bomb in bombList)
            {
                // Bombs are filtered only by null and active state, with no survival check.
                if (bomb == null || !bomb.gameObject.activeSelf)
                    continue;
                if (bomb.GetComponent<Rigidbody2D>().velocity.magnitude != 0)
                {
                    Vector3 pos = bomb.transform.position;
                    pos.z = GetDepth(pos);
                    bomb.transform.position = pos;
                
                    bomb.displayController.UpdatedRangeDisplayDepth();
                } 

                // bombLock runs every tick for each active bomb, moving or not.
                bomb.bombLock();
            }
        }
    }

    /// <summary>
    /// Same boss skillLock pass as in FixedUpdate, but callable at any time without the round-state
    /// filter.
    /// </summary>
    public void checkBossAim()
    {
        if (monstersList != null && monstersList.Count > 0)
        {
            foreach (var monster in monstersList)
            {
                if (monster == null || !monster.gameObject.activeSelf || !monster.surival)
                    continue;
    
                if (monster is Boss)
                {
                    ((Boss)monster).skillLock();
                } 
                else if (monster is CommonBoss)
                {
                    ((CommonBoss)monster).skillLock();
                }
            }
        }
    }

    void OnDestroy()
    {
        // Listener removal and loader teardown happen only while the loader's canSelfDestroy flag
        // is set; otherwise both survive this object.
        if (StageDataLoader.GetInstance().canSelfDestroy)
        {
            EventManager.RemoveAllEventListeners(gameObject);
            StageDataLoader.DestroyMe();
        }
    }

    protected void closeInfo()
    {
        battleUIController.hideInfo();
    }

    /// <summary>
    /// Writes the backing field directly.
    /// </summary>
    public void setCurrentHeroID(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt i)
    {
        mCurrentHeroID = i;
    }

    public void addMonsterFromProp(Monster monster)
    {
        mMonsterList.Add(monster);
    }

    /// <summary>
    /// Builds a fresh list of what enemies may hit. Heroes must be active, alive (surival) and
    /// spawned. NPCs, summons and prop targets only need to be non-null and not isDie. heroesList
    /// is read without a null check, while the other sources are checked.
    /// </summary>
    public List<BattleObject> getCanAttackHeroList()
    {
        List<BattleObject> battleObjectList = new List<BattleObject>();
        for (int i = 0; i < heroesList.Count; i++)
        {
            if (heroesList[i] != null && heroesList[i].gameObject.activeSelf && heroesList[i].surival && heroesList[i].spawned)
                battleObjectList.Add(heroesList[i]);
        }
        if (heroNpcList != null)
        {
            for (int i = 0; i < heroNpcList.Count; ++i)
            {
                if (heroNpcList[i] != null && !heroNpcList[i].isDie())
                {
                    battleObjectList.Add(heroNpcList[i]);
                }
            }
        }
        if (summonsList != null)
        {
            for (int i = 0; i < summonsList.Count; ++i)
            {
                if (summonsList[i] != null && !summonsList[i].isDie())
                {
                    battleObjectList.Add(summonsList[i]);
                }
            }
        }
        if (propsController != null)
        {
            for (int i = 0; i < propsController.enemyCanAttackList.Count; ++i)
            {
                if (propsController.enemyCanAttackList[i] != null && !propsController.enemyCanAttackList[i].isDie())
                {
                    battleObjectList.Add(propsController.enemyCanAttackList[i]);
                }
            }
        }
        return battleObjectList;
    }

    /// <summary>
    /// Fresh list of what heroes may hit: active living monsters, then hittable props. The props
    /// loop tests propsController in its condition, so a missing controller adds nothing.
    /// </summary>
    public List<BattleObject> getCanAttackMonsterList()
    {
        List<BattleObject> battleObjectList = new List<BattleObject>();
        for (int i = 0; i < monstersList.Count; i++)
        {
            if (monstersList[i] != null && monstersList[i].gameObject.activeSelf && !monstersList[i].isDie())
                battleObjectList.Add(monstersList[i]);
        }
        for (int i = 0; propsController != null && i < propsController.heroCanAttackList.Count; ++i)
        {
            if (propsController.heroCanAttackList[i] != null && !propsController.heroCanAttackList[i].isDie())
            {
                battleObjectList.Add(propsController.heroCanAttackList[i]);
            }
        }
        return battleObjectList;
    }

    public virtual int getRandomRange(int min, int max)
    {
        // Int overload of Unity's Random.Range, so max is exclusive: (0,3) yields 0, 1 or 2.
        return Random.Range(min, max);
    }

    public virtual float getRandomValue()
    {
        // Unity's Random.value, inclusive of both 0 and 1.
        return Random.value;
    }

    public virtual bool heroCanUseSkill()
    {
        return true;
    }

    /// <summary>
    /// Keeps only Coins instances from both target lists, hero-side targets first. Each call
    /// rebuilds both lists.
    /// </summary>
    public List<Coins> getAllCanApplyStatusCoin()
    {
        List<Coins> coins = new List<Coins>();

        var heroes = getCanAttackHeroList();
        var monsters = getCanAttackMonsterList();

        for (int i = 0; i < heroes.Count; ++i)
        {
            if (heroes[i] is Coins)
                coins.Add(heroes[i] as Coins);
        }

        for (int i = 0; i < monsters.Count; ++i)
        {
            if (monsters[i] is Coins)
                coins.Add(monsters[i] as Coins);
        }

        return coins;
    }

    public bool isAllHeroPropsCircleClear()
    {
        return isAllHeroNpcPropsCircleClear(BattleObject.BattleObjectType.HERO);
    }

    public bool isAllEnemyPropsCircleClear()
    {
        return isAllHeroNpcPropsCircleClear(BattleObject.BattleObjectType.MONSTER);
    }

    public bool isAllNpcPropsCircleClear()
    {
        return isAllHeroNpcPropsCircleClear(BattleObject.BattleObjectType.HERO_NPC);
    }

    /// <summary>
    /// False when there is no props controller, and true when there are no CIRCLE props. Otherwise
    /// every circle must both serve the given side and be triggered. Example: one triggered hero
    /// circle and one monster circle make the HERO query false because of the second. A type other
    /// than the three checked never fails, so it returns true.
    /// </summary>
    public bool isAllHeroNpcPropsCircleClear(BattleObject.BattleObjectType type)
    {
        if (propsController == null)
            return false;

        List<Props> propsList = propsController.propsList;

        for (int i = 0; i < propsList.Count; i++)
        {
            if (propsList[i].propsType == Stage.PropsType.CIRCLE)
            {
                // Assumes every CIRCLE-typed prop is a Props_Circle; the as-cast yields null
                // otherwise.
                Props_Circle circle = propsList[i] as Props_Circle;
                if (type == BattleObject.BattleObjectType.HERO && (!circle.forHero || !circle.triggered))
                {
                    return false;
                }

                if (type == BattleObject.BattleObjectType.HERO_NPC && (!circle.forNpc || !circle.triggered))
                {
                    return false;
                }

                if (type == BattleObject.BattleObjectType.MONSTER && (!circle.forMonster || !circle.triggered))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Checks the prop objects enemies can attack, the hero side's HP objects. An empty list gives
    /// true, but a missing controller gives false.
    /// </summary>
    public bool isAllHeroHpObjectDie()
    {
        if (propsController == null)
            return false;

        List<BattleObject> selfCanAttackList = propsController.enemyCanAttackList;
        for (int i = 0; i < selfCanAttackList.Count; i++)
        {
            if (!selfCanAttackList[i].isDie())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Mirror of the method above over heroCanAttackList, the enemy side's HP objects.
    /// </summary>
    public bool isAllEnemyHpObjectDie()
    {
        if (propsController == null)
            return false;

        List<BattleObject> selfCanAttackList = propsController.heroCanAttackList;
        for (int i = 0; i < selfCanAttackList.Count; i++)
        {
            if (!selfCanAttackList[i].isDie())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Counts dead hero-side HP props; 0 when there is no props controller.
    /// </summary>
    public int numOfHeroHpObjectDie()
    {
        if (propsController == null)
            return 0;

        int die = 0;
        List<BattleObject> selfCanAttackList = propsController.enemyCanAttackList;
        for (int i = 0; i < selfCanAttackList.Count; i++)
        {
            if (selfCanAttackList[i].isDie())
            {
                die++;
            }
        }
        return die;
    }

    /// <summary>
    /// Counts dead enemy-side HP props from heroCanAttackList; 0 when there is no props controller.
    /// </summary>
    public int numOfEnemyHpObjectDie()
    {
        if (propsController == null)
            return 0;

        int die = 0;
        List<BattleObject> selfCanAttackList = propsController.heroCanAttackList;
        for (int i = 0; i < selfCanAttackList.Count; i++)
        {
            if (selfCanAttackList[i].isDie())
            {
                die++;
            }
        }
        return die;
    }

    /// <summary>
    /// These three counts delegate to the props controller and fall back to 0 without one.
    /// </summary>
    public int numOfHeroReachedCircle()
    {
        if (propsController != null)
            return propsController.numOfHeroReachedCircle();
        return 0;
    }

    public int numOfEnemyReachedCircle()
    {
        if (propsController != null)
            return propsController.numOfEnemyReachedCircle();
        return 0;
    }

    public int numOfNpcReachedCircle()
    {
        if (propsController != null)
            return propsController.numOfNpcReachedCircle();
        return 0;
    }

    /// <summary>
    /// Force-kills each living monster, then each living enemy-side prop through its battleObject.
    /// Already dead entries are skipped, so a kill is not applied twice.
    /// </summary>
    public void killAllMonster()
    {
        for (int i = 0; i < monstersList.Count; i++)
        {
            if (monstersList[i] != null && !monstersList[i].isDie())
            {
                monstersList[i].forceKill();
            }
        }

        // The list itself is null-checked here, unlike in the counting methods above.
        if (propsController != null && propsController.heroCanAttackList != null)
        {
            for (int i = 0; i < propsController.heroCanAttackList.Count; i++)
            {
                if (propsController.heroCanAttackList[i] != null && !propsController.heroCanAttackList[i].isDie())
                {
                    propsController.heroCanAttackList[i].battleObject.forceKill();
                }
            }
        }
    }

    /// <summary>
    /// Each living hero is added as a camera target before healing, so the camera frames the heal.
    /// </summary>
    public void healAllHero()
    {
        for (int i = 0; i < heroesList.Count; i++)
        {
            if (heroesList[i] != null && !heroesList[i].isDie())
            {
                BattleFieldCamera.getInstance().addTarget(heroesList[i]);
                heroesList[i].ApplyHealFullHp(true);
            }
        }
    }

    /// <summary>
    /// Same loop as above, but heals a fixed amount through ApplyHeal.
    /// </summary>
    public void healAllHero (int hp)
    {
        for (int i = 0; i < heroesList.Count; i++)
        {
            if (heroesList[i] != null && !heroesList[i].isDie())
            {
                BattleFieldCamera.getInstance().addTarget(heroesList[i]);
                heroesList[i].ApplyHeal(hp, true);
            }
        }
    }

    /// <summary>
    /// The camera target is added only when withEffect is set; addStat is passed through to
    /// GainSpFull.
    /// </summary>
    public void spFullAllHero(bool addStat, bool withEffect = false)
    {
        for (int i = 0; i < heroesList.Count; i++)
        {
            if (heroesList[i] != null && !heroesList[i].isDie())
            {
                if (withEffect)
                    BattleFieldCamera.getInstance().addTarget(heroesList[i]);
                heroesList[i].GainSpFull(heroesList[i].transform.position, addStat, withEffect);
            }
        }
    }

    /// <summary>
    /// Same as spFullAllHero but grants a fixed amount; withEffect defaults to true here.
    /// </summary>
    public void spAllHero(int sp, bool addStat, bool withEffect = true)
    {
        for (int i = 0; i < heroesList.Count; i++)
        {
            if (heroesList[i] != null && !heroesList[i].isDie())
            {
                if (withEffect)
                    BattleFieldCamera.getInstance().addTarget(heroesList[i]);
                heroesList[i].GainSP(sp, addStat, withEffect);
            }
        }
    }

    /// <summary>
    /// Adds to a running total, so two calls of 1 give 2 remaining block turns.
    /// </summary>
    public void allHeroBlock(int turn)
    {
        allHeroBlockRemain += turn;
    }

    /// <summary>
    /// Reads the round state through the GetInstance singleton, not this instance. Items are
    /// allowed only at HEROSTART, and useItem's USE_ITEM state blocks a second item until
    /// useItemEnd.
    /// </summary>
    public virtual bool canUseItem()
    {
        return GetInstance().roundState == BattleProcess.RoundStates.HEROSTART;
    }

    /// <summary>
    /// Clears camera targets before the item coroutine starts, so the targets that coroutine adds
    /// are the only ones framed.
    /// </summary>
    void useItem()
    {
        mRoundState = BattleProcess.RoundStates.USE_ITEM;
        BattleFieldCamera.getInstance().useItem();
        BattleFieldCamera.getInstance().targetList.Clear();
        SaveData();
    }

    /// <summary>
    /// Returns the round to HEROSTART and points the camera at the current hero; type is not read
    /// here.
    /// </summary>
    protected virtual void useItemEnd(Stage.RewardType type)
    {
        UpdateRoundStates((int)BattleProcess.RoundStates.HEROSTART);
        BattleFieldCamera.getInstance().heroReadyMove(heroesList[(int)currentHeroID]);
    }

    /// <summary>
    /// force skips the canUseItem check. usingBomb stays true until the coroutine ends, about 2.6
    /// seconds later.
    /// </summary>
    public bool useBombItem(bool force = false)
    {
        if (canUseItem() || force)
        {
            usingBomb = true;
            useItem();
            StartCoroutine(_useBombItem());
            return true;
        }

        return false;
    }

    IEnumerator _useBombItem()
    {
        //添加全部敵人為目標
        for (int i = 0; i < monstersList.Count; i++)
        {
            if (monstersList [i] != null && !monstersList [i].isDie())
            {
                BattleFieldCamera.getInstance().addTarget(monstersList[i]);
            }
        }

        if (propsController != null && propsController.heroCanAttackList != null)
        {
            for (int i = 0; i < propsController.heroCanAttackList.Count; i++)
            {
                if (propsController.heroCanAttackList[i] != null && !propsController.heroCanAttackList[i].isDie())
                {
                    BattleFieldCamera.getInstance().addTarget(propsController.heroCanAttackList[i]);
                }
            }
        }

        // Timeline: 0.8 s framing, explosion effect and sound, 0.8 s, kills, 1 s, flag cleared.
        yield return new WaitForSeconds(0.8f);
        AttackEffectController.getInstance().playEffectByPath_FullScreen("EffectsFx/Prefabs/BattleAttack/SuperSkillAttack/Additional/FullExplode",2,0);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/item_bomb_explode");
        yield return new WaitForSeconds(0.8f);
        killAllMonster();
        yield return new WaitForSeconds(1f);
        usingBomb = false;

        // If the kills end the battle, the round is not returned to HEROSTART.
        if (!checkEnd())
            useItemEnd(Stage.RewardType.BOMBTICKET);
    }

    /// <summary>
    /// Same pattern as the bomb; usingHp stays true for about 2 seconds.
    /// </summary>
    public bool useHpItem(bool force = false)
    {
        if (canUseItem() || force)
        {
            usingHp = true;
            useItem();
            StartCoroutine(_useHpItem());
            return true;
        }

        return false;
    }

    IEnumerator _useHpItem()
    {
        AttackEffectController.getInstance().playEffectByPath_FullScreen("EffectsFX/Prefabs/BattleStage/Prefabs/FullHP_effect",2,0);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/item_heal");
        yield return new WaitForSeconds(1f);
        // Heals a fixed 3000 per living hero, not a full heal.
        healAllHero(3000);
        yield return new WaitForSeconds(1f);
        usingHp = false;
        useItemEnd(Stage.RewardType.HP);
    }

    /// <summary>
    /// Same pattern; usingSp stays true for about 3 seconds.
    /// </summary>
    public bool useSpItem(bool force = false)
    {
        if (canUseItem() || force)
        {
            usingSp = true;
            useItem();
            StartCoroutine(_useSpItem());
            return true;
        }
        return false;
    }

    IEnumerator _useSpItem()
    {
        AttackEffectController.getInstance().playEffectByPath_FullScreen_Bottom("EffectsFX/Prefabs/BattleStage/Prefabs/FullSP_effect",2,0);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/item_SP");
        yield return new WaitForSeconds(1f);
        // Grants 300 SP with no stat and no effect, so no camera targets are added.
        spAllHero(300, false, false);
        yield return new WaitForSeconds(2f);
        usingSp = false;
        useItemEnd(Stage.RewardType.SP);
    }

    /// <summary>
    /// Same pattern; usingBlock stays true for about 1 second.
    /// </summary>
    public bool useBlockItem(bool force = false)
    {
        if (canUseItem() || force)
        {
            usingBlock = true;
            useItem();
            StartCoroutine(_useBlockItem());
            return true;
        }
        return false;
    }

    IEnumerator _useBlockItem()
    {
        AttackEffectController.getInstance().playEffectByPath_FullScreen("EffectsFX/Prefabs/BattleStage/Prefabs/FullGuard",2,0);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/item_defense");
        yield return new WaitForSeconds(1f);
        // One extra block turn, with no wait before the round resumes.
        allHeroBlock(1);
        usingBlock = false;
        useItemEnd(Stage.RewardType.SHIELD);
    }

    /// <summary>
    /// True as soon as any active living hero lies strictly closer than dis. Positions become
    /// Vector2, so z is ignored.
    /// </summary>
    public bool positionCloseToHero(Vector2 pos, float dis)
    {
        if (heroesList != null)
        {
            for (int i = 0; i < heroesList.Count; i++)
            {
                if (heroesList[i] != null && heroesList[i].gameObject.activeSelf && !heroesList[i].isDie())
                {
                    Vector2 dir = heroesList[i].transform.position;
                    float distance = Vector2.Distance(pos, dir);
                    if (distance < dis)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// With checkRush, only props with a non-trigger collider and without rushIgnore count as
    /// close. Without it, any non-null prop within dis counts.
    /// </summary>
    public bool positionCloseToProps(Vector2 pos, float dis, bool checkRush = false)
    {
        if (propsController != null && propsController.propsList != null)
        {
            for (int i = 0; i < propsController.propsList.Count; i++)
            {
                if (propsController.propsList[i] != null)
                {
                    Vector2 dir = propsController.propsList[i].transform.position;
                    float distance = Vector2.Distance(pos, dir);
                    if (checkRush)
                    {
                        if (propsController.propsList[i].GetComponent<Collider2D>() != null && !propsController.propsList[i].GetComponent<Collider2D>().isTrigger && 
                            !propsController.propsList[i].rushIgnore && distance < dis)
                        {
                            return true;
                        }
                    }
                    else if (distance < dis)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public int getItemLimitedUseTime()
    {
        return itemLimitedUseTime;
    }

    /// <summary>
    /// Bombs are unlimited and return int.MaxValue before the limit check. A limit of 0 or less
    /// gives 0 for everything else. Example: limit 3 with one HP item used gives 2. Types outside
    /// the switch get the full limit.
    /// </summary>
    public virtual int canUseItemTime(UserAsset.Type type)
    {
        if (type == UserAsset.Type.BATTLE_BOMB)
            return int.MaxValue;

        if (itemLimitedUseTime <= 0)
            return 0;

        int usedTime = 0;

        switch (type)
        {
            case UserAsset.Type.BATTLE_HP100:
                usedTime = itemUsedTime_Hp;
                break;

            case UserAsset.Type.BATTLE_SP100:
                usedTime = itemUsedTime_Sp;
                break;

            case UserAsset.Type.BATTLE_SHIELD:
                usedTime = itemUsedTime_Block;
                break;

            case UserAsset.Type.BATTLE_BOMB:
                usedTime = itemUsedTime_Bomb;
                break;
        }

        return itemLimitedUseTime - usedTime;
    }

    /// <summary>
    /// A null per-round list means nothing has been used yet, so false.
    /// </summary>
    public bool usedItemRound(UserAsset.Type type)
    {
        if (usedItemPerRound == null)
            return false;
        return usedItemPerRound.Contains(type);
    }

    /// <summary>
    /// Creates the per-round list on first use, bumps the per-type counter read by canUseItemTime,
    /// and appends the type. Repeats append again.
    /// </summary>
    public void reportUsedItem(UserAsset.Type type)
    {
        if (usedItemPerRound == null)
        {
            usedItemPerRound = new List<UserAsset.Type>();
        }

        switch (type)
        {
            case UserAsset.Type.BATTLE_HP100:
                itemUsedTime_Hp++;
                break;

            case UserAsset.Type.BATTLE_SP100:
                itemUsedTime_Sp++;
                break;

            case UserAsset.Type.BATTLE_SHIELD:
                itemUsedTime_Block++;
                break;

            case UserAsset.Type.BATTLE_BOMB:
                itemUsedTime_Bomb++;
                break;
        }

        usedItemPerRound.Add(type);
    }

    /// <summary>
    /// Takes a revived monster out of the killed list; Remove drops only its first occurrence.
    /// </summary>
    public void reportReviveMonster(Monster monster)
    {
        if (killedMonsterList.Contains(monster))
        {
            killedMonsterList.Remove(monster);
        }
    }

    /// <summary>
    /// Looks up the hero's super skill by its teamID.
    /// </summary>
    public virtual SuperSkillData GetSuperSkillData(Heros hero)
    {
        return SuperSkillDefine.GetSuperSkillData((int)hero.teamID);
    }

    /// <summary>
    /// Defaults from here on tie players, heroes and indices to currentHeroID, or return empty
    /// server data objects.
    /// </summary>
    public virtual List<Heros> getMyHeroList()
    {
        return heroesList;
    }

    public virtual BattleHeroServerData hunterHeroList_Data()
    {
        return new BattleHeroServerData();
    }

    public virtual BattleHeroServerData getCurrentHunterPlayerHero_Data(int playerIndex, int playerHeroIndex)
    {
        return new BattleHeroServerData();
    }

    public virtual BattleHeroServerData getCurrentHunterPlayer_Data()
    {
        return new BattleHeroServerData();
    }

    public virtual int getMyCurrentHeroTeamId()
    {
        return (int)currentHeroID;
    }

    public virtual int getMyPlayerIndex()
    {
        return (int)currentHeroID;
    }

    public virtual bool getRedayNext()
    {
        return true;
    }

    public virtual int getCurrentMapId()
    {
        return 0;
    }

    /// <summary>
    /// Empty hook in this class; being virtual, a subclass can give it behaviour. The same holds
    /// for the other empty virtual members below.
    /// </summary>
    public virtual void afterFlick(Vector2 dir, float speed, float flickTime, bool leftUp, bool holdFlick)
    {

    }

    public virtual void reportCoinsCollisionEnd(BattleObject coin)
    {
        
    }

    protected virtual void beforeHeroAttack()
    {
        
    }

    protected virtual void beforeHeroEnd()
    {
        
    }

    public virtual void afterMonsterMove()
    {
        
    }

    public virtual void afterBossMove()
    {
        
    }

    public virtual void checkMonsterMoveEnd(int count, bool isBoss = false)
    {
        
    }

    protected virtual void beforeMonsterEnd()
    {
    }

    public virtual void onConfirmUseSkill(Transform rotateObject, List<BattleObject> targetList, List<int> teamList, Transform baseObject, Transform rotateObject2 = null)
    {
        
    }

    public virtual void beforeUseSkill()
    {
        
    }

    public virtual bool canAction()
    {
        return true;
    }

    public virtual int getIndexInHeroList(Heros hero)
    {
        return (int)hero.teamID;
    }

    public virtual bool isMyHero(Heros hero) 
    {
        return true;
    }

    /// <summary>
    /// Cancelling a skill returns the round to HEROSTART so the hero can act again.
    /// </summary>
    public virtual void CancelUseSkill_UpdateRoundFlow()
    {
        UpdateRoundStates((int)BattleProcess.RoundStates.HEROSTART);
    }

    public virtual bool CanUseSkill()
    {
        return true;
    }

    protected virtual int getDisplayTotalWave()
    {
        return (int)totalWave;
    }

    protected virtual int getDisplayCurrentWave()
    {
        return (int)mCurrentWave;
    }

    public virtual void onHeroMoveAgain(Heros hero)
    {

    }

    public virtual string getCurrentMapPrefabName()
    {
        return gameData.stageInfo.prefabName;
    }

    /// <summary>
    /// Drops the bomb from bombList before destroying it, so later passes over bombList no longer
    /// reach it.
    /// </summary>
    public void destoryBomb(Bomb bomb)
    {
        if (bombList.Contains(bomb))
        {
            bombList.Remove(bomb);
        }
        Destroy(bomb.gameObject);
    }

    public virtual void submitUseBattleItem(Stage.RewardType type)
    {
        ServerConnection.GetInstance().useBattleItem(type);
    }

    /// <summary>
    /// The purchase is tagged with the user stage ID held by the stage data loader.
    /// </summary>
    public virtual void submitContinue(int shopID, int shopItemID)
    {
        ServerConnection.GetInstance().BuyShopItem(shopID, shopItemID, StageDataLoader.GetInstance().GetGameData().stageInfo.userStageID);
    }

    public virtual bool isCurrentHero(Heros hero)
    {
        return true;
    }

    public virtual void submitReviveOne(int reviveId)
    {
        ServerConnection.GetInstance().UserRebirthTicket();
    }

    public virtual void afterReviveOne(int reviveId)
    {
        
    }

    public virtual void onPlayTapEffect(Vector2 pos)
    {

    }

    /// <summary>
    /// Loads the arrow prefab once and caches it, then returns a new instance on each call; i is
    /// not read.
    /// </summary>
    public virtual GameObject getHeroRedArrow(int i)
    {
        if (heroRedArrow == null)
        {
            heroRedArrow = (GameObject)Resources.Load("EffectsFX/Prefabs/BattleAttack/HeroRedArrow", typeof(GameObject));
        }
        return (GameObject)Instantiate(heroRedArrow);
    }

    public virtual void hunterScore_kill(BattleObject battleObject)
    {
    }

    public virtual void hunterScore_kill(Heros hero, Monster monster)
    {
    }

    public virtual void hunterScore_onAttack(Heros hero, int damage)
    {
    }

    public virtual void hunterScore_onHurt(Heros hero, int damage)
    {
    }

    public virtual void hunterScore_onDie(Heros hero)
    {
    }

    public virtual void hunterScore_onAddHitCount(Heros hero, int hitCount)
    {
    }

    public virtual void hunterScore_combo(Heros hero, int damage)
    {
    }

    public virtual bool canUseBomb()
    {
        return true;
    }

    public virtual List<Heros> getHeroList(int userIndex)
    {
        return heroesList;
    }

    public virtual float getComboDamage()
    {
        // Returns only the first comboDamage entry.
        return comboDamage [0];
    }

    public virtual void ShowTutorialPopup()
    {
        if (theTutorScript != null)
            theTutorScript.reviewTutor();
    }

    /// <summary>
    /// Picks up to count targets nearest to from, each within distance, by repeated minimum search.
    /// If the list has no more than count entries, the same list comes back unfiltered by distance.
    /// Otherwise picked entries are removed from targetList, so the caller's list shrinks. Example:
    /// distances 5, 1, 3 with count 2 and distance 4 pick 1, then 3.
    /// </summary>
    public static List<BattleObject> getCloselyBattleObject(int count, Vector2 from, List<BattleObject> targetList, float distance)
    {
        if (targetList.Count <= count)
            return targetList;

        List<float> disList = new List<float>();
        List<BattleObject> resultList = new List<BattleObject>();

        for (int i = 0; i < targetList.Count; ++i)
        {
            disList.Add(Vector2.Distance(from, new Vector2(targetList[i].transform.position.x, targetList[i].transform.position.y)));
        }

        for (int i = 0; i < count; ++i)
        {
            BattleObject bo = null;
            float minDis = 99999;
            int minIndex = -1;

            for (int j = 0; j < disList.Count; ++j)
            {
                if (disList[j] < minDis)
                {
                    minDis = disList[j];
                    bo = targetList[j];
                    minIndex = j;
                }
            }

            // The nearest remaining target is beyond range, so no farther one can qualify and the
            // partial result is returned.
            if (minDis > distance)
                return resultList;

            // disList and targetList are removed at the same index so their positions stay aligned
            // for the next pass.
            disList.RemoveAt(minIndex);
            targetList.RemoveAt(minIndex);
            resultList.Add(bo);
        }

        return resultList;
    }

    /// <summary>
    /// Unlike getCanAttackMonsterList, this uses getActiveMonsterList and the PropsController
    /// singleton, then prunes afterwards.
    /// </summary>
    public List<BattleObject> getHeroCanAttackList()
    {
        List<BattleObject> result = new List<BattleObject>();
        var monsters = getActiveMonsterList();
        foreach (var monster in monsters)
        {
            result.Add(monster);
        }
        if (PropsController.getInstance().heroCanAttackList != null)
            result.AddRange(PropsController.getInstance().heroCanAttackList);

        // Walks backward so RemoveAt does not shift entries that have not been checked yet.
        for (int i = result.Count - 1; i >= 0; --i)
        {
            if (result[i] == null || result[i].isDie())
            {
                result.RemoveAt(i);
            }
        }

        return result;
    }

    /// <summary>
    /// These three filters use isBattleObjectActive over their lists. heroNpcList is read without a
    /// null check.
    /// </summary>
    public List<Heros> getActiveHeroList()
    {
        List<Heros> result = new List<Heros>();
        for (int i = 0; i < mHeroesList.Count; ++i)
        {
            if (isBattleObjectActive(mHeroesList[i]))
            {
                result.Add(mHeroesList[i]);
            }
        }
        return result;
    }

    public List<HeroNpc> getActiveHeroNpcList()
    {
        List<HeroNpc> result = new List<HeroNpc>();
        for (int i = 0; i < heroNpcList.Count; ++i)
        {
            if (isBattleObjectActive(heroNpcList[i]))
            {
                result.Add(heroNpcList[i]);
            }
        }
        return result;
    }

    public List<Summon> getActiveSummonList()
    {
        List<Summon> result = new List<Summon>();
        for (int i = 0; i < mSummonsList.Count; ++i)
        {
            if (isBattleObjectActive(mSummonsList[i]))
            {
                result.Add(mSummonsList[i]);
            }
        }
        return result;
    }
}
