/*
 * Runs one client's side of a turn-based multiplayer battle that is kept in step over a socket.
 * Every client simulates the same scene. The player whose turn it is records inputs and snapshots
 * into syncData and emits them. Other clients queue the server's echoes and replay them one at a
 * time from FixedUpdate whenever flowReady allows. Random rolls come from a server-supplied seed
 * list, so every client draws the same numbers in the same order. When a message's oldActionID
 * does not match the local actionID, the queue is dropped and a server save is fetched and loaded.
 * Each player slot owns a list of heroes, and playerCurrentHeroIndex picks which one is on the
 * field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using MiniJSON;
using System.Linq;
/// <summary>
/// Scene controller for the multiplayer mode. Each slot index (0–3) in the per-player lists means
/// the same player throughout. mCurrentHeroID and currentHeroID hold the slot of the player who is
/// acting, not a hero id.
/// </summary>
public class TempSceneController_Hunter : TempSceneController
{
    ////遊戲資料
    public HunterGameData hunterGameData;//伺服器
    /// <summary>
    /// Raw "users" array captured from the first room update after a player-update message.
    /// newPlayerUpdate builds HunterUserData from it for joining slots, then clears it.
    /// </summary>
    public List<object> newUserDataList;
    /// <summary>
    /// Seconds that check() waits through WaitDelayOrAllReady before continuing a turn.
    /// nextUserTurn sets it: the server's wait/1000 when triggered (2000 gives 2 s), 0.5 for
    /// non-leaders, otherwise 0.
    /// </summary>
    public float wait = 0f;
    public int myPlayerIndex = 0;
    /// <summary>
    /// Read cursor into hunterGameData.seed. updateSeed resets it to 0, and getRandomValue wraps it
    /// back to 0 at the end of the list.
    /// </summary>
    private int randomSeedIndex = 0;
    /// <summary>
    /// Static handle to the live scene controller, assigned in Awake.
    /// </summary>
    public static TempSceneController_Hunter hunterInstance;
    //Hero
    public List<List<Heros>> hunterHeroList = new List<List<Heros>>();
    /// <summary>
    /// For each slot, the index into that slot's hunterHeroList entry of the hero currently on the
    /// field. LoadInGameData fills four zeros, and load() replaces the whole list from a save.
    /// </summary>
    public List<int> playerCurrentHeroIndex = new List<int>();
    
    /// <summary>
    /// Outgoing payload built up during the player's own turn. emit clears it after every send,
    /// whatever payload was passed. Keys are added with Dictionary.Add, so each key may be added
    /// only once between two emits.
    /// </summary>
    public Dictionary<string, object> syncData = new Dictionary<string, object>();
    /// <summary>
    /// The room's "lastAction" object from the latest server message. Non-acting clients replay it
    /// (moveData, sync_* snapshots, skill ranges and targets). It is null when the room has no
    /// lastAction.
    /// </summary>
    public Dictionary<string, object> lastSyncData;

    /// <summary>
    /// True when the server's userMove slot equals myPlayerIndex. updateUserRound sets it, and it
    /// decides whether hooks record data or replay it.
    /// </summary>
    public bool isSelfRound = false;

    /// <summary>
    /// Tracks how far replay has gone within a turn. move sets it to 1, and nextUserTurn resets it
    /// to 0 at the end. nextUserTurn expects 0 before "move" or "changeMap" and 1 before "monster",
    /// and resyncs otherwise.
    /// </summary>
    private int flowID = 0;
    /// <summary>
    /// Gate for runQueue. It is cleared when a queued action starts and set again by whichever
    /// handler, coroutine or round step finishes that action.
    /// </summary>
    private bool flowReady = false;
    /// <summary>
    /// Stays false until the first checkSync reply arrives. Until then, messages for non-acting
    /// clients pile up in actionQueue without being run.
    /// </summary>
    private bool readyQueue = false;
    /// <summary>
    /// Copied from this client's user entry in LoadInGameData.
    /// </summary>
    private bool midJoinFlag = false;
    private bool newRoundFlag = false;
    /// <summary>
    /// Set in HeroEnd when the player's own hero earned another move. StartRound then submits a
    /// move that includes a full save.
    /// </summary>
    private bool moveAgainFlag = false;
    /// <summary>
    /// Blocks ChangeHero and skill use after a change or skill is sent. The server's echo starts
    /// ActionLock, which clears it after one second.
    /// </summary>
    private bool actionLock = false;
    /// <summary>
    /// Set in _EndRound by the acting client (or by the leader under leader logic). The next
    /// StartRound then sends the monster-phase save.
    /// </summary>
    private bool submitMonsterFlag = false;
    /// <summary>
    /// Set when a quit, room-closed or kicked message arrives, and cleared by the result message.
    /// quitPage waits for it before leaving.
    /// </summary>
    private bool waitResult = false;
    /// <summary>
    /// Set while a kicked or room-closed alert is open, and cleared by its OK button through
    /// exitWait.
    /// </summary>
    private bool waitOK = false;
    /// <summary>
    /// Makes sure the quitPage coroutine is started only once, however many exit messages arrive.
    /// </summary>
    private bool exitCalled = false;
    public int maxMove;
    /// <summary>
    /// Number of non-null user slots, recounted by setNumberOfHero. onMessage_checkSync shows the
    /// "your turn" banner only when it is above zero.
    /// </summary>
    private int totalPlayerCount;
    /// <summary>
    /// Server-clock time sampled on the previous timer tick, so each tick subtracts real elapsed
    /// server time rather than frame time.
    /// </summary>
    private DateTime timerLastTime;

    /// <summary>
    /// Registers every socket callback before the base Awake runs, and publishes the instance.
    /// </summary>
    protected override void Awake() {
        hunterInstance = this;
        setCallback();
        base.Awake();
    }
    /// <summary>
    /// An error popup takes precedence over a disconnect popup. Once showPopup is set, neither the
    /// base update nor the queue runs again.
    /// </summary>
    protected override void FixedUpdate() {
        if (hasError != null && !showPopup) {
            showError();
        }
        else if (disconnected && ! showPopup) {
            showDisconnect();
        }
        else if (!showPopup)
        {
            base.FixedUpdate();

            // Drains at most one queued server action per fixed step. It waits until the first
            // checkSync has come back and the previous replay has released flowReady.
            if (readyQueue && flowReady && actionQueue.Count > 0) {
                runQueue();
            }
        }
    }
    /// <summary>
    /// Keeps only the first error payload. Later errors are ignored until the popup for the first
    /// one is shown.
    /// </summary>
    protected void onError(string data) {
        if (hasError == null) {
            hasError = data;
        }
    }
    /// <summary>
    /// Only raises the flag. FixedUpdate turns it into the disconnect popup.
    /// </summary>
    private void onClose(string s = null) {
        if (!disconnected) disconnected = true;
    }
    private void stopConnect() {
        TempSocket.GetInstance().closeConnection();
        AudioController.StopBGM();
    }
    /// <summary>
    /// Restores the scene from the server's save JSON when one exists. It also adopts the save's
    /// messageID and actionID, so later sync checks compare against the saved point.
    /// </summary>
    protected override void LoadData()
    {
        if (hunterGameData.save == null) return;
        TempSceneControllerData data = JsonUtility.FromJson<TempSceneControllerData>(hunterGameData.save.data);
        if (data == null) return;
        hasSave = true;
        load(data);
        messageID = hunterGameData.save.messageID;
        actionID = hunterGameData.save.actionID;
    }
    /// <summary>
    /// Closes the socket and stops music before showing the alert. Its OK button leads back to the
    /// main screen.
    /// </summary>
    protected void showDisconnect() {
        showPopup = true;
        stopConnect();
        battleUIController.showAlertPopup(Translate.T("HUNTER_DISCONNECT_ALERT_TEXT"), "OK", exitCallback);

    }
    /// <summary>
    /// Expects hasError to be JSON holding an "error" object with "code" and "message". Both are
    /// shown in the alert.
    /// </summary>
    protected void showError() {
        showPopup = true;
        stopConnect();
        var dict = (Dictionary<string, System.Object>)Json.Deserialize(hasError);//反序列化
        var errorDict = (Dictionary<string, System.Object>)dict["error"];
        battleUIController.showAlertPopup(Translate.T("HUNTER_ERROR_ALERT_TEXT",errorDict["code"], errorDict["message"]), "OK", exitCallback);
    }
    private void exitCallback()
    {
        goMainPage();
    }

	/// <summary>
	/// currentMap must be set before the base load, which depends on the map. The four zero entries
	/// give every slot a current hero index even if it is empty. updateSeed then copies the
	/// starting newSeed into the active seed list.
	/// </summary>
	public override void LoadInGameData() {
        hunterGameData = StageDataLoader.GetInstance().GetGameData() as HunterGameData;
        currentMap = hunterGameData.currentMap;
        base.LoadInGameData();
        for (int i = 0; i < 4; i++)
        {
            playerCurrentHeroIndex.Add(0);
        }
        myPlayerIndex = hunterGameData.myPlayerIndex;

        midJoinFlag = hunterGameData.users[myPlayerIndex].midJoin;

        maxMove = hunterGameData.maxMove;
        updateSeed();
    }

    /// <summary>
    /// Builds the multiplayer battle UI from the room data.
    /// </summary>
    protected override void setupUI() {
        BattleUIController_Hunter.instance.setup(hunterGameData);
    }

    /// <summary>
    /// Heals every hero of every player to full HP, one slot at a time, through the per-list
    /// overload below.
    /// </summary>
    protected override void SetUpHeroes_Hp()
    {
        for (int i = 0;i < hunterHeroList.Count; i++)
        {
            SetUpHeroes_Hp(hunterHeroList[i]);
        }
    }
    /// <summary>
    /// Null lists and null heroes are skipped. Heal is called with maxHP and false for each
    /// remaining hero.
    /// </summary>
    protected void SetUpHeroes_Hp(List<Heros> hunterHeroList)
    {
        if (hunterHeroList != null)
        {
            for (int i = 0, length = hunterHeroList.Count; i < length; i++)
            {
                var heros = hunterHeroList[i];
                if (heros != null)
                {
                    heros.Heal(heros.maxHP, false);
                }
            }
        }
    }
    /// <summary>
    /// mNumberOfHero counts every slot including empty ones, while totalPlayerCount counts only
    /// occupied slots. For example, users [A, null, B] gives 3 and 2.
    /// </summary>
    protected override void setNumberOfHero() {
        mNumberOfHero = hunterGameData.users.Count;
        totalPlayerCount = 0;
        for (int i = 0; i < hunterGameData.users.Count; i++)
        {
            if (hunterGameData.users[i] != null)
            {
                totalPlayerCount++;
            }
        }
    }

    protected override void preloadCharacterImage() {
        SceneResources.GetInstance().PreloadCharacterImage_Hunter(hunterGameData);
    }
    /// <summary>
    /// Spawns all of one player's stage heroes into a fresh list and stores it at
    /// hunterHeroList[i]. totalHeroCount counts each hero actually created. An empty slot only
    /// pushes a null into mHeroesList.
    /// </summary>
    protected override void SpawnSingleHero(int i)
    {
        List<Heros> list = new List<Heros>();
        if (hunterGameData.users[i] != null)
        {
            for (int j = 0; j < hunterGameData.users[i].stageHero.Count; j++)
            {
                Heros hero = null;
                if (j == 0)
                {
                    // The first stage hero gets the player index as its third argument; every
                    // other hero gets -2.
                    hero = SpawnSingleHero(j, hunterGameData.users[i].stageHero[j], i, i);
                }
                else
                {
                    hero = SpawnSingleHero(j, hunterGameData.users[i].stageHero[j], -2, i);
                }
                if (hero != null)
                {
                    totalHeroCount++;
                    list.Add(hero);
                }
            }
            // Pads with empty lists so that index i exists. For example, with Count 0 and i = 2,
            // two empty lists are added and the Add below lands at index 2. If Count is already
            // above i, as when a newly joined player respawns, the slot is replaced instead.
            while (hunterHeroList.Count < i)
            {
                hunterHeroList.Add(new List<Heros>());
            }
            if (hunterHeroList.Count > i)
            {
                hunterHeroList[i] = list;
            }
            else
            {
                hunterHeroList.Add(list);
            }
        }
        else
        {
            mHeroesList.Add(null);
        }
    }

    /// <summary>setup captain skill</summary>
    protected override void SetUpCaptainSkill()
    {
        for (int i = 0; i < hunterHeroList.Count; i++)
        {
            if (hunterHeroList[i] != null && mHeroesList[i] != null)
            {
                for (int j = 0; j < hunterHeroList[i].Count; j++)
                {
                    if (hunterHeroList[i][j] != null)
                    {
                        hunterHeroList[i][j].ResetCaptainBuff();
                    }
                }
                comboDamage[i] = 1;
                setupMyCaptainSkill(hunterHeroList[i], i);
            }
        }
    }

    /// <summary>
    /// Flattens every player's heroes into one list so the base class sets up super skills for all
    /// of them.
    /// </summary>
    protected override List<Heros> SetupSuperSkill_heroList()
    {
        var list = new List<Heros>();
        for (int i = 0; i < hunterHeroList.Count; i++)
        {
            list.AddRange(hunterHeroList[i]);
        }
        return list;
    }

    ////////BattleUIController_Hunter使用
    public override SuperSkillData GetSuperSkillData(Heros hero)
    {
        for (int i = 0; i < hunterHeroList.Count; i++)
        {
            for (int j = 0; j < hunterHeroList[i].Count; j++)
            {
                if (hunterHeroList[i][j] != null && hunterHeroList[i][j] == hero)
                {
                    return SuperSkillDefine.GetSuperSkillData(hunterGameData.users[i].stageHero[j].superskill);
                }
            }
        }
        return new SuperSkillData();
    }

    /// <summary>
    /// Always returns at least four entries for the icon bar, padding the player's own heroes with
    /// nulls. Three heroes become [h0, h1, h2, null]. If there are more than four, nothing is
    /// padded and all are returned.
    /// </summary>
    public override List<Heros> getMyHeroList()
    {
        var list = new List<Heros>();

        int count = hunterHeroList[myPlayerIndex].Count;
        for (int i = 0; i < count; i++)
        {
            list.Add(hunterHeroList[myPlayerIndex][i]);
        }
        int lastCount = 4 - count;
        for (int i = 0; i < lastCount; i++)
        {
            list.Add(null);
        }
        return list;
    }

    /////////////////Change Hero///////////////

    public override ObscuredBool ChangeHero(int toHeroId)
    {
        if (!canAction() || actionLock)
        {
            return false;
        }
        return _ChangeHero(toHeroId);
    }
    /// <summary>
    /// Swaps the acting player to the revived hero without emitting, so no changeHero request is
    /// sent.
    /// </summary>
    public void reviveChangeHero(Heros reviveHero)
    {
        _ChangeHero((int)reviveHero.teamID, false);
    }
    /// <summary>
    /// Swaps the acting player's on-field hero to team position toHeroId. The outgoing hero is
    /// stopped, shrunk to zero scale and deactivated. The new one takes its slot in mHeroesList and
    /// its position, and the turn restarts through StartPlayer. Only the acting player's own swap
    /// is sent to the server. Replayed swaps pass emitToServer = false.
    /// </summary>
    public ObscuredBool _ChangeHero(int toHeroId, bool emitToServer = true) {
        int currentHeroIndex = playerCurrentHeroIndex[mCurrentHeroID];
        if (!canChangeHero(hunterHeroList[mCurrentHeroID][toHeroId], toHeroId, currentHeroIndex, false))
        {
            return false;
        }

        // The position is captured before the swap so the incoming hero appears exactly where the
        // outgoing one stood.
        var lastPos = heroesList[mCurrentHeroID].transform.position;
        if (heroesList[mCurrentHeroID].gameObject.activeSelf)
        {
            heroesList[mCurrentHeroID].StopSelfRound();
        }
        heroesList[mCurrentHeroID].transform.localScale = new Vector3(0, 0, 0);
        heroesList[mCurrentHeroID].gameObject.SetActive(false);
        heroesList[mCurrentHeroID].spawned = false;
        if (isSelfRound)
        {
            battleUIController.setIconNormal(heroesList[mCurrentHeroID]);
        }
        mHeroesList[mCurrentHeroID] = hunterHeroList[mCurrentHeroID][toHeroId];
        userInputController.ResetHeroMoveInput();
        playerCurrentHeroIndex[mCurrentHeroID] = toHeroId;
        heroesList[mCurrentHeroID].setPosition(lastPos.x, lastPos.y);
        if (isSelfRound && emitToServer)
        {
            // Locks further actions until the server echoes changeHero, at which point
            // onMessage_changeHero starts ActionLock.
            actionLock = true;
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("heroTeamID", toHeroId);
            data.Add("stageHeroID", hunterGameData.users[myPlayerIndex].stageHero[playerCurrentHeroIndex[mCurrentHeroID]].stageHeroID);
            emit(SocketRequest.changeHero, data);
        }
        // Releases the replay gate, so a queued changeHero on a non-acting client lets the next
        // queued message run.
        flowReady = true;

        // change to another round
        StartPlayer();
        return true;
    }

    /////////////////////////////////////////

    protected override void setIcon()
    {
        var list = getMyHeroList();

        for (int i = 0; i < list.Count; i++)
        {
            var hero = list[i];
            if (hero == null)
            {
                battleUIController.setEmptyIconNormal(i);
                continue;
            }
            if ((bool)hero.surival)
            {
                //HP大於0能動作狀態
                if (hero == heroesList[mCurrentHeroID] && hero.actioned)
                {
                    battleUIController.setIconMoved(hero);
                }
                else
                {
                    battleUIController.setIconNormal(hero);
                }
                if ((bool)hero.CheckStatus(CoinsStatus.status.Stunned))
                {
                    battleUIController.setIconStun(hero, true);
                }
                if ((bool)hero.CheckStatus(CoinsStatus.status.Frozen))
                {
                    battleUIController.setIconFrozen(hero, true);
                }
            }
            else
            {
                battleUIController.setIconNormal(hero);
                battleUIController.setIconDie(hero);
            }
        }
    }

    ///////BattleUIController_Hunter使用

    public override int getMyCurrentHeroTeamId() { return playerCurrentHeroIndex[myPlayerIndex]; }

    public override int getMyPlayerIndex()
    {
        return myPlayerIndex;
    }
    /// <summary>
    /// On the player's own turn it is always ready. Otherwise it mirrors flowReady, so the UI waits
    /// for replay to finish.
    /// </summary>
    public override bool getRedayNext()
    {
        if (isSelfRound)
        {
            return true;
        }
        else
        {
            return flowReady;
        }
    }

    /// <summary>
    /// Position snapshot of monsters, skipping null entries. applySyncData pairs entries back to
    /// mMonsterList by list position.
    /// </summary>
    public List<object> getMonsterSyncData()
    {
        List<object> list = new List<object>();
        for (int i = 0; i < mMonsterList.Count; i++)
        {
            Monster monster = mMonsterList[i];
            if (monster != null)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("x", monster.transform.position.x);
                dict.Add("y", monster.transform.position.y);
                list.Add(dict);
            }
        }
        return list;
    }
    /// <summary>
    /// Snapshot of each on-field hero: position, hit count and current SP. applySyncData on other
    /// clients restores all four.
    /// </summary>
    public List<object> getHeroSyncData()
    {
        List<object> list = new List<object>();
        for (int i = 0; i < mHeroesList.Count; i++)
        {
            Heros heros = mHeroesList[i];
            if (heros != null)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("x", heros.transform.position.x);
                dict.Add("y", heros.transform.position.y);
                dict.Add("hit", heros.hitCount);
                dict.Add("sp", heros.mSuperSkillControl.currentSP);
                list.Add(dict);
            }
        }
        return list;
    }
    /// <summary>
    /// Position snapshot of props, in propsController.propsList order.
    /// </summary>
    public List<object> getPropsSyncData()
    {
        List<object> list = new List<object>();
        for (int i = 0; i < propsController.propsList.Count; i++)
        {
            Props props = propsController.propsList[i];
            if (props != null)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("x", props.transform.position.x);
                dict.Add("y", props.transform.position.y);
                list.Add(dict);
            }
        }
        return list;
    }

    /// <summary>
    /// Position snapshot of bombs, in mBombList order.
    /// </summary>
    public List<object> getBombSyncData()
    {
        List<object> list = new List<object>();
        for (int i = 0; i < mBombList.Count; i++)
        {
            Bomb bomb = mBombList[i];
            if (bomb != null)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("x", bomb.transform.position.x);
                dict.Add("y", bomb.transform.position.y);
                list.Add(dict);
            }
        }
        return list;
    }

    ///////six way collision///////
    public override void reportCoinsCollisionEnd(BattleObject coin)
    {
        string key = string.Empty;
        string keyId = string.Empty;
        if (isSelfRound)
        {
            Dictionary<string, object> dictV = new Dictionary<string, object>();
            Rigidbody2D rb = coin.GetComponent<Rigidbody2D>();
            dictV.Add("vX", rb.velocity.x);
            dictV.Add("vY", rb.velocity.y);
            dictV.Add("x", coin.transform.position.x);
            dictV.Add("y", coin.transform.position.y);
            // The index is turned into a string because it becomes a JSON object key. An object
            // not found in its list gives "-1". Props are indexed in heroCanAttackList, not
            // propsList.
            if (coin.battleObjectType == BattleObject.BattleObjectType.HERO)
            {
                key = "heroColl"; keyId = mHeroesList.IndexOf(coin as Heros) + string.Empty;
            }
            else if (coin.battleObjectType == BattleObject.BattleObjectType.HERO_NPC)
            {
                key = "heroNpcColl"; keyId = heroNpcList.IndexOf(coin as HeroNpc) + string.Empty; ;
            }
            else if (coin.battleObjectType == BattleObject.BattleObjectType.MONSTER || coin.battleObjectType == BattleObject.BattleObjectType.BOSS)
            {
                key = "monsterColl"; keyId = mMonsterList.IndexOf(coin as Monster) + string.Empty;
            }
            else if (coin.battleObjectType == BattleObject.BattleObjectType.SUMMON)
            {
                key = "summonColl"; keyId = mSummonsList.IndexOf(coin as Summon) + string.Empty;
            }
            else if (coin.battleObjectType == BattleObject.BattleObjectType.BOMB)
            {
                key = "bombColl"; keyId = mBombList.IndexOf(coin as Bomb) + string.Empty;
            }
            else if (coin.battleObjectType == BattleObject.BattleObjectType.PROPS)
            {
                key = "propsColl"; keyId = propsController.heroCanAttackList.IndexOf(coin) + string.Empty;
            }
            // Recording happens only after afterFlick has created moveData, so collisions before a
            // flick are not recorded.
            if (syncData.ContainsKey("moveData"))
            {
                var movData = (Dictionary<string, object>)syncData["moveData"];
                Dictionary<string, object> targetDict = null;
                if (!movData.ContainsKey(key))
                {
                    targetDict = new Dictionary<string, object>();
                    movData.Add(key, targetDict);
                }
                else
                {
                    targetDict = (Dictionary<string, object>)movData[key];
                }
                List<object> targetDictList = null;
                if (!targetDict.ContainsKey(keyId))
                {
                    targetDictList = new List<object>();
                    targetDict.Add(keyId, targetDictList);
                }
                else
                {
                    targetDictList = (List<object>)targetDict[keyId];
                }
                targetDictList.Add(dictV);
            }
        }
        else if (lastSyncData != null  && lastSyncData.ContainsKey("moveData"))
        {
            var movData = (Dictionary<string, object>)lastSyncData["moveData"];
            key = string.Empty;
            keyId = string.Empty;
            if (coin.battleObjectType == BattleObject.BattleObjectType.HERO)
            {
                key = "heroColl"; keyId = mHeroesList.IndexOf(coin as Heros) + string.Empty;
            }
            else if (coin.battleObjectType == BattleObject.BattleObjectType.HERO_NPC)
            {
                key = "heroNpcColl"; keyId = heroNpcList.IndexOf(coin as HeroNpc) + string.Empty; ;
            }
            else if (coin.battleObjectType == BattleObject.BattleObjectType.MONSTER || coin.battleObjectType == BattleObject.BattleObjectType.BOSS)
            {
                key = "monsterColl"; keyId = mMonsterList.IndexOf(coin as Monster) + string.Empty;
            }
            else if (coin.battleObjectType == BattleObject.BattleObjectType.SUMMON)
            {
                key = "summonColl"; keyId = mSummonsList.IndexOf(coin as Summon) + string.Empty;
            }
            else if (coin.battleObjectType == BattleObject.BattleObjectType.BOMB)
            {
                key = "bombColl"; keyId = mBombList.IndexOf(coin as Bomb) + string.Empty;
            }
            else if (coin.battleObjectType == BattleObject.BattleObjectType.PROPS)
            {
                key = "propsColl"; keyId = propsController.heroCanAttackList.IndexOf(coin) + string.Empty;
            }
            // Object types outside the six handled ones leave key empty and are not corrected.
            if (key != null && key != string.Empty && movData.ContainsKey(key))
            {
                var targetDict = (Dictionary<string, object>)movData[key];
                if (targetDict.ContainsKey(keyId))
                {
                    var targetDictList = (List<object>)targetDict[keyId];
                    if (targetDictList.Count > 0)
                    {
                        // Entries are consumed first in, first out, so the nth collision here gets
                        // the nth recorded state.
                        var dictV = (Dictionary<string, object>)targetDictList[0];
                        targetDictList.RemoveAt(0);
                        Vector2 v = new Vector2(Convert.ToSingle(dictV["vX"]), Convert.ToSingle(dictV["vY"])); ;
                        Vector2 p = new Vector2(Convert.ToSingle(dictV["x"]), Convert.ToSingle(dictV["y"])); ;
                        coin.GetComponent<Rigidbody2D>().velocity = v;
                        coin.setPosition(p.x, p.y);
                    }
                }
            }
        }
    }
    ///////six way collision///////

    private void onMessage_updatePlayer(string data)
    {
        updateUser = true;
        updateServerData(data);
        ready();
    }

    /// <summary>
    /// Applies the room data and starts either the next round or the game-over flow, then reopens
    /// the replay gate.
    /// </summary>
    private void onMessage_readyOK(string data) {
        updateServerData(data);
        checkRound(data);
        flowReady = true;
    }

    /// <summary>
    /// On game over, only the leader gets a countdown and the pass button, while others show a
    /// waiting message. Otherwise the message is stored in timeOutData so kickStart can read its
    /// timeOut later, and a round starts.
    /// </summary>
    private void checkRound(string data) {
        if (hunterGameData.gameOver) {
            base.EndGame(false);
            if (isLeader) {
                var dictionary = (Dictionary<string, System.Object>)Json.Deserialize(data);
                resetTimer(dictionary);
                StopCoroutine("timer");
                StartCoroutine("timer");
                hideProgress();
                BattleUIController_Hunter.instance.showPass();
            }
            else {
                showProgress(Translate.T("HUNTER_WAITING_CONTINUE"), HudHuntingProgressType.NATURAL);
                BattleUIController_Hunter.instance.hidePass(false);
            }
            battleUIController.showForceBar(false);
        }
        else {
            timeOutData = data;//非同期會有資料設定error，於是先設定變數等下呼叫
            base.StartRound();
        }
    }

    //每次回合設定一次，每次行動不會更動
    protected void resetTimer(Dictionary<string, object> dict) {
        if (dict.ContainsKey("timeOut")) {
            var o = DateTime.Parse((string)dict["timeOut"]);
            if (timeout.CompareTo(o) != 0) {
                timeout = o;
                timeLeft = Convert.ToSingle((o - TimerController.getInstance().getCurrentTime()).TotalSeconds);
            }
        }
        else {
            timeLeft = 0;
        }
    }

    /////Round/////
    protected override void ResetRound()
    {
        turnCombo = 0;
        passiveBonusCombo = 0;

        for (int i = 0; i < monstersList.Count; ++i)
        {
            if (monstersList[i].surival)
            {
                monstersList[i].ClearAccumulateDamage();
            }
        }

        if (CheckEndGame())
        {
            return;
        }
        else if (CheckEndWave())
        {
            // Go to next wave.
            ToEndWave();
        }
        else
        {
            // Magic circles are rerolled once per new round, flagged by nextUserTurn or startup,
            // not on every round-state pass.
            if (newRoundFlag)
            {
                newRoundFlag = false;
                if (magicCircleController != null)
                {
                    magicCircleController.reRandMagicCircle();
                    magicCircleController.CheckCircleShowOrHide_Round();
                }
            }
            UpdateRoundStates((int)roundState + 1);
        }
    }
    /////Round/////

    /////Sync Data/////
    private void updateLastSyncDataFromServer(Dictionary<string, object> dict) {
        if (dict.ContainsKey("lastAction")) {
            lastSyncData = (Dictionary<string, object>)dict["lastAction"];
        }
        else {
            lastSyncData = null;
        }
    }
    /// <summary>
    /// Ends the passing player's turn. The on-field hero is hidden unless any hero in that player's
    /// list has spawned2 set.
    /// </summary>
    private void handlePass() {
        if (isSelfRound) {
            battleUIController.setIconNormal(heroesList[mCurrentHeroID]);
        }
        bool showItem = true;
        for (int i = 0; i < hunterHeroList[currentHeroID].Count; i++) {
            if (hunterHeroList[currentHeroID][i] != null && hunterHeroList[currentHeroID][i].spawned2) {
                showItem = false;
                break;
            }
        }
        heroesList[mCurrentHeroID].StopSelfRound();
        if (showItem) {
            heroesList[currentHeroID].transform.localScale = new Vector3(0, 0, 0);
            heroesList[currentHeroID].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Every sync hook point goes through here. The acting client records a snapshot, and other
    /// clients overwrite local state with the acting client's snapshot recorded at the same point.
    /// </summary>
    public void _syncData(string key) {
        if (isSelfRound) {
            addSyncData(key);
        }
        else {
            applySyncData(key);
        }
    }

    /// <summary>
    /// Keys are stored with a "sync_" prefix. A key already present since the last emit is not
    /// recorded again. "save" stores the whole serialized scene, the user id of each slot (0 for an
    /// empty one) and the map, plus hero, monster, prop and user data. Any other key stores a
    /// position snapshot, and the skill-end snapshot also attaches user stats.
    /// </summary>
    public void addSyncData(string key) {
        key = "sync_" + key;
        if (syncData.ContainsKey(key)) return;
        if (key == "sync_save") {
            var sceneData = save();
            var dataStr = JsonUtility.ToJson(sceneData);
            syncData.Add(key, dataStr);
            List<int> roundUserIdList = new List<int>();
            for (int i = 0; i < hunterGameData.users.Count; i++)
            {
                if (hunterGameData.users[i] != null)
                {
                    roundUserIdList.Add(hunterGameData.users[i].userID);
                }
                else
                {
                    roundUserIdList.Add(0);
                }
            }
            syncData.Add("roundUserId", roundUserIdList);
            syncData.Add("saveMapID", currentMap);
            addServerNeedData();//移動把地圖同步資料包進去
        }
        else {
            var dataDict = new Dictionary<string, object>();
            dataDict.Add("hero", getHeroSyncData());
            dataDict.Add("monster", getMonsterSyncData());
            dataDict.Add("props", getPropsSyncData());
            dataDict.Add("bombs", getBombSyncData());
            syncData.Add(key, dataDict);
            if (key == "sync_beforeUseSkillEnd")
            {
                // Only user stats are added here, and moveAgainIndex is kept, so a later save in
                // the same turn can still report the move-again players.
                addServerNeedData(false, false, false, true, false);
            }
        }
    }

    /// <summary>
    /// Adds the state the server keeps for itself: hero id, HP and position; monster id, HP and
    /// integer-truncated position, with killer ids for dead monsters; prop ids with a knocked-out
    /// flag for four prop kinds; and user entries. Each block is added with Add, so this may run
    /// only once per emit cycle.
    /// </summary>
    private void addServerNeedData(bool addHero = true, bool addMonster = true, bool addProps = true, bool addUser = true, bool clearMoveAgainIndex = true) {
        if (addHero) {
            List<object> heroData = new List<object>();
            for (int i = 0; i < hunterHeroList.Count; i++)
            {
                for (int j = 0; j < hunterHeroList[i].Count; j++)
                {
                    if (hunterHeroList[i][j] != null)
                    {
                        Dictionary<string, object> dataDict = new Dictionary<string, object>();
                        dataDict.Add("id", (int)hunterHeroList[i][j].id);
                        // HP is cast through float and then to int, which truncates it, for
                        // example 152.7 becomes 152.
                        dataDict.Add("hp", (int)(float)hunterHeroList[i][j].hP);
                        dataDict.Add("x", hunterHeroList[i][j].transform.position.x);
                        dataDict.Add("y", hunterHeroList[i][j].transform.position.y);
                        heroData.Add(dataDict);
                    }
                }
            }
            syncData.Add("hero", heroData);
        }

        if (addMonster) {
            List<object> monsterData = new List<object>();
            for (int i = 0; i < monstersList.Count; i++)
            {
                if (monstersList[i] != null)
                {
                    Dictionary<string, object> dataDict = new Dictionary<string, object>();
                    dataDict.Add("id", (int)monstersList[i].id);
                    dataDict.Add("hp", (int)(float)monstersList[i].hP);
                    dataDict.Add("x", (int)monstersList[i].transform.position.x);
                    dataDict.Add("y", (int)monstersList[i].transform.position.y);
                    if (monstersList[i].isDie())
                    {//會擊殺此隻的玩家ID陣列
                        dataDict.Add("userID", monstersList[i].killMeUserIDList);
                    }
                    monsterData.Add(dataDict);
                }
            }
            syncData.Add("monster", monsterData);
        }

        if (addProps) {
            List<object> propsData = new List<object>();
            for (int i = 0; i < propsController.propsList.Count; i++)
            {
                Props props = propsController.propsList[i];
                if (props != null)
                {
                    Dictionary<string, object> dataDict = new Dictionary<string, object>();
                    dataDict.Add("id", props.pID);
                    // The "ko" flag means something different for each prop kind: triggered at
                    // least once for hero circles, triggered count above zero, collided, or
                    // destroyed. Props of other kinds send only their id.
                    if (props is Props_Circle)
                    {
                        if ((props as Props_Circle).forHero)
                        {
                            dataDict.Add("ko", (props as Props_Circle).getTriggerTime() > 0);
                        } 
                    }
                    else if (props is Props_OnOffCircle)
                    {
                        dataDict.Add("ko", (props as Props_OnOffCircle).getTriggerCount() > 0);
                    }
                    else if (props is Props_OnOffTower)
                    {
                        dataDict.Add("ko", (props as Props_OnOffTower).collidsed);
                    }
                    else if (props is Props_HpObject)
                    {
                        dataDict.Add("ko", (props as Props_HpObject).isDie());
                    }
                    propsData.Add(dataDict);
                }
            }
            syncData.Add("props", propsData);
        }

        if (addUser) {
            List<object> userList = new List<object>();
            bool find = false;
            // One entry is added per slot that earned another move, each marked moveAgain. The
            // player's own entry also carries points, total kills, damage, hurt and deaths.
            for (int i = 0; i < moveAgainIndex.Count; i++) {
                Dictionary<string, object> dataDict = new Dictionary<string, object>();
                int userId = hunterGameData.users[moveAgainIndex[i]].userID;
                if ((int)GlobalData.GetInstance().playerProfile.userId == userId) {
                    find = true;
                    dataDict.Add("point", getCurrentScore());
                    dataDict.Add("kill", kill1+kill2+kill3+kill4);
                    dataDict.Add("damage", damage);
                    dataDict.Add("hurt", hurt);
                    dataDict.Add("die", die);
                }
                dataDict.Add("userID", userId);  //自己
                dataDict.Add("moveAgain", true); //可再動作
                userList.Add(dataDict);
            }
            // When this client is not among the move-again slots, its stats go in a plain entry
            // without moveAgain. For example, moveAgainIndex [2] with this client in slot 0 yields
            // two entries.
            if (!find) {
                //預設
                Dictionary<string, object> dataDict = new Dictionary<string, object>();
                dataDict.Add("userID", GlobalData.GetInstance().playerProfile.userId);
                dataDict.Add("point", getCurrentScore());
                dataDict.Add("kill", kill1+kill2+kill3+kill4);
                dataDict.Add("damage", damage);
                dataDict.Add("hurt", hurt);
                dataDict.Add("die", die);
                userList.Add(dataDict);
            }
            syncData.Add("user", userList);
        }
        if (clearMoveAgainIndex) {
            moveAgainIndex.Clear();
        }
    }

    /// <summary>
    /// Replay counterpart of addSyncData. "save" reloads the whole scene from the server save and
    /// adopts its ids, then clears the syncing notice and reopens the replay gate. Any other key
    /// restores positions from lastSyncData by list index, stopping at the shorter of the two
    /// lists.
    /// </summary>
    private void applySyncData(string key) {
        key = "sync_" + key;
        if (key == "sync_save") {
            if (hunterGameData.save != null) {
                var data = JsonUtility.FromJson<TempSceneControllerData>(hunterGameData.save.data);
                //狀態不同
                //呼叫load
                load(data);

                messageID = hunterGameData.save.messageID;
                actionID = hunterGameData.save.actionID;
                hasShowSync = false;
                hideProgress();
                flowReady = true;
            }
        }
        else {
            //暫時無法檢查 lastSyncData 是否被其他Thread改變, 所以有可能NULL或是KEY值不存在
            if (lastSyncData != null && lastSyncData.ContainsKey(key)) {
                var dataDict = (Dictionary<string, object>)lastSyncData[key];

                if (dataDict.ContainsKey("hero")) {
                    var heroList = (List<object>)dataDict["hero"];//船上的主角list
                    for (int i = 0; i < heroList.Count && i < mHeroesList.Count; i++) {
                        if (mHeroesList[i] != null)//選手id超過會出錯
                        {
                            var d = (Dictionary<string, object>)heroList[i];    //hero list 內的 transform
                            Vector2 p = new Vector2(Convert.ToSingle(d["x"]), Convert.ToSingle(d["y"]));//轉型vector2為實機模式，普通玩家送出、接受為double實際為浮點數、模擬為int
                            int hit = (int)d["hit"];
                            int sp = (int)d["sp"];

                            mHeroesList[i].setPosition(p.x, p.y);
                            // Hit count and SP are restored along with position, so combo and
                            // super-skill state match the acting client.
                            mHeroesList[i].setHitCount(hit, true, false, true);
                            mHeroesList[i].mSuperSkillControl.setSP(sp);
                        }
                    }
                }

                if (dataDict.ContainsKey("monster")) {
                    var monsterList = (List<object>)dataDict["monster"];
                    for (int i = 0; i < monsterList.Count && i < mMonsterList.Count; i++) {   //mMonsterList比較多筆(少了破壞物(可破壞地磚?))
                        if (mMonsterList[i] != null)
                        {
                            var d = (Dictionary<string, object>)monsterList[i];
                            Vector2 p = new Vector2(Convert.ToSingle(d["x"]), Convert.ToSingle(d["y"]));
                            mMonsterList[i].setPosition(p.x, p.y);
                        }
                    }
                }

                if (dataDict.ContainsKey("props")) {
                    var propsPositions = (List<object>)dataDict["props"];   //props = 可破壞物+寶箱陷阱
                    for (int i = 0; i < propsPositions.Count && i < propsController.propsList.Count; i++)
                    {
                        if (propsController.propsList[i] != null) {
                            var d = (Dictionary<string, object>)propsPositions[i];
                            Vector2 p = new Vector2(Convert.ToSingle(d["x"]), Convert.ToSingle(d["y"]));
                            propsController.propsList[i].setPosition(p.x, p.y);
                        }
                    }
                }

                if (dataDict.ContainsKey("bombs")) {
                    var bombList = (List<object>)dataDict["bombs"];     //炸彈位置
                    for (int i = 0; i < bombList.Count && i < mBombList.Count; i++)
                    {
                        if (mBombList[i] != null) {
                            var d = (Dictionary<string, object>)bombList[i];
                            Vector2 p = new Vector2(Convert.ToSingle(d["x"]), Convert.ToSingle(d["y"]));
                            mBombList[i].setPosition(p.x, p.y);
                        }
                    }
                }
            }
        }
    }
    /////Sync Data/////

    /////User Action/////
    public override void afterFlick(Vector2 dir, float speed, float flickTime, bool leftUp, bool holdFlick)
    {
        if (isSelfRound) {
            StopCoroutine("timer");
        }
        disableMark();
        hideAllMark();
        if (isSelfRound) {
            emitAction("flick");
            BattleUIController_Hunter.instance.hidePass(false);
            Dictionary<string, object> data = new Dictionary<string, object>();    //玩家送出
            data.Add("dirX", dir.x);
            data.Add("dirY", dir.y);
            data.Add("speed", speed);
            data.Add("flickTime", flickTime);
            data.Add("leftUp", leftUp);
            data.Add("holdFlick", holdFlick);
            // teamId lets a replaying client swap to the same hero first if its on-field hero
            // differs.
            data.Add("teamId", (int)heroesList[currentHeroID].teamID);
            syncData.Add("moveData", data);
        }
        // Position snapshot taken right before the move, recorded or applied depending on whose
        // turn it is.
        _syncData("beforeMove");
    }

    /// <summary>
    /// Sends a bare action notice. Like every emit, it clears syncData.
    /// </summary>
    protected void emitAction(string type) {
        var dict = new Dictionary<string, object>();
        dict.Add("action", type);
        emit(SocketRequest.action, dict);
    }

    /// <summary>
    /// Remembers that the acting hero's move granted another move, so StartRound submits a move
    /// with a save instead of moving on.
    /// </summary>
    override protected void HeroEnd() {
        base.HeroEnd();
        if (isSelfRound) {
            if (moveAgain)  //玩家(move)、電腦(move)
            {
                moveAgainFlag = true;
            }
        }
    }

    /// <summary>
    /// On the player's own turn, the recorded move (moveData, snapshots, collisions) goes out
    /// first, and then the monster phase runs locally. Other clients only reopen the replay gate
    /// here.
    /// </summary>
    override protected System.Collections.IEnumerator MonsterStart() {
        if (isSelfRound) {
            submitMove(false);
            showProgress(Translate.T("HUNTER_PROGRESS_MONSTER_MOVE"), HudHuntingProgressType.WARNING);
            yield return StartCoroutine(base.MonsterStart());
        }
        flowReady = true;
    }

    /// <summary>
    /// Sends whatever was recorded this turn. With save set, a full scene save is added first.
    /// </summary>
    private void submitMove(bool save = false) {
        if (save) {
            addSyncData("save");
        }
        emit(SocketRequest.move, syncData);
    }
    /// <summary>
    /// currentMap is updated before the emit so the currentMap stamp added by emit carries the
    /// destination map.
    /// </summary>
    private void submitChangeMap(int mapID) {
        addSyncData("save");
        syncData.Add("nextMap", mapID);
        currentMap = mapID;
        emit(SocketRequest.changeMap, syncData);
    }
    override protected void beforeHeroAttack() {
        _syncData("beforeHeroAttack");
    }
    override protected void beforeHeroEnd() {
        _syncData("beforeHeroEnd");
    }
    override protected void beforeMonsterEnd() {
        _syncData("beforeMonsterEnd");
    }

    public override void afterMonsterMove()
    {
        _syncData("afterMonsterMove");
    }
    public override void afterBossMove()
    {
        _syncData("afterBossMove");
    }

    /// <summary>
    /// Accumulates the count of monsters still moving. Once the running total drops to zero or
    /// below, it fires one of the after-move sync hooks, chosen by isBoss.
    /// </summary>
    public override void checkMonsterMoveEnd(int count, bool isBoss = false)
    {
        monsterMoveCount += count;
        if (monsterMoveCount <= 0)
        {
            if (!isBoss)
            {
                afterBossMove();
            }
            else
            {
                afterMonsterMove();
            }
        }
    }

    override public void beforeUseSkill() {
        _syncData("beforeUseSkill");
    }

    public void beforeUseSkillEnd() {
        _syncData("beforeUseSkillEnd");
    }

    public void beforeUseItemEnd() {
        _syncData("beforeUseItemEnd");
    }
    ////修正版本////
    override public void onConfirmUseSkill(Transform rotateObject, List<BattleObject> targetList, List<int> teamList, Transform baseObject = null, Transform rotateObject2 = null)
    {
        if (isSelfRound) {
            emitAction("heroSkill");
            BattleUIController_Hunter.instance.hidePass(false);
            syncData.Add("heroTeamID", (int)playerCurrentHeroIndex[myPlayerIndex]);
            if (rotateObject != null) {
                syncData.Add("rangePosX", rotateObject.position.x);
                syncData.Add("rangePosY", rotateObject.position.y);
                syncData.Add("rangePosZ", rotateObject.position.z);
                if (baseObject != null)
                {
                    syncData.Add("range2PosX", baseObject.position.x);
                    syncData.Add("range2PosY", baseObject.position.y);
                    syncData.Add("range2PosZ", baseObject.position.z);
                }
                syncData.Add("rangeScale", rotateObject.localScale.y);
                syncData.Add("rangeRotate", rotateObject.rotation.eulerAngles.z);
            }
            if (rotateObject2 != null)
            {
                syncData.Add("rangeRangePosX", rotateObject2.position.x);
                syncData.Add("rangeRangePosY", rotateObject2.position.y);
                syncData.Add("rangeRangePosZ", rotateObject2.position.z);
                syncData.Add("rangeRangeScale", rotateObject2.localScale.y);
                syncData.Add("rangeRangeRotate", rotateObject2.rotation.eulerAngles.z);
            }
            if (teamList != null) {
                var teamId = new List<object>();
                for (int i = 0; i < teamList.Count; i++) {
                    teamId.Add(teamList[i]);
                }
                syncData.Add("team", teamId);
            }
            var targetLists = new Dictionary<string, object>();
            if (targetList != null) {
                for (int i = 0; i < targetList.Count; i++) {
                    var key = string.Empty;
                    // A target of a type not listed below is stored under an empty key with index
                    // -1.
                    var value = -1;
                    if (targetList[i].battleObjectType == BattleObject.BattleObjectType.HERO)
                    {
                        key = "hero"; value = mHeroesList.IndexOf(targetList[i] as Heros);
                    }
                    else if (targetList[i].battleObjectType == BattleObject.BattleObjectType.HERO_NPC)
                    {
                        key = "heroNpc"; value = heroNpcList.IndexOf(targetList[i] as HeroNpc);
                    }
                    else if (targetList[i].battleObjectType == BattleObject.BattleObjectType.MONSTER || targetList[i].battleObjectType == BattleObject.BattleObjectType.BOSS)
                    {
                        key = "monster"; value = mMonsterList.IndexOf(targetList[i] as Monster);
                    }
                    else if (targetList[i].battleObjectType == BattleObject.BattleObjectType.SUMMON)
                    {
                        key = "summon"; value = mSummonsList.IndexOf(targetList[i] as Summon);
                    }
                    else if (targetList[i].battleObjectType == BattleObject.BattleObjectType.PROPS)
                    {
                        key = "props"; value = propsController.heroCanAttackList.IndexOf(targetList[i]);
                    }
                    List<object> valueList;
                    if (targetLists.ContainsKey(key))
                    {
                        valueList = (List<object>)targetLists[key];
                    }
                    else {
                        valueList = new List<object>();
                        targetLists.Add(key, valueList);
                    }
                    valueList.Add(value);
                }
            }
            syncData.Add("target", targetLists);
        }
    }
    ////修正版本////

    public override int getRandomRange(int min, int max) {
        float random = this.getRandomValue();
        int value = (int)((max - min) * random + min);
        return value;
    }

    /// <summary>
    /// Returns the next seed value divided by 100 and advances the cursor, wrapping to the start at
    /// the end. Clients stay identical only if each makes the same calls in the same order since
    /// the last updateSeed.
    /// </summary>
    public override float getRandomValue()
    {
        int seedDice = hunterGameData.seed[randomSeedIndex];
        float random = seedDice / 100f;
        randomSeedIndex++;
        if (randomSeedIndex >= hunterGameData.seed.Count)
        {
            randomSeedIndex = 0;
        }
        return random;
    }


    /////User Action/////

    //不要亂動
    private void updateHeroZ() {

        for (int i = 0; i < heroesList.Count; ++i) {
            if (heroesList[i] != null && heroesList[i].surival) {
                heroesList[i].updateZ();
            }
        }
    }

    /// <summary>
    /// Icon highlighting belongs only to the acting client's own heroes.
    /// </summary>
    protected override void HeroStart_setIconCurrent(Heros hero) {
        if (isSelfRound) {
            battleUIController.setIconCurrent(hero);
        }
    }

    protected override void HeroStart_setIconNormal(Heros hero) {
        if (isSelfRound) {
            battleUIController.setIconNormal(hero);
        }
    }

    /// <summary>
    /// Only the acting client may act; everyone else replays.
    /// </summary>
    public override bool canAction() { return isSelfRound; }
    ////////emit/////////
    private void emit(string request, Dictionary<string, object> data = null)
    {
        if (data != null) {
            if (syncData.ContainsKey("currentMap")) {
                syncData["currentMap"] = currentMap;
            }
            else {
                syncData.Add("currentMap", currentMap);
            }
        }
        SocketController.instance.emit(request, data);
        syncData.Clear();
    }

    ////////get response////////
    protected void setCallback()
    {
        SocketController.instance.setCallback(SocketResultType.error, onError);
        SocketController.instance.setCallback(SocketResultType.disconnected, onClose);
        //主角移動
        SocketController.instance.setCallback(SocketResultType.actioned, onMessage_actioned);
        SocketController.instance.setCallback(SocketResultType.move, onMessage_move);
        SocketController.instance.setCallback(SocketResultType.heroSkill, onMessage_heroSkill);
        SocketController.instance.setCallback(SocketResultType.changeHero, onMessage_changeHero);
        SocketController.instance.setCallback(SocketResultType.useItem, onMessage_useItem);
        SocketController.instance.setCallback(SocketResultType.nextUserTurn, onMessage_nextUserTurn);

        //主角移動同步
        SocketController.instance.setCallback(SocketResultType.syncSave, onMessage_syncSave);
        SocketController.instance.setCallback(SocketResultType.newPlayer, onMessage_newPlayer);
        SocketController.instance.setCallback(SocketResultType.kickPlayer, onMessage_kickPlayer);
        SocketController.instance.setCallback(SocketResultType.playerLeave, onMessage_playerLeave);
        SocketController.instance.setCallback(SocketResultType.allReady, onMessage_allReady);
        SocketController.instance.setCallback(SocketResultType.msg, onMessage_msg);
        SocketController.instance.setCallback(SocketResultType.emoji, onMessage_emoji);
        SocketController.instance.setCallback(SocketResultType.updatePlayer, onMessage_updatePlayer);
        SocketController.instance.setCallback(SocketResultType.readyOK, onMessage_readyOK);

        //存檔
        SocketController.instance.setCallback(SocketResultType.result, onMessage_result); //結算
        SocketController.instance.setCallback(SocketResultType.mark, onMessage_mark); //其他玩家點擊畫面視覺修正同步功能
        SocketController.instance.setCallback(SocketResultType.isKicked, onMessage_isKicked); //被踢除
        SocketController.instance.setCallback(SocketResultType.roomClosed, onMessage_roomClosed); //房間關閉
        SocketController.instance.setCallback(SocketResultType.quited, onMessage_quited); //自己離開房間
        SocketController.instance.setCallback(SocketResultType.checkSync, onMessage_checkSync); //同步檢查
    }

    /// <summary>
    /// Applies a server message: room fields and lastAction when a room is present, the server
    /// clock when serverTime is present, and the score HUD every time.
    /// </summary>
    private void updateServerData(string data) {
        var dictionary = (Dictionary<string, System.Object>)Json.Deserialize(data); //反序列化
        if (dictionary.ContainsKey("room")) {
            var room = (Dictionary<string, System.Object>)dictionary["room"];
            updateHunterGameData(room);
            updateLastSyncDataFromServer(room);
        }
        if (dictionary.ContainsKey("serverTime"))
        {
            TimerController.getInstance().updateCurrentTime(dictionary["serverTime"]);
        }
        updateScore();
    }

    ////////queue////////
    private void addQueue(HunterAction type, string data) {
        actionQueue.Enqueue(new KeyValuePair<HunterAction, string>(type, data));
    }

    /// <summary>
    /// runQueue calls this only when the queue is not empty. An empty queue would return a default
    /// pair whose key is Move and whose data is null.
    /// </summary>
    private KeyValuePair<HunterAction, string> getQueue() {
        if (actionQueue.Count > 0) {
            return actionQueue.Dequeue();
        }
        else {
            return new KeyValuePair<HunterAction, string>();
        }
    }

    ////flow管理////
    private Queue<KeyValuePair<HunterAction, string>> actionQueue = new Queue<KeyValuePair<HunterAction, string>>();

    private void clearQueue() {
        actionQueue.Clear();
    }

    //移動端
    private void runQueue() {
        var action = getQueue();

        if (hunterGameData.synced) {
            checkSyncQueue(action.Value);
            if (!hunterGameData.synced) {
                notSynced();
                return;
            }
        }
        else {
            notSynced();
            return;
        }
        flowReady = false;

        if (action.Key == HunterAction.Action) {
            actioned(action.Value);
        }
        else if (action.Key == HunterAction.Move) {
            move(action.Value);
        }
        else if (action.Key == HunterAction.HeroSkill) {
            heroSkill(action.Value);
        }
        else if (action.Key == HunterAction.ChangeHero) {
            //失去控制權，顯示等待中，但不能是同步狀態
            changeHero(action.Value);
        }
        else if (action.Key == HunterAction.BattleItem) {
            //失去控制權，顯示等待中，但不能是同步狀態
            useItem(action.Value);
        }
        else if (action.Key == HunterAction.ActionBreak) {
            StartCoroutine(ActionBreak());
        }
        else if (action.Key == HunterAction.NextUserTurn) {
            nextUserTurn(action.Value);
        }
        else if (action.Key == HunterAction.CheckReady) {
            ready();
        }
    }

    /// <summary>
    /// Makes sure the syncing notice is shown once per desync, until a save is applied again.
    /// </summary>
    private bool hasShowSync = false;

    private void showNotSync() {
        if (!hasShowSync) {
            hasShowSync = true;
            showProgress(Translate.T("HUNTER_SYNCING"), HudHuntingProgressType.WARNING);
        }
    }
    /// <summary>
    /// Only changes synced when the room reports oldActionID. Messages without it keep the previous
    /// state.
    /// </summary>
    private void checkSyncQueue(string data) {
        var dictionary = (Dictionary<string, System.Object>)Json.Deserialize(data);
        if (dictionary.ContainsKey("room")) {
            var room = (Dictionary<string, System.Object>)dictionary["room"];
            if (room.ContainsKey("oldActionID")) {
                hunterGameData.synced = (int)room["oldActionID"] == actionID;
            }
        }
    }

    /// <summary>
    /// Asks the server whether this client's message and action counters are current. The reply
    /// goes to onMessage_checkSync.
    /// </summary>
    private void checkSync() {
        var dictionary = new Dictionary<string, object>();
        dictionary.Add("messageID", messageID);
        dictionary.Add("actionID", actionID);
        emit(SocketRequest.checkSync, dictionary);
    }

    /// <summary>
    /// Adopts the server's room and whose turn it is. When the server confirms sync, it reloads
    /// seeds, reopens the gate and starts the turn. readyQueue is set either way, so queued replays
    /// may begin from here on.
    /// </summary>
    private void onMessage_checkSync(string data) {
        var dictionary = (Dictionary<string, System.Object>)Json.Deserialize(data);
        updateServerData(data);
        updateUserRound();
        if (dictionary.ContainsKey("synced")) {
            bool synced = (bool)dictionary["synced"];
            if (synced) {
                updateSeed();
                isSynced(true);
                kickStart(data);
                if (isSelfRound && totalPlayerCount > 0) {
                    battleUIController.showYourTurn();
                }
            }
        }
        readyQueue = true;
    }

    /// <summary>
    /// Starts a turn on screen. The acting client restarts its countdown from data, or from
    /// timeOutData stored by checkRound, and gets the pass button and force bar. Others see a
    /// waiting message naming the acting player's slot plus one (slot 1 shows player 2). Both then
    /// refresh the teammate UI and start the hero.
    /// </summary>
    private void kickStart(string data = null) {
        if (isSelfRound) {
            if (data == null) {
                data = timeOutData;
            }
            var dictionary = (Dictionary<string, System.Object>)Json.Deserialize(data);
            resetTimer(dictionary);
            StopCoroutine("timer");
            StartCoroutine("timer");
            BattleUIController_Hunter.instance.showPass();
            hideProgress();
            battleUIController.showForceBar(true);
        }
        else {
            showProgress(Translate.T("HUNTER_PROGRESS_WAITING_PLAYER_MOVE", (int)mCurrentHeroID + 1), HudHuntingProgressType.NATURAL);
            BattleUIController_Hunter.instance.hidePass(false);
            battleUIController.showForceBar(false);
        }
        BattleUIController_Hunter.instance.setTeammateCurrent((int)mCurrentHeroID);
        BattleUIController_Hunter.instance.UpdateUserStatus(hunterGameData.users);
        StartPlayer();
    }

    private void isSynced(bool setReady = true) {
        hunterGameData.synced = true;
        flowReady = setReady;
    }

    /// <summary>
    /// Queued messages are based on the stale state, so they are discarded before requesting the
    /// server save, which arrives in onMessage_syncSave.
    /// </summary>
    private void notSynced(bool setReady = false) {
        clearQueue();
        hunterGameData.synced = false;
        flowReady = setReady;
        showNotSync();
        emit(SocketRequest.getSave, null);
    }

    /// <summary>
    /// A reply with a room applies it. When the save is on a later map than the current one, the
    /// client changes map first and readies after loading. Otherwise it flags a sync check and
    /// readies. A reply without a room retries the save request after two seconds.
    /// </summary>
    private void onMessage_syncSave(string data) {
        var dictionary = (Dictionary<string, System.Object>)Json.Deserialize(data); //反序列化
        if (dictionary.ContainsKey("room"))
        {
            updateServerData(data);
            if (hunterGameData.save != null && hunterGameData.save.mapID > 0 && hunterGameData.save.mapID > currentMap) {
                changeMap(hunterGameData.save.mapID, true);
            }
            else {
                checkSyncFlag = true;
                ready();
            }
        }
        else {
            StartCoroutine(getSyncedSave());
        }
    }

    /// <summary>
    /// The gate stays closed during the delay so no queued replay runs on stale state.
    /// </summary>
    private System.Collections.IEnumerator getSyncedSave(float delay = 2f) {
        flowReady = false;
        yield return new WaitForSeconds(delay);
        notSynced();
    }

    /// <summary>
    /// Releases the action lock one second after the server echo, so a double tap cannot send two
    /// actions for the same turn.
    /// </summary>
    private System.Collections.IEnumerator ActionLock(float delay = 1f) {
        yield return new WaitForSeconds(delay);
        actionLock = false;
    }
    /// <summary>
    /// Queued behind skill, hero-change and item replays. When dequeued, it reopens the gate 0.5 s
    /// later, spacing those replays apart.
    /// </summary>
    private System.Collections.IEnumerator ActionBreak(float delay = 0.5f) {
        yield return new WaitForSeconds(delay);
        flowReady = true;
    }

    /// <summary>
    /// The acting client's own echo is applied at once, while other clients queue it behind earlier
    /// replays.
    /// </summary>
    private void onMessage_actioned(string data) {
        if (isSelfRound) {
            actioned(data);
        }
        else {
            addQueue(HunterAction.Action, data);
        }
    }

    private void onMessage_move(string data) {
        if (isSelfRound) {
            move(data);
        }
        else {
            addQueue(HunterAction.Move, data);
        }
    }

    private void onMessage_heroSkill(string data) {
        if (isSelfRound) {
            heroSkill(data);
        }
        else {
            addQueue(HunterAction.HeroSkill, data);
            addQueue(HunterAction.ActionBreak, "{}");
        }
    }

    /// <summary>
    /// The acting client has already swapped locally, so its echo only schedules the action-lock
    /// release.
    /// </summary>
    private void onMessage_changeHero(string data) {
        if (isSelfRound) {
            StartCoroutine(ActionLock());
        }
        else {
            addQueue(HunterAction.ChangeHero, data);
            addQueue(HunterAction.ActionBreak, "{}");
        }
    }

    private void onMessage_useItem(string data) {
        if (isSelfRound) {
            useItem(data);
        }
        else {
            addQueue(HunterAction.BattleItem, data);
            addQueue(HunterAction.ActionBreak, "{}");
        }
    }

    private void onMessage_nextUserTurn(string data) {

        if (isSelfRound) {
            nextUserTurn(data);
        }
        else {
            addQueue(HunterAction.NextUserTurn, data);
        }
    }

    /// <summary>
    /// Adopts room.actionID, which runQueue later compares against each message's oldActionID.
    /// </summary>
    private void updateActionID(string data) {
        var dictionary = (Dictionary<string, System.Object>)Json.Deserialize(data);
        if (dictionary.ContainsKey("room")) {
            var room = (Dictionary<string, System.Object>)dictionary["room"];
            if (room.ContainsKey("actionID")) {
                actionID = (int)room["actionID"];
            }
        }
    }

    private void actioned(string data) {
        updateActionID(data);
        flowReady = true;
    }

    /// <summary>
    /// Non-acting clients replay the flick. flowID 1 marks the move phase as replayed, which the
    /// "monster" branch of nextUserTurn expects.
    /// </summary>
    private void move(string data) {

        updateServerData(data);
        updateActionID(data);
        if (!isSelfRound) {
            kickMove();
        }
        flowID = 1;
    }

    /// <summary>
    /// When the recorded teamId differs from the hero on the field, the client swaps silently first
    /// and delays the flick by one second. Missing moveData triggers a full resync instead.
    /// </summary>
    private void kickMove() {//判斷翻譯玩家送出的資料與按著主角我方選出的是否同步若有錯誤則主角做修正
        if (lastSyncData != null && lastSyncData.ContainsKey("moveData")) {
            var moveData = (Dictionary<string, object>)lastSyncData["moveData"];

            int teamId = 0;
            if (moveData.ContainsKey("teamId")) {
                teamId = (int)moveData["teamId"];
            }
            if ((int)heroesList[currentHeroID].teamID != teamId) {
                _ChangeHero(teamId, false);
                StartCoroutine(_move(1f, moveData));
                return;
            }
            StartCoroutine(_move(0f, moveData));
        }
        else {
            notSynced();
        }
    }

    /// <summary>
    /// Replays the recorded flick through the base class, bypassing this class's GetFlick, which
    /// only accepts input on the player's own turn.
    /// </summary>
    private System.Collections.IEnumerator _move(float f, Dictionary<string, object> moveData) {
        yield return new WaitForSeconds(f);
        Vector2 dir = new Vector2(Convert.ToSingle(moveData["dirX"]), Convert.ToSingle(moveData["dirY"]));
        float speed = Convert.ToSingle(moveData["speed"]);
        float flickTime = Convert.ToSingle(moveData["flickTime"]);
        bool leftUp = (bool)moveData["leftUp"];
        bool holdFlick = (bool)moveData["holdFlick"];
        base.GetFlick(dir, speed, flickTime, leftUp, holdFlick);
        showProgress(Translate.T("HUNTER_PROGRESS_PLAYER_MOVE", (int)mCurrentHeroID + 1), HudHuntingProgressType.NATURAL);
    }

    /// <summary>
    /// The acting client finishes its skill round state and schedules the lock release. Others
    /// rerun the skill from lastSyncData's ranges and targets through the super-skill controller.
    /// </summary>
    private void heroSkill(string data) {

        updateServerData(data);
        updateActionID(data);
        if (isSelfRound) {
            StartCoroutine(ActionLock());
            UpdateRoundStates((int)BattleProcess.RoundStates.USESKILLFIN);
        }
        else {
            if (heroesList[mCurrentHeroID] != null) {
                StartCoroutine(mSuperSkillController.useSkillByData((int)mCurrentHeroID, heroesList[mCurrentHeroID].mSuperSkillControl, lastSyncData));
            }
        }
    }

    /// <summary>
    /// Non-acting clients apply the swap recorded under heroTeamID without emitting.
    /// </summary>
    private void changeHero(string data) {

        updateServerData(data);
        updateActionID(data);
        if (!isSelfRound && lastSyncData.ContainsKey("heroTeamID")) {
            int heroTeamId = (int)lastSyncData["heroTeamID"];
            _ChangeHero(heroTeamId, false);
        }
    }

    /// <summary>
    /// The acting client syncs the item result to the local DB and restarts its turn. Others read
    /// the item type. A revive restores the recorded teamId hero, and any other type is replayed
    /// through _submitUseBattleItem.
    /// </summary>
    public void useItem(string data) {
        updateServerData(data);
        updateActionID(data);
        if (isSelfRound) {
            //effect
            var returnData = JsonUtility.FromJson<ServerReturnData>(data);
            DB.GetInstance().StartCoroutine(DB.GetInstance().syncDB(returnData.sync, gameObject));
            kickStart(data);
        }
        else {
            //能用道具才會顯示
            var type = (int)lastSyncData["type"];
            Stage.RewardType rType = (Stage.RewardType)type;
            if (rType == Stage.RewardType.REBIRTH) {
                var teamId = (int)lastSyncData["teamId"];
                battleUIController.reviveOneCallback(heroesList[currentHeroID], hunterHeroList[currentHeroID][teamId]);
            }
            else {
                _submitUseBattleItem(rType);
            }
        }
    }

    /// <summary>
    /// Advances to the server's next step. Flags are raised for a new round and a sync check. The
    /// acting client adopts the server messageID, and wait is worked out. The rest depends on
    /// currentAction: moves, monster phase, map change, pass, player leaving or no-show, or
    /// continue after game over. A non-acting client whose flowID does not match the phase it is
    /// told to run resyncs.
    /// </summary>
    private void nextUserTurn(string data) {

        updateServerData(data);
        newRoundFlag = true;
        checkSyncFlag = true;
        if (isSelfRound) {
            messageID = hunterGameData.messageID;
        }
        updateActionID(data);
        bool isMyTurn = hunterGameData.userMove == myPlayerIndex;
        bool triger = false;
        // With server wait 3000, the acting player on its own turn, or the leader after game over,
        // waits 3 s. Other non-leaders wait 0.5 s and the leader otherwise waits 0.
        if (hunterGameData.wait > 0) {
            if (isSelfRound && isMyTurn) {
                triger = true;
            }
            else if (isLeader && hunterGameData.gameOver) {
                triger = true;
            }
        }
        if (triger) {
            wait = hunterGameData.wait / 1000f;
        }
        else if (!isLeader) {
            wait = 0.5f;
        }
        else {
            wait = 0;
        }
        allReady = false;
        if (hunterGameData.currentAction == "move") {
            if (hunterGameData.leaderLogic && isLeader) {
                showProgress(Translate.T("HUNTER_PROGRESS_MONSTER_MOVE"), HudHuntingProgressType.WARNING);
                StartCoroutine(base.MonsterStart());
            }
            else if (isSelfRound) {
                ready();
            }
            else if (!isSelfRound) {
                // A "move" step with flowID not 0 means a move was already replayed this turn, so
                // state is rebuilt from the save.
                if (flowID != 0) {
                    notSynced(false);
                }
                else {
                    checkReady = true;
                    kickMove();
                }
            }
        }
        else if (hunterGameData.currentAction == "monster") {
            checkReady = true;
            if (isLeader && hunterGameData.gameOver) {
                if (!isSelfRound) {
                    showProgress(Translate.T("HUNTER_PROGRESS_MONSTER_MOVE"), HudHuntingProgressType.WARNING);
                    StartCoroutine(base.MonsterStart());
                    addQueue(HunterAction.CheckReady, "{}");
                }
                else {
                    ready();
                }
            }
            else if (isSelfRound || (hunterGameData.leaderLogic && isLeader)) {
                base._EndRound(hunterGameData.resetTurn);
            }
            else if (!isSelfRound) {
                // The monster phase is replayed only after this client has replayed the move
                // (flowID 1). Otherwise the client resyncs.
                if (flowID != 1) {
                    notSynced(false);
                }
                else {
                    showProgress(Translate.T("HUNTER_PROGRESS_MONSTER_MOVE"), HudHuntingProgressType.WARNING);
                    StartCoroutine(base.MonsterStart());
                }
            }
        }
        else if (hunterGameData.currentAction == "changeMap") {
            checkReady = true;
            if (!isSelfRound) {
                if (flowID != 0) {
                    notSynced();
                }
                else {
                    kickMove();
                }
            }
        }
        else if (hunterGameData.currentAction == "pass") {
            handlePass();
            checkReady = true;
            StartRound();
        }
        else if (hunterGameData.currentAction == "playerLeave" || hunterGameData.currentAction == "playerNoShow") {
            checkReady = true;
            StartRound();
        }
        else if (hunterGameData.currentAction == "continue") {
            checkReady = true;
            if (isLeader) {
                var returnData = JsonUtility.FromJson<ServerReturnData>(data);
                DB.GetInstance().StartCoroutine(DB.GetInstance().syncDB(returnData.sync, gameObject));
            }
            else {
                // Non-leaders confirm continue locally at once. The leader applies the server's DB
                // sync instead.
                submitContinue(0, 0);
            }
        }
        flowID = 0;
    }

    /// <summary>
    /// Copies known keys from a room message into hunterGameData. resetTurn, gameOver, canPass,
    /// leaderLogic, move, totalPoint, itemUse and per-user stats fall back to defaults when absent,
    /// and maxMove falls back to 9999. userTurn, userMove, currentType, currentAction, messageID,
    /// wait and currentMap keep their old values.
    /// </summary>
    public void updateHunterGameData(Dictionary<string, object> room) {
        if (room.ContainsKey("newSeed")) {
            if (hunterGameData.newSeed == null) {
                hunterGameData.newSeed = new List<int>();
            }
            else {
                hunterGameData.newSeed.Clear();
            }
            var seed = (List<object>)room["newSeed"];
            for (int i = 0; i < seed.Count; i++) {
                hunterGameData.newSeed.Add((int)seed[i]);
            }
        }
        if (room.ContainsKey("userTurn")) {
            hunterGameData.userTurn = (int)room["userTurn"];
        }
        if (room.ContainsKey("userMove")) {
            hunterGameData.userMove = (int)room["userMove"];
        }
        if (room.ContainsKey("currentType")) {
            hunterGameData.currentType = (string)room["currentType"];
        }
        if (room.ContainsKey("currentAction")) {
            hunterGameData.currentAction = (string)room["currentAction"];
        }
        if (room.ContainsKey("resetTurn")) {
            hunterGameData.resetTurn = (bool)room["resetTurn"];
        }
        else {
            hunterGameData.resetTurn = false;
        }
        if (room.ContainsKey("users")) {
            var users = (List<object>)room["users"];
            if (updateUser)
            {
                newUserDataList = users;
                updateUser = false;
            }
            // Only slots occupied both locally and in the incoming list are updated. The incoming
            // users array is indexed by the same slot numbers.
            for (int i = 0; i < hunterGameData.users.Count; i++) {
                if (hunterGameData.users[i] != null && users[i] != null) {
                    var dict = (Dictionary<string, object>)users[i];
                    if (dict.ContainsKey("point"))
                    {
                        hunterGameData.users[i].point = (int)(((Dictionary<string, object>)users[i])["point"]);
                    }
                    else
                    {
                        hunterGameData.users[i].point = 0;
                    }
                    if (dict.ContainsKey("moved"))
                    {
                        hunterGameData.users[i].moved = (bool)(((Dictionary<string, object>)users[i])["moved"]);
                    }
                    else
                    {
                        hunterGameData.users[i].moved = false;
                    }
                    if (dict.ContainsKey("cards"))
                    {
                        hunterGameData.users[i].cards = (int)(((Dictionary<string, object>)users[i])["cards"]);
                    }
                    else
                    {
                        hunterGameData.users[i].cards = 0;
                    }
                    if (dict.ContainsKey("equipments"))
                    {
                        hunterGameData.users[i].equipments = (int)(((Dictionary<string, object>)users[i])["equipments"]);
                    }
                    else
                    {
                        hunterGameData.users[i].equipments = 0;
                    }
                    if (dict.ContainsKey("money"))
                    {
                        hunterGameData.users[i].money = (int)(((Dictionary<string, object>)users[i])["money"]);
                    }
                    else
                    {
                        hunterGameData.users[i].money = 0;
                    }
                    if (dict.ContainsKey("teamID"))
                    {
                        hunterGameData.users[i].teamID = (int)(((Dictionary<string, object>)users[i])["teamID"]);
                    }
                    else
                    {
                        hunterGameData.users[i].teamID = 0;
                    }
                    if (dict.ContainsKey("likeCount")) {
                        hunterGameData.users[i].likeCount = (int)(((Dictionary<string, object>)users[i])["likeCount"]);
                    }
                    else {
                        hunterGameData.users[i].likeCount = 0;
                    }
                }
            }
        }

        if (room.ContainsKey("gameOver")) {
            hunterGameData.gameOver = (bool)room["gameOver"];
        }
        else {
            //userAction的時候會發生
            hunterGameData.gameOver = false;
        }

        if (room.ContainsKey("itemUse")) {
            if (hunterGameData.itemUse == null) {
                hunterGameData.itemUse = new Dictionary<string, object>();
            }
            else {
                hunterGameData.itemUse.Clear();
            }
            hunterGameData.itemUse = (Dictionary<string, object>)room["itemUse"];
        }
        else {
            hunterGameData.itemUse.Clear();
        }
        if (room.ContainsKey("canPass")) {
            hunterGameData.canPass = (bool)room["canPass"];
        } else {
            hunterGameData.canPass = false;
        }
        if (room.ContainsKey("messageID")) {
            hunterGameData.messageID = (int)room["messageID"];
        }
        if (room.ContainsKey("leaderLogic")) {
            hunterGameData.leaderLogic = (bool)room["leaderLogic"];
        }
        else {
            hunterGameData.leaderLogic = false;
        }
        if (room.ContainsKey("wait")) {
            hunterGameData.wait = (int)room["wait"];
        }
        if (room.ContainsKey("maxMove")) {
            hunterGameData.maxMove = (int)room["maxMove"];
        }
        else {
            hunterGameData.maxMove = 9999;
        }
        if (room.ContainsKey("move")) {
            hunterGameData.move = (int)room["move"];
        }
        else {
            hunterGameData.move = 0;
        }
        if (room.ContainsKey("totalPoint")) {
            hunterGameData.totalPoint = (int)room["totalPoint"];
        }
        else {
            hunterGameData.totalPoint = 0;
        }
        if (room.ContainsKey("save")) {
            // A save arriving here also carries its map, the message id and the save's action id.
            // LoadData and applySyncData adopt the last two.
            Save save = new Save((int)room["saveMapID"], (int)room["messageID"], (int)room["saveActionID"], (string)room["save"]);
            hunterGameData.save = save;
        }
        if (room.ContainsKey("currentMap")) {//紀錄當前第幾關
            hunterGameData.currentMap = (int)room["currentMap"];
        }
        // Slots listed here are removed later by leavePlayerUpdate, when check() runs at the next
        // turn start.
        if (room.ContainsKey("leavePlayer")) {
            leavePlayerList.Clear();
            var players = (List<object>)room["leavePlayer"];
            for (int i = 0; i < players.Count; i++) {
                leavePlayerList.Add((int)players[i]);
            }
        }
        // Slots listed here are filled later by newPlayerUpdate from newUserDataList.
        if (room.ContainsKey("newPlayer")) {
            newPlayerList.Clear();
            var players = (List<object>)room["newPlayer"];
            for (int i = 0; i < players.Count; i++) {
                newPlayerList.Add((int)players[i]);
            }
        }

        if (room.ContainsKey("playerListFirst")) {
            playerListFirst = true;
        }
    }

    private List<int> newPlayerList = new List<int>();
    private List<int> leavePlayerList = new List<int>();
    /// <summary>
    /// Hides the turn UI, tells the server the player passes, stops the countdown and hides the
    /// hero at once, without waiting for the echo.
    /// </summary>
    public void pass() {//畫面消失
        BattleUIController_Hunter.instance.hideAllUI();
        var dictionary = new Dictionary<string, object>();
        emit(SocketRequest.pass, dictionary);
        StopCoroutine("timer");
        handlePass();
    }

    /// <summary>
    /// Marks the slot kicked locally and asks the server to remove that user.
    /// </summary>
    public void kickPlayer(int index) {
        hunterGameData.users[index].isKicked = true;
        var dictionary = new Dictionary<string, object>();
        dictionary.Add("userID", hunterGameData.users[index].userID);
        emit(SocketRequest.kickPlayer, dictionary);
    }

    //SKIPFROMPREVIOUS
    public override void CancelUseSkill_UpdateRoundFlow() {
        UpdateRoundStates((int)BattleProcess.RoundStates.USESKILLFIN);
    }

    /// <summary>
    /// In this class mCurrentHeroID holds the acting player's slot. It also pending move-again
    /// slots and copies the server's move count.
    /// </summary>
    private void updateUserRound() {
        mCurrentHeroID = hunterGameData.userMove;
        isSelfRound = mCurrentHeroID == myPlayerIndex;
        moveAgainIndex.Clear();
        moveCount = hunterGameData.move;
    }

    /// <summary>
    /// Replaces the active seed list with the latest newSeed and restarts the cursor, so all
    /// clients draw from the same point.
    /// </summary>
    private void updateSeed() {
        //亂數
        if (hunterGameData.seed == null){
            hunterGameData.seed = new List<int>();
        }
        else {
            hunterGameData.seed.Clear();
        }
        hunterGameData.seed.AddRange(hunterGameData.newSeed);
        randomSeedIndex = 0;
    }

    //計時器
    private IEnumerator timer() {
        if ((hunterGameData.gameOver && isLeader) || (!hunterGameData.gameOver && isSelfRound)) {
            if (timeLeft > 0) {
                BattleUIController_Hunter.instance.setTimer(timeLeft);
                float _time = timeLeft % 1f;
                timeLeft = timeLeft - _time;
                yield return new WaitForSeconds(_time);
                BattleUIController_Hunter.instance.setTimer(timeLeft);
                timerLastTime = TimerController.getInstance().getCurrentTime();
                bool closed = false;
                while (timeLeft > 0f) {
                    yield return new WaitForFixedUpdate();
                    var currentTime = TimerController.getInstance().getCurrentTime();
                    var sec = Convert.ToSingle((currentTime - timerLastTime).TotalSeconds);
                    timerLastTime = currentTime;
                    timeLeft = timeLeft - sec;
                    BattleUIController_Hunter.instance.setTimer(timeLeft);
                    if (timeLeft <= 5f && !closed) {
                        closed = true;
                        BattleUIController_Hunter.instance.hideAllUI();
                    }
                }
                if (!hunterGameData.gameOver) {
                    BattleUIController_Hunter.instance.hideAllUI();
                    GetFlick(new Vector2(0, 0), (float)0, (float)5, false);
                }
                else {
                    battleUIController.hideContinue();
                    Continue(false);
                }
            }
        }
    }

    /// <summary>
    /// On the player's own turn, skills are refused with under 5 s left, which matches the timer
    /// hiding the UI at 5 s. A skill is also refused while an earlier action waits for the server.
    /// </summary>
    public override bool CanUseSkill()
    {
        //沒動過(包含潛規則)可以放
        if (isSelfRound) {
            if (timeLeft < 5f) {
                return false;
            }
            return canAction() && !actionLock;
        }
        return base.CanUseSkill();
    }

    protected override void FinishSkill_HeroStart()
    {
        //單機則reset hero state
        //多人等待server決定
        return;
    }

    /// <summary>
    /// Records the skill-end snapshot. The acting client locks actions and sends the skill with
    /// everything recorded. Replaying clients advance their round state directly. Both reopen the
    /// replay gate.
    /// </summary>
    protected override void useSkillEnd()
    {
        beforeUseSkillEnd();
        if (isSelfRound) {
            actionLock = true;
            emit(SocketRequest.heroSkill, syncData);
        }
        else {
            UpdateRoundStates((int)BattleProcess.RoundStates.USESKILLFIN);
        }
        flowReady = true;
    }




    //對手用
    protected override void setupHeroBase()
    {
        for (int i = 0; i < hunterGameData.users.Count; i++)
        {
            if (hunterGameData.users[i] != null)
            {
                setupHeroBase(i);
            }
        }
    }
    //對手用
    protected void setupHeroBase(int i)
    {
        for (int j = 0; j < hunterHeroList[i].Count; ++j)
        {
            Sprite baseSprite = UIResource.GetBaseSprite(hunterGameData.users[i].baseID);
            hunterHeroList[i][j].objectDisplay.GetComponent<SpriteRenderer>().sprite = baseSprite;
            UIResource.loadCutScene((int)hunterHeroList[i][j].characterID);
        }
    }

    //新玩家進入，重設部分遊戲資料
    public void onMessage_newPlayer(string data) {
        var dictionary = (Dictionary<string, System.Object>)Json.Deserialize(data);
        int newUserId = (int)dictionary["playerIndex"] + 1;
        showSystemMessage(Translate.T("HUNTER_PROGRESS_NEW_PLAYER_JOIN",newUserId));
    }

    ////被踢
    private void onMessage_kickPlayer(string data) {
        updateServerData(data);
        kickStart(data);
    }
    /// <summary>
    /// Shows the one-based number of the leaving player. The acting player's pass button is
    /// disabled when the server says passing is no longer allowed.
    /// </summary>
    public void onMessage_playerLeave(string data) {
        var dictionary = (Dictionary<string, System.Object>)Json.Deserialize(data);
        int playerIndex = (int)dictionary["playerIndex"] + 1;
        if (dictionary.ContainsKey("canPass")) {
            hunterGameData.canPass = (bool)dictionary["canPass"];
        }
        else {
            hunterGameData.canPass = false;
        }
        if (isSelfRound && !hunterGameData.canPass) {
            BattleUIController_Hunter.instance.disablePass();
        }
        showSystemMessage(Translate.T("HUNTER_PROGRESS_PLAYER_LEAVE", playerIndex));
    }

    /// <summary>
    /// Ends WaitDelayOrAllReady early once the server reports every client ready.
    /// </summary>
    public void onMessage_allReady(string data)
    {
        allReady = true;
    }

    public void onClickMark()
    {
        marking = true;
    }

    public void disableMark()
    {
        marking = false;
    }
    /// <summary>
    /// Marks are accepted only while a hero's turn is starting inside the round loop.
    /// </summary>
    public bool canMark()
    {
        return battleState == BattleProcess.BattleStates.ROUNDLOOP && roundState == BattleProcess.RoundStates.HEROSTART;
    }
    /// <summary>
    /// A tap becomes a mark only after the mark button armed it. The flag is cleared at once, so
    /// each arming gives one mark, which is shown locally and sent.
    /// </summary>
    private void mark(Vector2 pos) {
        if (marking) {
            disableMark();
            mark(myPlayerIndex, pos);
            submitMark(pos);
        }
    }
    /// <summary>
    /// Creates each slot's marker on first use from Resources. markList holds four entries, so
    /// playerId must be 0–3.
    /// </summary>
    private void mark(int playerId, Vector2 pos) {
        if (markList[playerId] == null) {
            markList[playerId] = Instantiate<HunterMark>(Resources.Load<HunterMark>("Prefabs/UI/BattleUI/HunterMark"));
        }
        markList[playerId].show(playerId, pos);
    }
    private void hideAllMark() {
        for (int i = 0; i < markList.Count; i++) {
            if (markList[i] != null) {
                markList[i].hide();
            }
        }
    }

    /// <summary>
    /// Shows other players' marks. The server's echo of this client's own mark is ignored.
    /// </summary>
    private void onMessage_mark(string data) {
        if (canMark()) {
            var dictionary = (Dictionary<string, System.Object>)Json.Deserialize(data);
            var dic = (Dictionary<string, System.Object>)dictionary["mark"];
            int playerId = (int)dic["playerIndex"];
            if (myPlayerIndex != playerId) {
                float x = Convert.ToSingle(dic["x"]);
                float y = Convert.ToSingle(dic["y"]);
                mark(playerId, new Vector2(x, y));
            }
        }
    }
    private void submitMark(Vector2 pos) {
        var dictionary = new Dictionary<string, object>();
        dictionary.Add("x", pos.x);
        dictionary.Add("y", pos.y);
        emit(SocketRequest.mark, dictionary);
    }

    /// <summary>
    /// The passed position is replaced by the current touch converted to battlefield world space.
    /// </summary>
    public override void onPlayTapEffect(Vector2 pos)
    {
        pos = BattleFieldCamera.getInstance().battleFieldCamera.ScreenToWorldPoint(Common.GetTouchPosition());
        mark(pos);

    }

    public void sendMessage(string message) {
        var dictionary = new Dictionary<string, object>();
        dictionary.Add("message", message);
        emit(SocketRequest.msg, dictionary);
    }

    /// <summary>
    /// Shows the bubble and adds a chat-log entry. For a slot with no user, the entry is labelled
    /// with the slot number plus "P" and uses hero 1 with rarity 1.
    /// </summary>
    public void onMessage_msg(string data)
    {
        var dictionary = (Dictionary<string, System.Object>)Json.Deserialize(data);
        var dic = (Dictionary<string, System.Object>)dictionary["message"];
        var msg = (string)dic["text"];
        var playerIndex = (int)dic["playerIndex"];
        BattleUIController_Hunter.instance.showMessage(playerIndex, msg);
        var chatData = new HunterChatData();
        chatData.i = playerIndex;
        chatData.isEmoji = false;
        if (hunterGameData.users[playerIndex] != null) {
            chatData.userName = hunterGameData.users[playerIndex].name;
            chatData.heroNo = (int)heroesList[playerIndex].characterID;
            chatData.heroRarity = heroesList[playerIndex].rarity;
        }
        else {
            chatData.userName = (playerIndex+1) + "P";
            chatData.heroNo = 1;
            chatData.heroRarity = 1;
        }
        chatData.text = msg;
        BattleUIController_Hunter.instance.setchatData(chatData);
    }

    public void sendEmoji(int i) {
        var dictionary = new Dictionary<string, object>();
        dictionary.Add("emoji", i);
        emit(SocketRequest.emoji, dictionary);
    }

    /// <summary>
    /// Same chat-log handling as text messages, but with the emoji index instead of text.
    /// </summary>
    public void onMessage_emoji(string data)
    {
        var dictionary = (Dictionary<string, System.Object>)Json.Deserialize(data);
        var dic = (Dictionary<string, System.Object>)dictionary["emoji"];
        var i = (int)dic["emoji"];
        var playerIndex = (int)dic["playerIndex"];
        BattleUIController_Hunter.instance.showEmoji(playerIndex, i);
        var chatData = new HunterChatData();
        chatData.i = playerIndex;
        chatData.isEmoji = true;
        if (hunterGameData.users[playerIndex] != null) {
            chatData.userName = hunterGameData.users[playerIndex].name;
            chatData.heroNo = (int)heroesList[playerIndex].characterID;
            chatData.heroRarity = heroesList[playerIndex].rarity;
        }
        else {
            chatData.userName = (playerIndex+1) + "P";
            chatData.heroNo = 1;
            chatData.heroRarity = 1;
        }
        chatData.emoji = i;
        BattleUIController_Hunter.instance.setchatData(chatData);
    }

    /// <summary>
    /// After the joining players' assets download, spawns each new slot's heroes. It then sets up
    /// their super skills, bases and map positions, reapplies captain skills for everyone, heals
    /// only the new heroes, rebuilds the UI and resumes the turn start stored by check().
    /// </summary>
    private void checkNewPlayer_afterDownload(bool isSuccess) {

        preloadCharacterImage();
        setNumberOfHero();


        for (int i = 0; i < newPlayerList.Count; i++) {
            var newIndex = newPlayerList[i];
            SpawnSingleHero(newIndex);
            setupSuperSkill(hunterHeroList[newIndex]);
            setupHeroBase(newIndex);
            setupPosition(hunterHeroList[newIndex], newIndex);
        }
        SetUpCaptainSkill();
        for (int i = 0; i < newPlayerList.Count; i++) {
            var newIndex = newPlayerList[i];
            SetUpHeroes_Hp(hunterHeroList[newIndex]);
        }

        BattleUIController_Hunter.instance.setupHunterUI(hunterGameData);
        checkNewPlayerCallback.Invoke();
    }

    private Action checkNewPlayerCallback;

    /// <summary>
    /// Linear search over slots. Returns -1 when no occupied slot has that user id.
    /// </summary>
    private int getPlayerIndexFromUserID(int userID) {
        for (int i = 0; i < hunterGameData.users.Count; i++) {
            if (hunterGameData.users[i] != null && hunterGameData.users[i].userID == userID) {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Set by changeMap and consumed by StartRound, which submits the change, and by NextWave,
    /// which shows the last-map notice.
    /// </summary>
    private bool changeMapFlag = false;
    //[...path ] stagedata or dlc map
    //[...path ] monster
    //[...path ] props
    public void changeMap(int mapId, bool sync = false) {
        nextMap = mapId;
        changeMapFlag = true;
        UIController.getInstance().showLoading();
        var data = (Dictionary<string, object>)hunterGameData.hunterPortal[string.Empty+mapId];
        string prefabName = (string)data["prefab"];
        DLC.Controller.AddAsset(new DLC.AssetBundleAsset(prefabName));
        DLC.Controller.StartDownload(new Action<List<DLC.Asset>>((List<DLC.Asset> assets) => {
            UIController.getInstance().hideLoading();
            //remove last stage
            // MONSTER
            for (int i = 0; i < monstersList.Count; i++)
            {
                monstersList[i].gameObject.SetActive(false);
            }
            monstersList.Clear();
            propsController.removeAllProps();
            // Iterates backwards so removing the current summon does not skip the next one.
            for (int i = summonsList.Count - 1; i >= 0; i--) {
                summonsList[i].safeDestroy();
                summonsList.Remove(summonsList[i]);
            }
            magicCircleController.removeAllMagicCircle();
            Destroy(stagePrefab.gameObject);
            stagePrefab = null;
            mCurrentWave = (int)mapId - 1;
            setupStagePrefab(Instantiate(AssetBundleController.GetInstance().GetAsset<GameObject>(prefabName, prefabName)));
            battleCamera.setup(mTileMapEdge);
            for (int group = 0; group < hunterHeroList.Count; group++) {
                for (int index = 0; index < hunterHeroList[group].Count; index++) {
                    Vector3 pos = new Vector3(0, 0, 0);
                    if (hunterGameData.users[group] != null &&
                        hunterGameData.users[group].stageHero != null &&
                        hunterGameData.users[group].stageHero[index] != null &&
                        hunterGameData.users[group].stageHero[index].pos != null &&
                        hunterGameData.users[group].stageHero[index].pos[(int)mapId - 1] != null) {
                        pos.x = hunterGameData.users[group].stageHero[index].pos[(int)mapId - 1].x;
                        pos.y = hunterGameData.users[group].stageHero[index].pos[(int)mapId - 1].y;
                    }
                    hunterHeroList[group][index].setPosition(pos.x, pos.y);
                    hunterHeroList[group][index].mWhereIDied = (ObscuredVector3)pos;
                    if (hunterHeroList[group][index].surival) {
                        hunterHeroList[group][index].spawned = false;
                        hunterHeroList[group][index].spawned2 = false;
                    }
                    if (hunterHeroList[group][index].gameObject.activeSelf) {
                        hunterHeroList[group][index].displayController.HideCanAttack();
                    }
                    hunterHeroList[group][index].gameObject.SetActive(false);  //自己本來就是 active true
                    hunterHeroList[group][index].transform.localScale = new Vector3(0, 0, 0);
                    hunterHeroList[group][index].setActioned(false);
                    hunterHeroList[group][index].removeAllStatus();
                }
            }
            currentMap = nextMap;
            setupProps(false);

            //change magic circle
            setupMagicCircle();
            showMagicCircle(true);

            SetUpBombList();

            setupResponseObstacleList();
            CollisionLineControl.GetInstance().releaseAllLine();
            UpdateRoundStates((int)BattleProcess.RoundStates.NEWWAVE);
            // When the change came from a resync save, the client signals ready through StartRound
            // once the new map is built.
            if (sync) {
                checkReady = true;
            }
        }), DLC.DownloadType.SHORT_DOWNLOAD);
    }
    /// <summary>
    /// Places a slot's heroes at their stored positions for the current map, or at the origin when
    /// any part of the chain is missing. Each position also becomes the hero's mWhereIDied.
    /// </summary>
    public void setupPosition(List<Heros> list, int index = 0) {
        if (list != null) {
            for (int i = 0; i < list.Count; i++) {
                Vector3 pos = new Vector3(0, 0, 0);
                if (hunterGameData.users[index] != null &&
                    hunterGameData.users[index].stageHero != null &&
                    hunterGameData.users[index].stageHero[i] != null &&
                    hunterGameData.users[index].stageHero[i].pos != null &&
                    hunterGameData.users[index].stageHero[i].pos[(int)currentMap - 1] != null) {
                    pos.x = hunterGameData.users[index].stageHero[i].pos[(int)currentMap - 1].x;
                    pos.y = hunterGameData.users[index].stageHero[i].pos[(int)currentMap - 1].y;
                }
                list[i].setPosition(pos.x, pos.y);
                list[i].mWhereIDied = (ObscuredVector3)pos;
            }
        }
    }

    /// <summary>
    /// Stage data of the hero this client currently has on the field.
    /// </summary>
    public override BattleHeroServerData hunterHeroList_Data()//battleUIController used
    {
        return hunterGameData.users[myPlayerIndex].stageHero[playerCurrentHeroIndex[myPlayerIndex]];
    }

    public override BattleHeroServerData getCurrentHunterPlayerHero_Data(int playerIndex, int playerHeroIndex)
    {
        return hunterGameData.users[playerIndex].stageHero[playerHeroIndex];
    }

    //battleUIcontroller used
    public override BattleHeroServerData getCurrentHunterPlayer_Data()
    {
        // Stage data of the acting player's on-field hero.
        return hunterGameData.users[mCurrentHeroID].stageHero[playerCurrentHeroIndex[mCurrentHeroID]];
    }

    /// <summary>
    /// When any hero stands in a portal, plays the teleport sound, starts the map change and
    /// returns false to stop the normal before-attack flow.
    /// </summary>
    protected override bool propsBeforeAllHeroAttack()
    {
        base.propsBeforeAllHeroAttack();
        var hunterPortal = propsController.isAnyHeroInHunterPortal();
        if (hunterPortal != null) {
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/map_device_teleport");
            changeMap(hunterPortal.toMapId);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Instead of spawning a wave, enters the current map's monsters. After a map change, it warns
    /// when the new map's index is the last of totalWave.
    /// </summary>
    protected override IEnumerator NextWave()
    {
        mRoundState = BattleProcess.RoundStates.CHANGINGWAVE;
        if (changeMapFlag) {
            changeMapFlag = false;
            if ((int)mCurrentWave + 1 == (int)totalWave) {
                showSystemMessage(Translate.T("HUNTER_LAST_MAP"));
            }
        }
        nextWaveEnemyEnteringCount = 0;//新增中斷預防參數，避免螢幕上還有上回合敵人資料
        StartCoroutine(MonsterSpawnEnterWar(currentMap));
        yield break;
    }

    public override int getCurrentMapId() {
        return currentMap;
    }

    /// <summary>
    /// The HUD always shows wave 1 of 1, because progress is tracked by map here.
    /// </summary>
    protected override int getDisplayTotalWave() {
        return 1;
    }

    protected override int getDisplayCurrentWave() {
        return 1;
    }

    /// <summary>
    /// The game is never won or lost by board state. It ends through game over, continue and the
    /// server result.
    /// </summary>
    protected override ObscuredBool CheckWinGame() { return false; }

    /// <summary>
    /// Only a winning end submits the result. A non-winning end does nothing here.
    /// </summary>
    protected override void EndGame(bool isWin) {
        if (isWin) {
            submitEndGame();
        }
    }

    /// <summary>
    /// Stores the result, marks the match finished and clears battle stats. Clearing waitResult
    /// lets quitPage leave.
    /// </summary>
    protected void onMessage_result(string data) {
        handleMatchResultData(data);
        GlobalData.GetInstance().matchResultServerData = null;
        GlobalData.GetInstance().finishedMatch = true;
        StatisticController.GetInstance().ClearBattleStat();
        waitResult = false;
    }

    /// <summary>
    /// Leaves only after the result has arrived and any open alert has been acknowledged.
    /// </summary>
    private IEnumerator quitPage() {
        while (waitResult || waitOK) {
            yield return new WaitForFixedUpdate();
        }
        stopConnect();
        goMainPage();
    }

    private void goMainPage() {
        AutoFade.LoadLevelAsync(ScreenId.MAIN_SCREEN, 0.0f, 0f, new Color(0, 0, 0));
    }

    protected void onMessage_quited(string data) {
        waitResult = true;
        startExit();
    }
    protected void onMessage_roomClosed(string data) {
        waitResult = true;
        if (showAlert) {
            waitOK = true;
            battleUIController.showAlertPopup(Translate.T("HUNTING_LOBBY_ROOM_CLOSED"), StringDefine.OK, exitWait);
        }
        startExit();
    }
    protected void onMessage_isKicked(string data) {
        waitResult = true;
        if (showAlert) {
            waitOK = true;
            battleUIController.showAlertPopup(Translate.T("HUNTER_KICKED"), StringDefine.OK, exitWait);
        }
        startExit();
    }

    private void exitWait() {
        waitOK = false;
    }

    private void startExit() {
        if (!exitCalled) {
            exitCalled = true;
            StartCoroutine(quitPage());
        }
    }

    /// <summary>
    /// Applies the DB sync and stores the result for the result screen. A level-up is reported when
    /// the ones digit of the level changes: 19 to 20 compares 9 with 0 and reports 0.
    /// </summary>
    private void handleMatchResultData(string data) {
        var returnData = JsonUtility.FromJson<ServerReturnData>(data);
        if (returnData != null) {
            if (returnData.sync != null) {
                DB.GetInstance().StartCoroutine(DB.GetInstance().syncDB(returnData.sync, gameObject));
            }
            if (returnData.result != null) {
                GlobalData.GetInstance().currentStage = gameData.stageInfo.stageID;
                GlobalData.GetInstance().hunterMatchResultData = returnData.result;
                int fromLevel = returnData.result.user.fromLevel;
                int toLevel = returnData.result.user.toLevel;
                if (fromLevel % 10 != toLevel % 10)
                {
                    Analytics.GetInstance().TrackPlayerLevelUp(toLevel % 10);
                }
            }
        }
    }

    protected override ObscuredBool CheckEndWave() { return false; } //總共只有WIN，LOST，CONTINUE可做判斷

    //存、讀檔
    protected override List<BattleObjectData> save_heroList() {
        List<BattleObjectData> heroData = new List<BattleObjectData>();   //存英雄
        for (int i = 0; i < hunterHeroList.Count; i++) {
            for (int j = 0; j < hunterHeroList[i].Count; j++) {
                if (hunterHeroList[i][j] != null)
                {
                    BattleObjectData oneHero = hunterHeroList[i][j].save();       //存list內的英雄 的傷害殺怪數等等(技能使用先不包含)
                    heroData.Add(oneHero);
                }
            }
        }
        return heroData;
    }

    /// <summary>
    /// Restores each hero by matching its id against the saved entries. It then puts back each
    /// slot's on-field hero using playerCurrentHeroIndex, which load() set before calling the base
    /// load.
    /// </summary>
    protected override void load_heroList(List<BattleObjectData> data) {    //載入英雄

        for (int i = 0; i < hunterHeroList.Count; i++) {
            for (int j = 0; j < hunterHeroList[i].Count; j++) {
                if (hunterHeroList[i][j] == null)
                {
                    continue;
                }
                for (int k = 0; k < data.Count; ++k)
                {
                    if ((int)hunterHeroList[i][j].id == data[k].id)
                    {
                        hunterHeroList[i][j].load(data[k]);
                        break;
                    }
                }
            }
            if (heroesList.Count > i) {
                int teamID = playerCurrentHeroIndex[i];
                if (teamID < hunterHeroList[i].Count) {
                    heroesList[i] = hunterHeroList[i][teamID];
                }
            }
        }
    }

    /// <summary>
    /// True when the slot's user id equals the server's userTurn value.
    /// </summary>
    protected bool loadHero(int i) { //檢查是否為自己主角需要load傷害與殺怪數
        if (hunterGameData.users[i] != null && hunterGameData.users[i].userID == hunterGameData.userTurn)    //非空user  && 是自己
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //StatisticController控制本關的傷害和回復量，
    protected override StatisticControllerData save_statisticController() { return null; }

    /// <summary>
    /// With a save, loading finishes asynchronously in afterLoadData. Without one, circles are
    /// shown only on the player's own turn and battle setup continues.
    /// </summary>
    protected override void EndSetUpMonsters() {
        LoadData();
        if (hasSave) {
            StartCoroutine("afterLoadData");
        }
        else {
            showMagicCircle(isSelfRound);
            EndSetUpMonsters_UpdateBattleStates();
        }
    }

    /// <summary>
    /// After a save loads, prepares a fresh round with a sync check and tells the server it is
    /// ready.
    /// </summary>
    protected override IEnumerator afterLoadData() {
        yield return StartCoroutine(base.afterLoadData());
        startFlag = false;
        newRoundFlag = true;
        checkSyncFlag = true;
        mCurrentWave++;//為了讓baseController的GenerateMonster中LOCATION以OURZONE做為開始點
        ready();
    }

    /// <summary>
    /// Maps beyond the first take their prefab name from the portal table. The load is started
    /// here, and the method returns false.
    /// </summary>
    protected override bool loadPrefab(bool shouldDownload,string mapPrefabName) {
        if (hunterGameData.currentMap > 1) {
            var data = (Dictionary<string, object>)hunterGameData.hunterPortal[string.Empty + hunterGameData.currentMap];
            mapPrefabName = (string)data["prefab"];
        }
        StageDataLoader.GetInstance().LoadPrefab(mapPrefabName, shouldDownload);
        return false;
    }

    public override string getCurrentMapPrefabName() {
        if (hunterGameData.currentMap > 1) {
            var data = (Dictionary<string, object>)hunterGameData.hunterPortal[string.Empty + hunterGameData.currentMap];
            return (string)data["prefab"];
        }
        return base.getCurrentMapPrefabName();
    }

    /// <summary>
    /// Uses the saved map when a save exists, otherwise the current map, so wave-based monster
    /// placement matches the map.
    /// </summary>
    protected override void SetUpBattleSceneData_wave() {
        if (hunterGameData.save != null && hunterGameData.save.mapID > 0) {
            mCurrentWave = hunterGameData.save.mapID - 1;//用在generateMonster限制線圈以後怪物誕生距離
        }
        else {
            mCurrentWave = hunterGameData.currentMap - 1;//用在generateMonster限制線圈以後怪物誕生距離            
        }
    }

    /// <summary>
    /// Adds each slot's on-field hero index to the base save so load() can restore who was on the
    /// field.
    /// </summary>
    public override TempSceneControllerData save() {
        TempSceneControllerData sceneData = base.save();
        sceneData.playerCurrentHeroIndex = playerCurrentHeroIndex;
        return sceneData;
    }

    public override void load(TempSceneControllerData data) {
        //爲了避免 userAction 的執行時機點 晚於 server回傳，所以先在此先做存取
        playerCurrentHeroIndex = data.playerCurrentHeroIndex;
        base.load(data);
    }

    /// <summary>
    /// After game over it only signals ready. The acting client, or the leader under leader logic,
    /// flags the monster-phase submission and ends the round without resetting the turn. Others end
    /// it as the server's resetTurn says. Every path reopens the replay gate.
    /// </summary>
    protected override void _EndRound(bool passedTurn) //SKIPFROMPREVIOUS
    {
        needToCheckSpawnMonster = true;
        if (hunterGameData.gameOver)
        {
            ready();
        }
        else if (isSelfRound || (hunterGameData.leaderLogic && isLeader)) {
            submitMonsterFlag = true;
            base._EndRound(false);
        }
        else
        {
            base._EndRound(hunterGameData.resetTurn);
        }
        flowReady = true;
    }

    private void submitMonster() {
        addSyncData("save");//要送出前做最後的存擋行為，把hero和monster的狀態都存起來做最後的同步、由於SKIPFROMPREVIOUS造成OURSTART不會執行所以就要在此重新送出

        emit(SocketRequest.monster, syncData);
    }

    /// <summary>
    /// start(真正開始，P1或P2)完成後會進入這裡之後根據主機或玩家來判定
    /// </summary>
    override protected void StartRound()
    {
        if (startFlag)
        {
            startFlag = false;
            newRoundFlag = true;
            checkSyncFlag = true;
            ready();
        }
        else if (changeMapFlag) {
            updateHeroZ();//在換地圖前要先更新好z
            if (isSelfRound) {//多嘴換地圖給server
                submitChangeMap(nextMap);
            }
            ToEndWave();
        }
        else if (moveAgainFlag) {
            moveAgainFlag = false;
            submitMove(true);
        }
        else if (submitMonsterFlag) {
            submitMonsterFlag = false;
            submitMonster();
        }
        else if (checkReady) {
            ready();
            checkReady = false;
        }
    }

    /// <summary>
    /// Before running action, loads the server save if its messageID differs from the local one.
    /// The first time after a player-list update, the check wrapper runs first and the save is
    /// applied inside it. Otherwise the save is applied first and the check follows after a second
    /// delay.
    /// </summary>
    private IEnumerator syncLatest(Action action, float delay = 0.1f, float delay2 = 0.1f) {
        if (playerListFirst) {
            yield return new WaitForSeconds(delay);
            StartCoroutine(check(() => {
                if (hunterGameData.save != null && messageID != hunterGameData.save.messageID) {
                    applySyncData("save");
                }
                action.Invoke();
            }));
            playerListFirst = false;
        }
        else {
            yield return new WaitForSeconds(delay);
            if (hunterGameData.save != null && messageID != hunterGameData.save.messageID) {
                applySyncData("save");
            }
            yield return new WaitForSeconds(delay2);
            StartCoroutine(check(() => { action.Invoke(); }));
        }
    }

    /// <summary>
    /// Set by turn and sync handlers so the next StartRound sends ready.
    /// </summary>
    bool checkReady = false;
    bool updateUser = false;
    /// <summary>
    /// When set, the next HeroStart asks the server to confirm sync instead of starting the turn
    /// directly.
    /// </summary>
    bool checkSyncFlag = false;
    /// <summary>
    /// Counter of the last server message this client has applied. The acting client adopts it from
    /// nextUserTurn, and saves carry it.
    /// </summary>
    private int messageID = 0;
    /// <summary>
    /// Counter of the last action applied. runQueue compares it with each message's oldActionID.
    /// </summary>
    private int actionID = 0;
    private bool allReady = false;
    /// <summary>
    /// Set when a room carries playerListFirst, and changes the ordering used in syncLatest.
    /// </summary>
    private bool playerListFirst = false;
    private bool marking = false;
    private bool disconnected = false;
    private string hasError = null;
    private bool showPopup = false;

    ///////////////////////////////////messages////////////////////////////////
    private System.Collections.IEnumerator WaitDelayOrAllReady(float delay) {
        if (delay >= 1) {
            showProgress(Translate.T("HUNTER_PROGRESS_WAITING_OTHER_REPLAY"), HudHuntingProgressType.NATURAL);
        }
        while (!allReady && delay > 0) {
            yield return new WaitForSeconds(1);
            delay--;
        }
    }

    /// <summary>
    /// After waiting, removes players who left and adds players who joined. When joiners need hero
    /// assets, action is stored and runs after the download. Otherwise the UI is rebuilt and action
    /// runs at once.
    /// </summary>
    private System.Collections.IEnumerator check(Action action) {
        yield return StartCoroutine(WaitDelayOrAllReady(wait));
        leavePlayerUpdate();
        var toDownloadDatas = newPlayerUpdate();
        if (toDownloadDatas.Count > 0) {
            checkNewPlayerCallback = action;
            StageDataLoader.GetInstance().DownloadUserHeroAssets(toDownloadDatas);
            StageDataLoader.GetInstance().StartDownload(() => { checkNewPlayer_afterDownload(true); }, DLC.DownloadType.SILENT);
        }
        else {
            BattleUIController_Hunter.instance.setupHunterUI(hunterGameData);
            action.Invoke();
        }
    }


    //離開玩家管理
    private void leavePlayerUpdate() {
        if (leavePlayerList.Count > 0) {
            for (int i = 0; i < leavePlayerList.Count; i++) {
                var playerIndex = leavePlayerList[i];
                if (hunterGameData.users[playerIndex] != null) {
                    //destroy hero
                    for (int j = hunterHeroList[playerIndex].Count - 1; j >= 0; j--) {
                        hunterHeroList[playerIndex][j].safeDestroy();
                        hunterHeroList[playerIndex].Remove(hunterHeroList[playerIndex][j]);
                    }
                    mHeroesList[playerIndex] = null;
                    hunterHeroList[playerIndex].Clear();
                    showSystemMessage(Translate.T("HUNTER_PROGRESS_PLAYER_LEAVED", playerIndex+1));
                    hunterGameData.users[playerIndex] = null;
                }
            }
            leavePlayerList.Clear();
        }
    }

    /// <summary>
    /// Builds user data for each joining slot from the captured users array and collects their
    /// stage heroes for download. The raw array is cleared once used.
    /// </summary>
    private List<BattleHeroServerData> newPlayerUpdate() {
        //新玩家管理
        List<BattleHeroServerData> newPlayerData = new List<BattleHeroServerData>();
        if (newPlayerList.Count > 0 && newUserDataList.Count > 0) {
            for (int i = 0; i < newPlayerList.Count; i++) {
                var newIndex = newPlayerList[i];
                if (newUserDataList[newIndex] != null) {
                    hunterGameData.users[newIndex] = new HunterUserData((Dictionary<string, object>)newUserDataList[newIndex]);
                    newPlayerData.AddRange(hunterGameData.users[newIndex].stageHero);
                }
            }
            newUserDataList.Clear();
        }
        return newPlayerData;
    }

    /// <summary>
    /// Tells the server this client is ready, listing the user id of each slot with 0 for empty
    /// ones.
    /// </summary>
    private void ready() {
        var dict = new Dictionary<string, object>();
        dict.Add("userList", getUserIDList());
        emit(SocketRequest.ready, dict);
    }

    private List<int> getUserIDList() {
        List<int> list = new List<int>();
        for (int i = 0; i < hunterGameData.users.Count; i++) {
            if (hunterGameData.users[i] != null) {
                list.Add(hunterGameData.users[i].userID);
            }
            else {
                list.Add(0);
            }
        }
        return list;
    }

    /// <summary>
    /// Submitting the result comes before the endBattle request. Giving up also turns off the
    /// kicked and closed alerts, so exit does not wait on them.
    /// </summary>
    public void endBattle(bool isWin, bool isGiveUp) {
        submitToServer(isWin, isGiveUp);
        if (isGiveUp) {
            showAlert = false;
        }
        emit(SocketRequest.endBattle, ServerConnection.GetInstance().getSubmitMatchResult(GlobalData.GetInstance().matchResultServerData));
    }

    private bool showAlert = true;

    public override void submitUseBattleItem(Stage.RewardType type)
    {
        _submitUseBattleItem(type);
    }

    /// <summary>
    /// Announces the item on the player's own turn. HP, SP, shield and bomb map to their asset
    /// types, and any other type uses NONE, before the popup applies the effect.
    /// </summary>
    public void _submitUseBattleItem(Stage.RewardType type)
    {
        if (isSelfRound) {
            emitAction("battleItem");
        }
        UserAsset.Type assetType = UserAsset.Type.NONE;
        switch (type) {
            case Stage.RewardType.HP:
                assetType = UserAsset.Type.BATTLE_HP100;
                break;
            case Stage.RewardType.SP:
                assetType = UserAsset.Type.BATTLE_SP100;
                break;
            case Stage.RewardType.SHIELD:
                assetType = UserAsset.Type.BATTLE_SHIELD;
                break;
            case Stage.RewardType.BOMBTICKET:
                assetType = UserAsset.Type.BATTLE_BOMB;
                break;
        }
        battleUIController.battleItemPopup._useItemCallback(type, assetType);
        BattleUIController_Hunter.instance.hidePass(false);
    }

    /// <summary>
    /// Continue needs no purchase here, so the success callback runs immediately.
    /// </summary>
    public override void submitContinue(int shopID, int shopItemID) {
        var response = new ServerEvent(string.Empty, ServerEvent.ServerResultCode.SUCCESS);
        battleUIController.buyCallback(response);
    }

    /// <summary>
    /// Records the item-end snapshot, and the acting client sends the item type with it. Every
    /// client then finishes the item step and reopens the replay gate.
    /// </summary>
    protected override void useItemEnd(Stage.RewardType type) {
        beforeUseItemEnd();
        if (isSelfRound) {
            syncData.Add("type", (int)type);
            emit(SocketRequest.useItem, syncData);
            BattleUIController_Hunter.instance.hidePass(false);
        }
        UpdateRoundStates((int)BattleProcess.RoundStates.USESKILLFIN);  //送出後就 SKIPFROMPREVIOUS
        flowReady = true;
    }

    protected override ObscuredBool CheckLostGame() { return false; } //總共只有WIN，LOST，CONTINUE可做判斷

    /// <summary>
    /// Each hero turn first catches up with any newer save and handles joins and leaves. It then
    /// either asks the server to confirm sync or starts the turn directly.
    /// </summary>
    protected override void HeroStart() {
        StartCoroutine(syncLatest(() => {
            if (checkSyncFlag) {
                checkSync();
                checkSyncFlag = false;
            }
            else {
                kickStart(null);
            }
        }));
    }

    /// <summary>
    /// Clears per-turn combat lists and link and hyper buffs, and hides attack hints on heroes
    /// other than the acting one. The acting hero is spawned if needed. It gets control if alive
    /// and neither stunned nor frozen; otherwise the turn passes to another of that player's
    /// heroes.
    /// </summary>
    protected void StartPlayer() {
        battleUIController.resetForceBar();
        collPropsCanApplyEffect = true;
        herosToActionList = new List<Heros>();
        herosAttackingList = new List<Heros>();
        herosComboList = new List<Heros>();
        foreach (Heros hero in heroesList) {
            if (hero != null) {
                hero.ResetLinkBuff();
                hero.resetHyperBeforeMove();
                if (hero.gameObject.activeSelf && heroesList[currentHeroID] != null && hero != heroesList[currentHeroID]) {
                    hero.displayController.HideCanAttack();
                }
            }
        }
        if (heroesList[currentHeroID] != null) {
            if (!heroesList[currentHeroID].spawned) {
                heroesList[currentHeroID].gameObject.SetActive(true);
                heroesList[currentHeroID].StartCoroutine("StartEffect", 0);
                battleCamera.spawnHero(heroesList[currentHeroID]);
            }
            if ((bool)heroesList[currentHeroID].surival && !(bool)heroesList[currentHeroID].CheckStatus(CoinsStatus.status.Stunned) &&
                !(bool)heroesList[currentHeroID].CheckStatus(CoinsStatus.status.Frozen)) {
                HeroStart_setIconCurrent(heroesList[currentHeroID]);

                battleCamera.heroReadyMove(heroesList[currentHeroID]);
                heroesList[currentHeroID].StartSelfRound();
                userInputController.SetEnable();
                BattleUIController_Hunter.instance.updateBattleUIHunterTeammate(heroesList);
            } //換下一個player的checker
            else {
                HeroStart_nextHero(heroesList);
            }
        }
    }

    /// <summary>
    /// A living but stunned or frozen on-field hero spends its turn with a zero flick. Otherwise
    /// the team is gathered on the current hero's spot and the first able hero takes over. If none
    /// can act, every hero not yet acted skips and the hero phase ends.
    /// </summary>
    protected override void HeroStart_nextHero(List<Heros> heroesList) {
        var list = hunterHeroList[currentHeroID];
        var id = playerCurrentHeroIndex[currentHeroID];
        if ((bool)list[id].surival) {
            if ((bool)list[id].CheckStatus(CoinsStatus.status.Stunned) ||
                (bool)list[id].CheckStatus(CoinsStatus.status.Frozen)) {

                HeroStart_setIconNormal(list[id]);
                list[id].heroDisplayController.HideCanAttack();
                skillHeroAction();
                return;
            }
        }
        ResetHeroesPosition(list, list[id]);
        for (int i = 0; i < list.Count; i++) {
            if (list[i] != null && (bool)list[i].surival && !(bool)list[i].CheckStatus(CoinsStatus.status.Stunned) &&
                !(bool)list[i].CheckStatus(CoinsStatus.status.Frozen)) {
                id = i;
                HeroStart_setCurrentHeroID(id);
                StartPlayer();
                return;
            }
        }
        HeroStart_allHeroSkip();
    }

    /// <summary>
    /// Records the new on-field hero both in the slot's index and in heroesList.
    /// </summary>
    protected override void HeroStart_setCurrentHeroID(int i) {
        playerCurrentHeroIndex[currentHeroID] = i;
        heroesList[currentHeroID] = hunterHeroList[currentHeroID][i];
    }

    /// <summary>
    /// A zero-strength flick that ends the turn without moving.
    /// </summary>
    protected void skillHeroAction() {
        GetFlick(new Vector2(0, 0), (float)0, (float)5, false);
    }

    protected override void HeroStart_allHeroSkip() {
        var list = hunterHeroList[currentHeroID];
        for (int i = 0; i < list.Count; i++) {
            if (list[i] != null && !(bool)list[i].actioned) {
                list[i].skipTurn();
            }
        }
        UpdateRoundStates((int)BattleProcess.RoundStates.HEROFIN);
    }

    /// <summary>
    /// Only the leader is offered continue, under the countdown. Other clients wait for the
    /// server's continue or result.
    /// </summary>
    override protected IEnumerator _ShowLose() {
        if (isLeader) {
            battleUIController.showContinue();
            //計時開始
            StopCoroutine("timer");
            StartCoroutine("timer");
        }
        yield break;
    }

    /// <summary>
    /// Yes revives every hero, NPC and house and resumes the round loop. The leader also sends a
    /// full save with the continue request. No ends the match and submits the result.
    /// </summary>
    public override void Continue(bool yes) {
        StopCoroutine("timer");
        if (yes) {
            mBattleState = BattleProcess.BattleStates.ROUNDLOOP;
            ReviveAllHeroNpc();
            ReviveAllHeroHouse();
            ReviveAllHeroes();

            AudioController.PlayBGM(gameData.stageInfo, false, true, 0, 0);
            if (isLeader) {
                addSyncData("save");//要送出前做最後的存擋行為，把hero和monster的狀態都存起來做最後的同步、由於SKIPFROMPREVIOUS造成OURSTART不會執行所以就要在此重新送出
                SocketController.instance.emit(SocketRequest.@continue, syncData);
            }
        }
        else {//離開
            submitEndGame();
        }
    }

    private void submitEndGame() {
        GlobalData.GetInstance().finishedMatch = true;
        endBattle(true, false);
    }

    /// <summary>
    /// Moves every hero of a team onto hero's position and copies its mWhereIDied. An empty list or
    /// a null hero does nothing.
    /// </summary>
    private void ResetHeroesPosition(List<Heros> list, Heros hero) {
        if (list.Count == 0 || hero == null) {
            return;
        }
        for (int i = 0; i < list.Count; i++) {
            if (list[i] != null) {
                list[i].setPosition(hero.transform.position.x, hero.transform.position.y);
                list[i].mWhereIDied = hero.mWhereIDied;
            }
        }
    }

    /// <summary>
    /// Gathers each team at its on-field hero, revives dead heroes and heals living ones to full.
    /// It then refreshes the player's own icons and ends the round one second later.
    /// </summary>
    override public void ReviveAllHeroes() {
        for (int i = 0; i < hunterGameData.users.Count; i++) {
            if (hunterGameData.users[i] != null && hunterHeroList.Count > i) {
                ResetHeroesPosition(hunterHeroList[i], heroesList[i]);
                ReviveHunterHeroes(hunterHeroList[i]);
            }
        }
        for (int i = 0; i < heroesList.Count; i++) {
            if (heroesList[i] != null) {
                heroesList[i].Heal(heroesList[i].maxHP, false);
            }
        }
        for (int i = 0; i < hunterHeroList[myPlayerIndex].Count; i++) {
            if (hunterHeroList[myPlayerIndex][i] != null) {
                battleUIController.setIconNormal(hunterHeroList[myPlayerIndex][i]);
            }
        }
        TimerController.getInstance().StartCoroutine(TimerController.getInstance().setCallbackInSecond(1.0f, afterReviveAllHeroes));
    }

    override protected void afterReviveAllHeroes() {
        base._EndRound(true);//SKIP FROM PREVIOUS
    }

    /// <summary>
    /// An inactive hero that is dead or at zero HP is revived and made able to act. Any other hero
    /// is healed to full.
    /// </summary>
    public void ReviveHunterHeroes(List<Heros> heroesList) {
        for (int i = 0; i < heroesList.Count; i++) {
            if (heroesList[i] != null) {
                if (!heroesList[i].gameObject.activeSelf) {
                    if (!(bool)heroesList[i].surival || (float)heroesList[i].mHP <= 0f) {
                        ReviveHero(heroesList[i]);
                        heroesList[i].SetCanAction();
                        battleUIController.setIconNormal(heroesList[i]);
                        continue;
                    }
                }
                heroesList[i].ApplyHealFullHp(true);
            }
        }
    }

    /// <summary>
    /// Only living heroes are made able to act. Icons are reset for living on-field heroes.
    /// </summary>
    public override void SetAllHeroCanAction() {
        for (int i = 0; i < hunterHeroList.Count; i++) {
            for (int j = 0; j < hunterHeroList[i].Count; j++) {
                if (hunterHeroList[i][j] != null && (bool)hunterHeroList[i][j].surival) {
                    hunterHeroList[i][j].SetCanAction();
                }
            }
        }
        for (int i = 0; i < heroesList.Count; i++) {
            if (heroesList[i] != null && (bool)heroesList[i].surival) {
                battleUIController.setIconNormal(heroesList[i]);
            }
        }
    }

    /// <summary>
    /// A hero counts as current when it is on the field for any player.
    /// </summary>
    override public bool isCurrentHero(Heros hero) {
        return heroesList.Contains(hero);
    }

    /// <summary>
    /// Announces the revive on the player's own turn and revives the chosen team position in the
    /// acting player's list.
    /// </summary>
    override public void submitReviveOne(int reviveId) {
        if (isSelfRound) {
            emitAction("battleItem");
        }
        battleUIController.setBattleUIFlow(BattleUIController.BattleUIFlow.NORMAL);
        battleUIController.reviveOneCallback(heroesList[currentHeroID], hunterHeroList[currentHeroID][reviveId]);
    }

    /// <summary>
    /// Records the item-end snapshot, and the acting client sends a revive with the team position
    /// so others revive the same hero.
    /// </summary>
    override public void afterReviveOne(int reviveId) {
        beforeUseItemEnd();
        if (isSelfRound) {
            syncData.Add("type", (int)Stage.RewardType.REBIRTH);
            syncData.Add("teamId", reviveId);
            emit(SocketRequest.useItem, syncData);
            BattleUIController_Hunter.instance.hidePass(false);
        }
        UpdateRoundStates((int)BattleProcess.RoundStates.USESKILLFIN);//送出後就 SKIPFROMPREVIOUS
    }

    /// <summary>
    /// Player input is accepted only on the player's own turn. Replays call the base method
    /// directly.
    /// </summary>
    override public void GetFlick(ObscuredVector2 dir, ObscuredFloat speed, ObscuredFloat flickTime, ObscuredBool leftUp, bool holdFlick = false) {
        if (canAction()) {
            base.GetFlick(dir, speed, flickTime, leftUp, holdFlick);
        }
    }

    /// <summary>
    /// Bombs are never usable. Otherwise the remaining uses are itemLimitedUseTime minus the
    /// server's used count, stored under the RewardType's integer as a string. A limit of 3 with 1
    /// used leaves 2. With no limit set, 0 is returned.
    /// </summary>
    override public int canUseItemTime(UserAsset.Type type) {
        if (type == UserAsset.Type.BATTLE_BOMB) {
            return 0;
        }
        if (itemLimitedUseTime <= 0) {
            return 0;
        }
        int count = 0;
        switch (type) {
            case UserAsset.Type.BATTLE_HP100:
                if (hunterGameData.itemUse.ContainsKey(((int)Stage.RewardType.HP).ToString())) {
                    count = (int)hunterGameData.itemUse[((int)Stage.RewardType.HP).ToString()];
                }
                break;
            case UserAsset.Type.BATTLE_SP100:
                if (hunterGameData.itemUse.ContainsKey(((int)Stage.RewardType.SP).ToString())) {
                    count = (int)hunterGameData.itemUse[((int)Stage.RewardType.SP).ToString()];
                }
                break;
            case UserAsset.Type.BATTLE_SHIELD:
                if (hunterGameData.itemUse.ContainsKey(((int)Stage.RewardType.SHIELD).ToString())) {
                    count = (int)hunterGameData.itemUse[((int)Stage.RewardType.SHIELD).ToString()];
                }
                break;
            case UserAsset.Type.BATTLE_BOMB:
                if (hunterGameData.itemUse.ContainsKey(((int)Stage.RewardType.BOMBTICKET).ToString())) {
                    count = (int)hunterGameData.itemUse[((int)Stage.RewardType.BOMBTICKET).ToString()];
                }
                break;
        }
        return itemLimitedUseTime - count;
    }

    override public bool canUseItem() {
        return base.canUseItem();
    }

    /// <summary>
    /// Loads the arrow prefab once, configures it for index i and returns a new copy of it.
    /// </summary>
    override public GameObject getHeroRedArrow(int i) {
        if (heroRedArrow == null) {
            //using unity resources, no MUST load from bundle
            heroRedArrow = (GameObject)Resources.Load("EffectsFX/Prefabs/BattleAttack/HunterHeroRedArrow");
        }
        heroRedArrow.GetComponent<HunterHeroRedArrow>().setup(i);
        return (GameObject)Instantiate(heroRedArrow);
    }

    override public bool canUseBomb() {
        return false;
    }

    /// <summary>
    /// Personal points come from this client's slot and team points from the room total.
    /// </summary>
    private void updateScore() {
        battleUIController.hud.SetPersonalPoint(hunterGameData.users[myPlayerIndex].point);
        battleUIController.hud.SetTeamPoint(hunterGameData.totalPoint);
    }

    /// <summary>
    /// While unsynced, any requested text is replaced by the syncing warning. Any non-empty request
    /// hides the force bar.
    /// </summary>
    protected void showProgress(string text, HudHuntingProgressType type = HudHuntingProgressType.NATURAL) {
        if (hunterGameData.synced) {
            BattleUIController_Hunter.instance.ShowProgressText(text, type);
        }
        else {
            BattleUIController_Hunter.instance.ShowProgressText(Translate.T("HUNTER_SYNCING"), HudHuntingProgressType.WARNING);
        }
        if (text != string.Empty) {
            battleUIController.showForceBar(false);
        }
    }

    protected void hideProgress() {
        BattleUIController_Hunter.instance.hideProgressText();
    }

    protected void showSystemMessage(string text) {
        battleUIController.ShowSystemMessage(text);
    }
    /// <summary>
    /// The multiplayer flow never requests the extra spawn check that the base class would perform.
    /// </summary>
    override protected void setNeedToCheckSpawnMonster()
    {
        needToCheckSpawnMonster = false;
    }

    public override List<Heros> getHeroList(int userIndex)
    {
        return hunterHeroList[userIndex];
    }
    public List<List<Heros>> GetHunterHeroList()
    {
        return hunterHeroList;
    }
    /// <summary>
    /// Combo multiplier of the acting player's slot.
    /// </summary>
    public override float getComboDamage() {
        return comboDamage[currentHeroID];
    }

    //螢幕連段棒
    public void UpdateSP(Heros hero)
    {
        BattleUIController_Hunter.instance.UpdateSP(hero);
    }

    /// <summary>
    /// Hits plus weighted kills, with a 20% bonus for a game without deaths. For example, 50 hits,
    /// three low-rarity kills and one mid-rarity kill with no deaths score (50 + 30 + 100) × 1.2 =
    /// 216.
    /// </summary>
    public int getCurrentScore()
    {
        float percent = 1f;
        if (die == 0)
        {
            percent += 0.2f;
        }
        return (int)((hitCount + kill1 * killScore1 + kill2 * killScore2 + kill3 * killScore3 + kill4 * killScore4) * percent);
    }
    /// <summary>
    /// Score per kill in each rarity bucket used by getCurrentScore.
    /// </summary>
    private const int killScore1 = 10;
    private const int killScore2 = 100;
    private const int killScore3 = 1000;
    private const int killScore4 = 2000;

    /// <summary>
    /// This client's own battle stats. The hunterScore hooks fill them, and they are reported to
    /// the server in the user entry.
    /// </summary>
    public int damage = 0;
    public int hurt = 0;
    public int die = 0;
    public int hitCount = 0;
    public int kill1 = 0;
    public int kill2 = 0;
    public int kill3 = 0;
    public int kill4 = 0;
    private int teamScore = 0;
    /// <summary>
    /// Counts kills into buckets by monster rarity: 1–2, 3–4, 5 and 6. Objects that are not
    /// Monsters, and other rarities, are not counted.
    /// </summary>
    public override void hunterScore_kill(BattleObject battleObject)
    {
        if (battleObject.battleObjectType == BattleObject.BattleObjectType.BOSS
            || battleObject.battleObjectType == BattleObject.BattleObjectType.MONSTER
            || battleObject.battleObjectType == BattleObject.BattleObjectType.PROPS)
        {
            if (battleObject is Monster)
            {
                switch ((battleObject as Monster).rarity)
                {
                    case 1:
                    case 2:
                        kill1++;
                        break;
                    case 3:
                    case 4:
                        kill2++;
                        break;
                    case 5:
                        kill3++;
                        break;
                    case 6:
                        kill4++;
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Only kills by this client's own heroes count toward its stats; the same ownership check
    /// guards the hooks below.
    /// </summary>
    public override void hunterScore_kill(Heros hero, Monster monster)
    {
        if (hero.battleObjectType == BattleObject.BattleObjectType.HERO)
        {
            if (hero.hunterPlayerIndex == myPlayerIndex)
            {
                hunterScore_kill(monster);
            }
        }
    }
    public override void hunterScore_combo(Heros hero, int damage)
    {
        if (hero.battleObjectType == BattleObject.BattleObjectType.HERO)
        {
            if (hero.hunterPlayerIndex == myPlayerIndex)
            {
                this.damage += damage;
            }
        }
    }
    public override void hunterScore_onAttack(Heros hero, int damage)
    {
        if (hero.battleObjectType == BattleObject.BattleObjectType.HERO)
        {
            if (hero.hunterPlayerIndex == myPlayerIndex)
            {
                this.damage += damage;
            }
        }
    }
    public override void hunterScore_onHurt(Heros hero, int hurt)
    {
        if (hero.battleObjectType == BattleObject.BattleObjectType.HERO)
        {
            if (hero.hunterPlayerIndex == myPlayerIndex)
            {
                this.hurt += hurt;
            }
        }
    }
    public override void hunterScore_onDie(Heros hero)
    {
        if (hero.battleObjectType == BattleObject.BattleObjectType.HERO)
        {
            if (hero.hunterPlayerIndex == myPlayerIndex)
            {
                die++;
            }
        }
    }
    public override void hunterScore_onAddHitCount(Heros hero, int hitCount)
    {
        if (hero.battleObjectType == BattleObject.BattleObjectType.HERO)
        {
            if (hero.hunterPlayerIndex == myPlayerIndex)
            {
                this.hitCount += hitCount;
            }
        }
    }

    //owner
    override public bool isMyHero(Heros hero)
    {
        return hero.hunterPlayerIndex == myPlayerIndex;
    }

    //mutiplayers
    override public void onHeroMoveAgain(Heros hero) {
        var watchOutId = getIndexInHeroList(hero);
        if (!moveAgainIndex.Contains(watchOutId)) {
            moveAgainIndex.Add(watchOutId);
        }
    }

    override public int getIndexInHeroList(Heros hero)
    {
        return hero.hunterPlayerIndex;
    }


    /// <summary>
    /// Seconds left on the turn or continue countdown. resetTimer and the timer coroutine update
    /// it.
    /// </summary>
    public float timeLeft = 9999f;
    /// <summary>
    /// Last deadline applied by resetTimer, used to spot when the server sends a new one.
    /// </summary>
    public DateTime timeout = DateTime.MinValue;

    /// <summary>
    /// Map currently loaded; starts at 1. Map positions and portal lookups use it minus one as an
    /// index.
    /// </summary>
    private int currentMap = 1;

    private int nextMap = 1;

    /// <summary>
    /// Slots whose heroes earned another move this turn.
    /// </summary>
    private List<int> moveAgainIndex = new List<int>();

    /// <summary>
    /// True until the first StartRound or save load, which triggers the first ready and sync check.
    /// </summary>
    public bool startFlag = true;
    /// <summary>
    /// Last turn-start message kept by checkRound for kickStart's countdown, starting as an empty
    /// JSON object.
    /// </summary>
    private string timeOutData = "{}";

    /// <summary>
    /// One marker per player slot, created on demand.
    /// </summary>
    private List<HunterMark> markList = new List<HunterMark>() { null, null, null, null };

    /// <summary>
    /// Tag stored with each queued message to choose its handler in runQueue.
    /// </summary>
    private enum HunterAction
    {
        Move = 0,
        Action = 1,
        HeroSkill = 2,
        ChangeHero = 3,
        BattleItem = 4,
        ActionBreak = 5,
        NextUserTurn = 6,
        CheckReady = 7,
    }
    /// <summary>
    /// True when this client's user id is the room's leader id.
    /// </summary>
    public bool isLeader
    {
        get
        {
            return hunterGameData.leader == (int)GlobalData.GetInstance().playerProfile.userId;
        }
    }
}
