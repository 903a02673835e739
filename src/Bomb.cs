/*
 * Implements a passive bomb coin that takes no turn of its own and is armed when it collides with
 * something during the HEROINACTION or MONSTERLOOP round states. SetUp has to run first, because
 * it caches the collider, rigidbody, display controller and battle scene that the later methods
 * use. The explode flag and mStates track its life. bombLock marks in-range objects with
 * TargetLockMe, and ReleaseAllAim clears those marks from every object. ProgressAttack runs the
 * explosion: it gathers targets, plays the effect, damages after a delay, reports BombEnded to the
 * scene and removes the bomb. save and load carry explode, attack and range in a one-element
 * bombData list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Bomb : Coins
{
	/// <summary>
	/// Becomes true once a collision arms the bomb. After that, later collisions return early.
	/// While it is false, bombLock does nothing.
	/// </summary>
	public ObscuredBool explode = false;
	/// <summary>
	/// Moves from NONE, when collisions are ignored, to ONMOVE in BeforeMove, then to ONATTACK when
	/// armed. It becomes ENDACTION after StartEffect, EndAction or load.
	/// </summary>
	public BattleProcess.HeroActionStates mStates;

	/// <summary>
	/// Holds the base displayController cast to BombDisplayControl and is set in SetUp. The dust
	/// and range calls later use it without a null check, so SetUp must run first.
	/// </summary>
	private BombDisplayControl mDisplayController;
	
	public Transform explosionEffect;
	public BombDisplayControl bombDisplayController
	{
		get{return mDisplayController;}
	}
	
	/// <summary>
	/// Stores the element, attack type, both range factors and the attack as an int, and sets
	/// critical chance to 0. It then prepares the range marker and dust particle and sets the
	/// object type to BOMB.
	/// </summary>
	public void SetUp(int theid, ObscuredFloat searchDist, ObscuredInt maxCD, ObscuredInt attack, AttackType attackType, ObscuredFloat rangeFactor,  ObscuredFloat rangeFactor2, ObscuredFloat theHP, ObscuredInt theDef, Nature.Element theElement, ObscuredInt theSize, ObscuredInt theCharacterID)
	{
        mCollider = GetComponent<Collider2D>();

        mRigiBody = GetComponent<Rigidbody2D>();
		mElement = theElement;
		
		mAtkType = attackType;
		mRangeFactor = rangeFactor;
		mRangeFactor2 = rangeFactor2;
		this.mAtk = (int)attack;
		this.mCriticalChance = 0.0f;
        
		mDisplayController = displayController as BombDisplayControl;

		if (mDisplayController != null)
		{
			// The marker is parented under this bomb's display, so its size is scaled by the
			// bomb's scale. Dividing by localScale.x cancels that: rangeFactor 3 at scale 1.5
			// gives a local 2, which draws as 3.
			mDisplayController.SetRange(mAtkType, (float)mRangeFactor / transform.localScale.x, (float)mRangeFactor2);
			mDisplayController.SetUp(SceneResources.GetInstance().GetMovingParticle());
		}
		
		mBattleScene = TempSceneController.GetInstance();
		mSizeFriction = 1f;
        MoveFrictionTrace();
		battleObjectType = BattleObject.BattleObjectType.BOMB;
	}
	
	/// <summary>
	/// Incoming attack points pass through unchanged.
	/// </summary>
	protected override ObscuredFloat BeforeAttacked(Coins from, ObscuredFloat attackPoint, bool isSuperSkill, Nature.Element element)
	{
		return attackPoint;
	}

	protected override void BeforeKilled()
	{
		base.BeforeKilled();
	}

	/// <summary>
	/// Overrides the base with an empty body, so no base after-kill step runs for a bomb.
	/// </summary>
	protected override void AfterKilled()
	{
	}
	
	protected override void AfterAttack(int attackCount)
	{
		base.AfterAttack(attackCount);
		// Runs after the base handling so the scene hears the bomb has finished only once the
		// attack is complete.
		mBattleScene.BombEnded();
		
	}
	
	/// <summary>
	/// Empty: the bomb does nothing on its own round, and its explosion runs through
	/// ProgressAttack.
	/// </summary>
	public override void StartSelfRound()
	{
		
	}
	
	/// <summary>
	/// The target list and attackCount are fixed at the start. The rest follows a timeline: visuals
	/// appear right after the camera step, damage lands 1 s later, locks are released at 2 s, and
	/// AfterAttack runs at 2.5 s, followed by EndAction.
	/// </summary>
	public IEnumerator ProgressAttack()
	{
		BeforeAttack();
        List<BattleObject> attackList = FindEnemyInRange();
        int attackCount = attackList.Count;
		if (attackList.Count > 0)
        {
			// objectAttack returns a duration in seconds, and the coroutine waits that long. It
			// only does so when something is in range; otherwise the bomb is just removed as a
			// camera target.
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().objectAttack(this, attackList));
		}
        else
        {
			BattleFieldCamera.getInstance().removeTarget(this);
		}
		
		objectDisplay.gameObject.SetActive(false);
		explosionEffect.gameObject.SetActive(true);
		
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Status/Wind and Bomb/bomb");
		
		// The damage coroutine is started rather than yielded, so its 1 s delay runs inside the 2
		// s wait that follows.
		StartCoroutine(DamageObject(1.0f, attackList));
		yield return new WaitForSeconds(2.0f);
		mDisplayController.HideCanAttack();
        ReleaseAllAim();
		yield return new WaitForSeconds(0.5f);
		
        AfterAttack(attackCount);
		
        EndAction();
        yield return 0;
	}
    
    /// <summary>
    /// Sets ENDACTION and then unregisters the bomb from the camera, the props controller and the
    /// scene. The scene's destoryBomb call comes last.
    /// </summary>
    private void EndAction()
    {
		mStates = BattleProcess.HeroActionStates.ENDACTION;
		BattleFieldCamera.getInstance().removeTarget(this);
		PropsController.getInstance().coinsDie(this);
		
		TempSceneController.GetInstance().destoryBomb(this);
    }
	
	/// <summary>
	/// Collects every non-null, surviving, active coin that Ranger places in range, heroes and
	/// monsters alike. Returns an empty list when none qualify.
	/// </summary>
	protected List<BattleObject> FindEnemyInRange()
	{
		List<BattleObject> candidate = new List<BattleObject>();
		
		List<BattleObject> battleObjects = mBattleScene.getAllActiveCoins();
		
		foreach(BattleObject battleObject in battleObjects)
		{
			if(battleObject == null)
				continue;

			if(!battleObject.surival)
				continue;
			
			if(!battleObject.gameObject.activeSelf)
				continue;

			if(Ranger.CheckInRange(this, battleObject))
		    {
		        candidate.Add(battleObject);
		    }
		}
		return candidate;
	}
    
    /// <summary>
    /// Applies the same null, survival, active and Ranger checks as FindEnemyInRange, but to one
    /// object. bombLock uses it.
    /// </summary>
    protected ObscuredBool CheckEnemyInRange(BattleObject obj)
    {
        if(obj == null)
				return false;

        if(!obj.surival)
            return false;

        if(!obj.gameObject.activeSelf)
            return false;

        if(Ranger.CheckInRange(this, obj))
        {
            return true;
        }
        return false;
    }
	
	public override void EndSelfRound()
	{
	}
	
	/// <summary>
	/// Plays the die animation and sound. After 0.5 s it resets the scale to 1, re-enables the
	/// circle collider and sets both sprites to opaque white before deactivating the object.
	/// </summary>
	protected override IEnumerator DieAnim()
	{
		GetComponent<Animation>().Play("MonsterDie");
		
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_die");
        
		yield return new WaitForSeconds(0.5f);
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		GetComponent<CircleCollider2D>().enabled = true;
		displayController.CoinFaceSprite.color = new Color(1,1,1,1);
		objectDisplay.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Base collision handling always runs. The bomb is armed only if it has not already exploded,
	/// its state is not NONE, the scene is not spawning a bomb, and the round is HEROINACTION or
	/// MONSTERLOOP.
	/// </summary>
	protected override void OnCollisionEnter2D(Collision2D coll)
	{
		base.OnCollisionEnter2D(coll);
		
		if(explode)
			return;
		if(mStates == BattleProcess.HeroActionStates.NONE)
			return;
		if(mBattleScene.spawnBomb)
			return;
		
		if(mBattleScene.roundState != BattleProcess.RoundStates.HEROINACTION && mBattleScene.roundState != BattleProcess.RoundStates.MONSTERLOOP)
			return;

		if(mBattleScene.roundState == BattleProcess.RoundStates.HEROINACTION || mBattleScene.roundState == BattleProcess.RoundStates.MONSTERLOOP)
		{
			explode = true;
			
			// The ONATTACK check keeps the can-attack indicator from being shown twice.
			if(explode &&  mStates != BattleProcess.HeroActionStates.ONATTACK)
			{
				mStates = BattleProcess.HeroActionStates.ONATTACK;
				
				mDisplayController.DisplayCanAttack();
			}
		}
	}
	
	protected override void BeforeMove()
	{
		base.BeforeMove();
		
		// Leaving NONE here also makes later collisions able to arm the bomb.
		mStates = BattleProcess.HeroActionStates.ONMOVE;
	}


    protected override void OnMove()
    {
        base.OnMove();
    }

    protected override void OnMoved()
    {
        base.OnMoved();
    }

	protected override void AfterMove()
	{
        mDisplayController.StopDust();
        base.AfterMove();
        // Runs after the base handling, once movement has finished.
        CheckInLava();
	}

	protected override void CallMoved()
	{
        // Dust starts before the base moved handling and stops again in AfterMove or AfterMoved.
        mDisplayController.StartDust();
		base.CallMoved();
	}

    protected override void AfterMoved()
    {
        base.AfterMoved();
        mDisplayController.StopDust();
    }
	
	/// <summary>
	/// Builds and plays a legacy clip at runtime for the spawn pop-in. Scale stays at 0 for 0.35 s.
	/// x then reaches 0.6 at 0.65 s, 0.72 at 0.75 s and 0.6 at 0.85 s, while y goes 0.72, 0.54,
	/// then 0.6.
	/// </summary>
	public IEnumerator StartEffect()
	{
		float STARTEFFECTDELAY = 0.35f;
		float STARTEFFECTTIME = 0.5f;
		Animation animation = objectDisplay.GetComponent<Animation>();
		float fromScaleX = objectDisplay.localScale.x;
		float fromScaleY = objectDisplay.localScale.y;
		float fromScaleZ = objectDisplay.localScale.z;
		fromScaleX = 0.6f;
		fromScaleY = 0.6f;
		fromScaleZ = 1;
        
		AnimationCurve curveScaleX = new AnimationCurve();
		AnimationCurve curveScaleY = new AnimationCurve();
		AnimationCurve curveScaleZ = new AnimationCurve();
		curveScaleX.AddKey (0.0f,0.0f);
		curveScaleX.AddKey (STARTEFFECTDELAY,0.0f);
		curveScaleX.AddKey (STARTEFFECTDELAY + STARTEFFECTTIME*0.6f,fromScaleX);
		curveScaleX.AddKey (STARTEFFECTDELAY + STARTEFFECTTIME*0.8f,fromScaleX*1.2f);
		curveScaleX.AddKey (STARTEFFECTDELAY + STARTEFFECTTIME,fromScaleX);
		
		curveScaleY.AddKey (0.0f,0.0f);
		curveScaleY.AddKey (STARTEFFECTDELAY,0.0f);
		curveScaleY.AddKey (STARTEFFECTDELAY + STARTEFFECTTIME*0.6f,fromScaleY*1.2f);
		curveScaleY.AddKey (STARTEFFECTDELAY + STARTEFFECTTIME*0.8f,fromScaleY*0.9f);
		curveScaleY.AddKey (STARTEFFECTDELAY + STARTEFFECTTIME,fromScaleY);

		curveScaleZ.AddKey (0.0f,fromScaleZ);
		curveScaleZ.AddKey (STARTEFFECTDELAY,fromScaleZ);
		curveScaleZ.AddKey (STARTEFFECTDELAY + STARTEFFECTTIME,fromScaleZ);
		
		AnimationClip clip = new AnimationClip();
		clip.legacy = true;
		clip.SetCurve ("",typeof(RectTransform),"localScale.x",curveScaleX);
		clip.SetCurve ("",typeof(RectTransform),"localScale.y",curveScaleY);
		clip.SetCurve ("",typeof(RectTransform),"localScale.z",curveScaleX);
		animation.AddClip(clip, "anim");
		animation.Play("anim");
		
        BattleFieldUICamera.GetInstance().PlayBombSpawnEffect(new Vector2(transform.position.x, transform.position.y));
		
		// Waits the full 0.85 s curve before marking the bomb ENDACTION.
		yield return new WaitForSeconds(STARTEFFECTDELAY + STARTEFFECTTIME);
		mStates = BattleProcess.HeroActionStates.ENDACTION;
		
		yield break;
	}


	/// <summary>
	/// After the delay, each listed object is re-checked, because it may have died or been disabled
	/// since the list was built. Surviving enabled objects take the bomb's attack as direct damage.
	/// Bosses also have their skill stopped, and hits on heroes and on monsters are counted in
	/// separate stats.
	/// </summary>
	protected IEnumerator DamageObject(float delayTime, List<BattleObject> attackList)
	{
		yield return new WaitForSeconds(delayTime);
		
		foreach(BattleObject obj in attackList)
		{
			if(obj.surival && obj.enabled)
			{
				obj.DirectDamage((float) attack, true, DamageText.DamageType.NORMAL);
				if(obj is Boss)
                {
                    var boss = obj as Boss;
					StartCoroutine(boss.StopSkill());
				}
				if(obj is Heros)
				{
					StatisticController.GetInstance().AddToBattleStat(BattleStatName.Bomb_Hit,1);
				}
				if(obj is Monster)
                {
					StatisticController.GetInstance().AddToBattleStat(BattleStatName.Bomb_Hit_Monster,1);
				}
			}
		}
	}
	
	/// <summary>
	/// Unlocks this bomb from every non-null active coin, whether or not it is in range.
	/// </summary>
	private void ReleaseAllAim()
	{
		List<BattleObject> battleObjects = mBattleScene.getAllActiveCoins();
		foreach(BattleObject battleObject in battleObjects)
		{
			if(battleObject != null)
            {
				battleObject.TargetUnlockMe(this);
			}
		}
	}
	
	
	/// <summary>
	/// Works only while the bomb is armed and in ONATTACK. Eligible in-range objects lock onto the
	/// bomb and every other object unlocks, so calling it again after movement refreshes the set.
	/// </summary>
	public void bombLock()
	{
		if(!explode)
			return;
		
		if(mStates != BattleProcess.HeroActionStates.ONATTACK)
			return;
		
		List<BattleObject> battleObjects = mBattleScene.getAllActiveCoins();
		
		foreach(BattleObject battleObject in battleObjects)
		{
            if(battleObject == null)
                continue;

            ObscuredBool inRange = CheckEnemyInRange(battleObject);

            if(battleObject.enabled && battleObject.gameObject.activeSelf && battleObject.surival && inRange)
            {
                battleObject.TargetLockMe(this);
            }
            else
            {
                if(!(battleObject.enabled && battleObject.gameObject.activeSelf && battleObject.surival && inRange))
                {
                    battleObject.TargetUnlockMe(this);
                }
			}
		}
	}
	
	/// <summary>
	/// Starts the dust and moves the bomb directly, without calling the base knock-back.
	/// </summary>
	public override void KnockedBack(Vector2 direction, ObscuredFloat force)
	{
		mDisplayController.StartDust();
		ToMove(direction, force, false);
	}
    
    /// <summary>
    /// Adds a single BombData entry, and load reads it back from index 0.
    /// </summary>
    public override BattleObjectData save()
    {
        var obj = base.save();
		obj.bombData = new List<BombData>();
        obj.bombData.Add(new BombData());
		obj.bombData[0].explode = explode;
		obj.bombData[0].bombAtk = mAtk;
		obj.bombData[0].bombRange = rangeFactor;
        return obj;
    }

    public override void load(BattleObjectData data)
    {
        base.load(data);
		explode = data.bombData[0].explode;
		mAtk = data.bombData[0].bombAtk;
		// Restores attack and range from the entry before the state is set to ENDACTION.
		mRangeFactor = data.bombData[0].bombRange;
		
		mStates = BattleProcess.HeroActionStates.ENDACTION;
		
		bombLock();
    }
}
