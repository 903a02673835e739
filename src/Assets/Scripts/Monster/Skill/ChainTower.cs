/*
 * Implements a stationary tower coin that attacks when touched. Awake configures it from its
 * inspector fields through SetUp, which also wires up the ChainTowerDisplayControl and its range
 * marker. A collision while idle starts ProgressAttack. That coroutine collects surviving monsters
 * in range, plays tempAttackAnimator against them, waits for the animation to finish and resets
 * through EndAction. mStates guards against re-entry: it is ONATTACK for the whole attack and
 * returns to ENDACTION only in EndAction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Nature;
using CodeStage.AntiCheat.ObscuredTypes;

public class ChainTower : Coins {
	private int remainRound;
	private int maxRemainRound;

    private float searchDistance;
    /// <summary>
    /// ENDACTION means idle; only in this state does a collision start an attack.
    /// </summary>
    private BattleProcess.HeroActionStates mStates = BattleProcess.HeroActionStates.ENDACTION;
    private AttackType attackType = AttackType.MAGE;

    private ChainTowerDisplayControl mDisplayController;

    private Heros lockon;

    private List<BattleObject> attackHerosList;
    private List<BattleObject> attackMonsterList;

   	public int attackValue;
   	public float attackRange;
   	public Element attackElement;

    private void Awake ()
    {
        SetUp (0,0,0, attackValue, attackType, attackRange, 0f, 0, 0, attackElement, 0, 0);
    }

    private void Start ()  
    {
    	// Inverts the coin's scale on the displayer so that display elements keep their own size:
    	// a coin scaled to 2 gives the displayer 0.5.
    	Vector3 coinScale = this.transform.localScale;

		coinScale.x = 1 / coinScale.x;
		coinScale.y = 1 / coinScale.y;
		coinScale.z = 1 / coinScale.z;

        this.mDisplayController.displayer.transform.localScale = coinScale;
    }
 
    public void SetUp(int id, float searchDist, int maxCD, int attack, AttackType attackType, float rangeFactor, float rangeFactor2, float theHP, int theDef, Element theElement, int theSize,int theCharacterID)
    {
        mCollider = GetComponent<Collider2D>();
        mRigiBody = GetComponent<Rigidbody2D>();

        mElement = theElement;
        mAtkType = attackType;
        mRangeFactor = rangeFactor;
        mRangeFactor2 = rangeFactor2;
        mAtk = attack;
        mCriticalChance = 0.0f;

        // Picks a random starting count between half of maxCD and maxCD. For maxCD 6 it is 3 +
        // (int)(r × 4), which gives 3 to 6 when r lies in [0,1); Awake passes 0.
        remainRound = maxCD / 2 + (int) (mBattleScene.getRandomValue() * (maxCD + 1 - (maxCD / 2)));
        this.maxRemainRound = maxCD;

        mDisplayController = displayController as ChainTowerDisplayControl;

        if (mDisplayController != null) {
            mDisplayController.SetRange(mAtkType, mRangeFactor / this.transform.localScale.x, mRangeFactor2 );
        }

        mDisplayController.UpdateRemainRound(remainRound);

        mDisplayController.SetUp();

        mBattleScene = TempSceneController.GetInstance();

        attackHerosList = new List<BattleObject>();
        
        searchDistance = searchDist;

        tempAttackAnimator.SetUp ();
    }
 
    protected override ObscuredFloat BeforeAttacked(Coins from, ObscuredFloat attackPoint, bool isSuperSkill, Nature.Element element)
    {
        // Damage to the tower passes through unchanged.
        return attackPoint;
    }

    protected override void BeforeKilled()
    {

        base.BeforeKilled();

        AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_die");
    }

    protected override void AfterKilled ()
    { 
    }

    protected override void AfterAttack(int attackCount)
    {
        base.AfterAttack(attackCount);

        // Clears the target list after the base attack bookkeeping.
        attackMonsterList = new List<BattleObject>();
    }

    #region 戰鬥相關
    /// <summary>
    /// The tower does nothing on its own round; it acts only through collisions.
    /// </summary>
    public override void StartSelfRound()
    {
    }

    public IEnumerator ProgressAttack()
    {

        // Set before the first yield so that further collisions during the delay do not start a
        // second attack.
        mStates = BattleProcess.HeroActionStates.ONATTACK;
        mDisplayController.DisplayCanAttack();

        yield return new WaitForSeconds(0.85f);

        attackMonsterList = new List<BattleObject>();

        CheckEnenyInRange();

        // An empty list ends the action without attacking; this includes the early return in a
        // MoveSceneController scene.
        if (attackMonsterList.Count == 0) {
            EndAction ();
        } else {
            int attackCount = attackMonsterList.Count;

            BeforeAttack();
            yield return StartCoroutine(tempAttackAnimator.Gogogo (this, attackMonsterList));
          
            yield return 0;
            // Polls the animator's finish flag once per frame, so AfterAttack runs only after the
            // attack animation reports completion.
            while (!tempAttackAnimator.GetFinishAnimationAttack ()) {
                yield return 0;
            }

            AfterAttack (attackCount);
            EndAction ();
        }

        yield return 0;
    }

    private void EndAction() {
        attackMonsterList = new List<BattleObject>();
        // Returning to ENDACTION lets the next collision trigger an attack.
        mStates = BattleProcess.HeroActionStates.ENDACTION;
        mDisplayController.HideCanAttack();
    }

    private void CheckEnenyInRange () {
        if (mBattleScene as MoveSceneController != null) {
            return;
        }

        attackMonsterList =  new List<BattleObject> ();

        List<Monster> monstersList = mBattleScene.monstersList;

        for (int i = 0; i < monstersList.Count; i++)
        {
            if (!monstersList[i].surival)
                continue;
        
            if (Ranger.CheckInRange (this, monstersList[i])) {
                attackMonsterList.Add (monstersList [i]);
            }
        }
    }

    public override void EndSelfRound()
    {
    }
   
    public void SetRemainRound(int targetRound)
    {
        remainRound = targetRound;
    }
    #endregion

    #region 戰鬥過程相關 動畫

    protected override IEnumerator DieAnim ()
    {
        this.GetComponent<Animation>().Play("MonsterDie");
        AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_die");

        yield return new WaitForSeconds(0.5f);

        // Restores scale, collider and sprite colours before deactivating, so the object is in its
        // default state if it is enabled again.
        this.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
        this.GetComponent<CircleCollider2D>().enabled = true;
        
        displayController.CoinFaceSprite.color = new Color (1, 1, 1, 1);

        this.objectDisplay.GetComponent<SpriteRenderer>().color = new Color (1, 1, 1, 1);

        this.gameObject.SetActive(false);

    }
    #endregion


    #region 事件處理
    override protected void OnCollisionEnter2D(Collision2D coll)
    {

        if (mStates == BattleProcess.HeroActionStates.ENDACTION)
        {
            this.StartCoroutine("ProgressAttack");
        }
    }
    #endregion
}
