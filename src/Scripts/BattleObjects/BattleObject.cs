using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Everything that stands on the battlefield (heroes, monsters, bombs, props):
/// hp, size and friction, the damage / heal / kill / revive pipeline, target locks and save/load.
/// </summary>
public class BattleObject : CommonObject
{
	public enum BattleObjectType
	{
		HERO,
		HERO_NPC,
		MONSTER,
		BOSS,
		SUMMON,
		GHOST,
		PROPS,
		BOMB,
	}

	public BattleObjectType battleObjectType;
	public Transform objectDisplay;
	public HpBar HpBar;

	[System.NonSerialized]
	public TempSceneController mBattleScene;

	protected Collider2D mCollider;
	protected Rigidbody2D mRigiBody;

	protected ObscuredInt mId;
	public ObscuredFloat mHP;
	protected ObscuredFloat mMaxHP;
	protected ObscuredFloat mDef;
	protected Nature.Element mElement;

	public ObscuredFloat mSize;
	protected ObscuredInt mCSize;
	public ObscuredFloat mMass = 1f;
	protected ObscuredFloat mSizeFriction = 1f;
	public ObscuredFloat mCoinStatuFriction = 0f;
	protected ObscuredFloat mCurrentFriction = 0f;

	protected ObscuredBool mSurival = true;
	public ObscuredVector3 mWhereIDied;

	public bool inAim;
	public bool lockStatus;
	public bool lockStatus2;
	public bool moving;
	public int roundComboCount;
	protected float roundAccumulateDamage;

	protected List<BattleObject> lockers = new List<BattleObject>();

	public ObscuredInt id
	{
		get { return mId; }
		set { mId = value; }
	}
	public ObscuredFloat hP
	{
		get { return mHP; }
	}
	public virtual ObscuredFloat maxHP
	{
		get { return mMaxHP; }
	}
	public virtual ObscuredFloat defence
	{
		get { return mDef; }
	}
	public Nature.Element element
	{
		get { return mElement; }
	}
	public ObscuredInt cSize
	{
		get { return mCSize; }
	}
	public ObscuredFloat coinSize
	{
		get { return mSize; }
	}
	public bool surival
	{
		get { return mSurival; }
	}
	public BattleObject battleObject
	{
		get { return this; }
	}
	public AttackEffectController attackEffectController
	{
		get { return AttackEffectController.getInstance(); }
	}

	protected virtual void Awake()
	{
		mBattleScene = TempSceneController.GetInstance();
		mCollider = GetComponent<Collider2D>();
		mRigiBody = GetComponent<Rigidbody2D>();
		setBattleObjectType();
	}

	protected virtual void setBattleObjectType()
	{
	}

	#region setup
	protected void SetUp(int theid, ObscuredFloat theHP, ObscuredInt theDef, Nature.Element theElement, ObscuredInt theSize)
	{
		if (mBattleScene == null)
		{
			mBattleScene = TempSceneController.GetInstance();
		}
		if (mCollider == null)
		{
			mCollider = GetComponent<Collider2D>();
		}
		if (mRigiBody == null)
		{
			mRigiBody = GetComponent<Rigidbody2D>();
		}
		mId = theid;
		mMaxHP = theHP;
		mHP = theHP;
		mDef = (int)theDef;
		mElement = theElement;
		mSurival = true;
		mCSize = theSize;
		mSize = BattleDefine.GetCoinSizeFactor((BattleDefine.CoinSize)(int)theSize);
		mSizeFriction = BattleDefine.GetCoinSizeFriction((BattleDefine.CoinSize)(int)theSize);
		// Mass is the square of the size factor, halved: a factor of 2 gives mass 2, and a factor
		// of 1 gives 0.5.
		SetMass(mSize * mSize / 2f);
	}

	public void SetMass(float mass)
	{
		mMass = mass;
		if (mRigiBody != null)
		{
			mRigiBody.mass = mass;
		}
	}

	public virtual void setPosition(float x, float y)
	{
		transform.position = new Vector3(x, y, transform.position.z);
		updateZ();
	}

	public void updateZ()
	{
		Vector3 pos = transform.position;
		if (TempSceneController.GetInstance() != null)
		{
			pos.z = TempSceneController.GetInstance().GetDepth(pos);
		}
		transform.position = pos;
	}
	#endregion

	#region friction
	/// <summary>The drag of the ground under the object (tile friction times its size, plus statuses).</summary>
	public void MoveFrictionTrace()
	{
		if (mRigiBody == null)
		{
			return;
		}
		float tileFriction = 0;
		TempSceneController scene = TempSceneController.GetInstance();
		if (scene != null && scene.mTileMap != null)
		{
			int tileId = scene.mTileMap.GetTileIdAtPositionForSolreDex(transform.position);
			tk2dRuntime.TileMap.TileInfo info = scene.mTileMap.GetTileInfoForTileId(tileId);
			if (info != null)
			{
				tileFriction = StageDataLoader.GetInstance().GetFrictionByTileType(info.type);
			}
		}
		// Status friction may be negative and is added after the tile scaling; the sum is floored
		// at 0. Tile 2, size friction 0.5 and status -1.5 give -0.5, which is stored as 0.
		float friction = tileFriction * mSizeFriction + mCoinStatuFriction;
		if (friction < 0)
		{
			friction = 0;
		}
		mCurrentFriction = friction;
		mRigiBody.drag = friction;
	}
	#endregion

	#region move
	protected virtual void OnCollisionEnter2D(Collision2D coll)
	{
		OnColiEffect(coll);
		// Every collision runs the effect hook, but only hitting another battle object starts
		// movement tracking.
		if (coll.gameObject.GetComponent<BattleObject>() != null)
		{
			CallMoved();
		}
	}

	protected virtual void OnColiEffect(Collision2D coll)
	{
	}

	public virtual void KnockedBack(Vector2 direction, ObscuredFloat force)
	{
		if (mRigiBody == null)
		{
			return;
		}
		mRigiBody.velocity = direction * (float)force;
		CallMoved();
	}

	/// <summary>A force was put on the body: follow it until it stops.</summary>
	public void KnockBacked()
	{
		CallMoved();
	}

	/// <summary>Called when something else set the object moving: follows it until it stops.</summary>
	protected virtual void CallMoved()
	{
		// moving stops a second tracker from starting. Unity cannot start a coroutine on an
		// inactive object.
		if (!moving && gameObject.activeInHierarchy)
		{
			StartCoroutine(_Moved());
		}
	}

	private IEnumerator _Moved()
	{
		moving = true;
		yield return new WaitForFixedUpdate();
		// Polls once per physics step until the speed is exactly zero, then runs AfterMoved. Drag
		// must bring the body to rest for the loop to end.
		while (mRigiBody != null && mRigiBody.velocity.magnitude != 0)
		{
			OnMoved();
			yield return new WaitForFixedUpdate();
		}
		moving = false;
		AfterMoved();
	}

	protected virtual void OnMoved()
	{
		MoveFrictionTrace();
		updateZ();
	}

	protected virtual void AfterMoved()
	{
		updateZ();
	}

	protected virtual void OnDisable()
	{
		// Deactivating stops the tracking coroutine before it reaches its end. The flag is cleared
		// here, or CallMoved would never start tracking again.
		moving = false;
	}
	#endregion

	#region target lock
	public void TargetLockMe(BattleObject locker)
	{
		if (!lockers.Contains(locker))
		{
			lockers.Add(locker);
		}
		lockStatus = true;
		if (locker is Heros)
		{
			lockStatus2 = true;
		}
	}

	/// <summary>
	/// Both flags are recomputed from the remaining lockers; lockStatus2 stays set while any hero
	/// still locks the object.
	/// </summary>
	public void TargetUnlockMe(BattleObject locker)
	{
		lockers.Remove(locker);
		lockStatus = lockers.Count > 0;
		lockStatus2 = lockers.Exists(l => l is Heros);
	}
	#endregion

	#region damage
	/// <summary>A hit from a coin: before-attacked hooks, the damage, the hurt or block reaction, after-attacked hooks.</summary>
	public virtual int Attacked(Coins from, float attackPoint, bool isCri = false, bool isBlock = false, bool countCombo = true)
	{
		// Hp is read before the damage so AfterAttacked can compare it with what remains.
		float fromHp = hP;
		Nature.Element fromElement = from != null ? from.element : Nature.Element.NO;
		ObscuredFloat point = BeforeAttacked(from, attackPoint, false, fromElement);
		int damage = Damage(point, DamageTypeOf(isCri, isBlock), fromElement, from, countCombo, false);
		if (isBlock)
		{
			OnBlocked(isCri);
		}
		else
		{
			OnAttacked(from, isCri, isBlock);
		}
		AfterAttacked(from, damage, fromHp);
		return damage;
	}

	/// <summary>A hit with no attacker behind it (passives, bombs, field hazards).</summary>
	public virtual void Attacked(Nature.Element element, ObscuredFloat attackPoint, bool isCri = false, bool isBlock = false, bool countCombo = true)
	{
		Damage(attackPoint, DamageTypeOf(isCri, isBlock), element, null, countCombo, false);
		if (isBlock)
		{
			OnBlocked(isCri);
		}
		else
		{
			OnAttacked(null, isCri, isBlock);
		}
		AfterAttacked();
	}

	/// <summary>A hit from a super skill: the skill's element, optionally fixed damage, optionally without the hurt reaction.</summary>
	public virtual int Attacked_SuperSkill(Nature.Element element, Coins from, float attackPoint, bool isCri, bool isBlock, bool countCombo, bool fixDamage, bool reaction)
	{
		float fromHp = hP;
		// Fixed damage skips BeforeAttacked and with it the status hooks. Without reaction neither
		// OnBlocked nor OnAttacked runs, but AfterAttacked still does.
		ObscuredFloat point = fixDamage ? (ObscuredFloat)attackPoint : BeforeAttacked(from, attackPoint, true, element);
		int damage = Damage(point, DamageTypeOf(isCri, isBlock), element, from, countCombo, fixDamage);
		if (reaction)
		{
			if (isBlock)
			{
				OnBlocked(isCri);
			}
			else
			{
				OnAttacked(from, isCri, isBlock);
			}
		}
		AfterAttacked(from, damage, fromHp);
		return damage;
	}

	/// <summary>
	/// A critical hit that is not blocked shows as NORMAL; only blocked hits carry the critical
	/// flag into the text.
	/// </summary>
	private static DamageText.DamageType DamageTypeOf(bool isCri, bool isBlock)
	{
		if (isBlock)
		{
			return isCri ? DamageText.DamageType.BLOCKCRI : DamageText.DamageType.BLOCK;
		}
		return DamageText.DamageType.NORMAL;
	}

	protected virtual ObscuredFloat BeforeAttacked(Coins from, ObscuredFloat attackPoint, bool isSuperSkill, Nature.Element element)
	{
		if (this is Coins)
		{
			List<CoinsStatus> statusList = (this as Coins).statusList;
			if (statusList != null)
			{
				for (int i = 0; i < statusList.Count; i++)
				{
					// Statuses run in list order, each getting the previous one's output, so their
					// order changes the result.
					attackPoint = statusList[i].OnBeforeAttacked(from, attackPoint);
				}
			}
		}
		return attackPoint;
	}

	protected virtual void OnAttacked(Coins from, bool isCri, bool isBlock)
	{
	}

	protected virtual void OnBlocked(bool isCri)
	{
	}

	protected virtual void AfterAttacked(Coins from, float damage, float fromHp)
	{
	}

	protected virtual void AfterAttacked()
	{
		if (mHP <= 0)
		{
			mHP = 0;
		}
	}

	public virtual ObscuredInt Damage(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NORMAL, Nature.Element element = Nature.Element.NO, Coins from = null, bool countCombo = true, bool fixDamage = false)
	{
		return _Damage(attackPoint, damageType, element, from, countCombo, fixDamage);
	}

	/// <summary>Takes the hp off, shows the number and keeps the round's total for the combo damage.</summary>
	public virtual ObscuredInt _Damage(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NORMAL, Nature.Element fromElement = Nature.Element.NO, Coins from = null, bool countCombo = true, bool ignoreStatus = false)
	{
		// The float is truncated toward zero, so 12.9 deals 12. Negatives become 0 before
		// beforeDamage sees the value, and hp never drops below 0.
		int damage = (int)(float)attackPoint;
		if (damage < 0)
		{
			damage = 0;
		}
		beforeDamage(damage);
		mHP = (float)mHP - damage;
		if (mHP < 0)
		{
			mHP = 0;
		}
		if (countCombo)
		{
			roundAccumulateDamage += damage;
		}
		if (damageType != DamageText.DamageType.NONE)
		{
			attackEffectController.DisplayDamage(transform.position, damage, fromElement, damageType, 0, string.Empty);
		}
		if (HpBar != null)
		{
			HpBar.UpdateHpBar(this);
		}
		return damage;
	}

	/// <summary>Damage a prop deals (cannons, magic circles).</summary>
	public virtual ObscuredInt PropsDamage(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NORMAL_ATTACK, Nature.Element element = Nature.Element.NO, Props from = null, bool countCombo = true, bool ignoreStatus = false)
	{
		return _Damage(attackPoint, damageType, element, null, countCombo, ignoreStatus);
	}

	/// <summary>Told each damage before it is taken (bosses count what they take).</summary>
	public virtual void beforeDamage(int damage)
	{
	}

	/// <summary>Damage that ignores defence and statuses (self damage, explosions); returns what was dealt.</summary>
	public virtual float DirectDamage(float attackPoint, bool gainSp = true, DamageText.DamageType damageType = DamageText.DamageType.NORMAL)
	{
		Damage(attackPoint, damageType, Nature.Element.NO, null, true, true);
		AfterAttacked();
		return attackPoint;
	}

	public virtual void Heal(float healPoint, bool showHealText = true)
	{
		if (!surival)
		{
			return;
		}
		float newHp = (float)mHP + healPoint;
		// 90 hp of 100, healed by 30, ends at 100.
		if (newHp > maxHP)
		{
			newHp = maxHP;
		}
		mHP = newHp;
		if (showHealText && healPoint > 0)
		{
			attackEffectController.playHealText(this, healPoint);
		}
		if (HpBar != null)
		{
			HpBar.UpdateHpBar(this);
		}
	}

	public void ClearAccumulateDamage()
	{
		roundAccumulateDamage = 0;
	}

	/// <summary>A target hit this round takes combo damage once the combo reaches 2.</summary>
	public bool willApplyComboDamage(int combo)
	{
		// roundAccumulateDamage only grows from hits made with countCombo, so a target hit only by
		// other damage takes no combo damage.
		return combo >= 2 && surival && roundAccumulateDamage > 0;
	}

	protected float comboDamageRadius(int combo)
	{
		// A coinSize of 2 at combo 4 gives 0.5 + 0.4 = 0.9.
		return (float)coinSize / 4f + combo * 0.1f;
	}

	public void comboDamage(List<BattleObject> targetList, int combo)
	{
		// Combo damage is the round's total times combo over 100, times the scene's first
		// comboDamage factor if there is one. 500 taken at combo 4 gives 20, and 30 with a factor
		// of 1.5.
		float damage = roundAccumulateDamage * combo / 100f;
		if (mBattleScene != null && mBattleScene.comboDamage != null && mBattleScene.comboDamage.Count > 0)
		{
			damage *= mBattleScene.comboDamage[0];
		}
		float radius = comboDamageRadius(combo);
		foreach (BattleObject target in targetList)
		{
			if (target == null || !target.surival || !target.gameObject.activeSelf)
			{
				continue;
			}
			float distance = Vector2.Distance(transform.position, target.transform.position);
			// The object itself is always hit; others are hit if the distance to their centre
			// minus a quarter of their size is within the radius. countCombo is false, so this
			// damage does not add to any round total.
			if (target == this || distance - (float)target.coinSize / 4f <= radius)
			{
				target.Damage(damage, DamageText.DamageType.DAMAGE, Nature.Element.NO, null, false, true);
			}
		}
	}

	public void showComboDamageRange(int combo)
	{
		Transform range = transform.Find("ComboDamageRange");
		if (range == null)
		{
			range = SceneResources.GetInstance().GetRange(Coins.AttackType.MAGE);
			range.name = "ComboDamageRange";
			range.SetParent(transform);
			range.localPosition = new Vector3(0, 0, -1);
		}
		// The shape is scaled to the diameter, twice the radius used for hits.
		float scale = comboDamageRadius(combo) * 2f;
		range.localScale = new Vector3(scale, scale, 1);
		range.gameObject.SetActive(true);
	}

	public void hideComboDamageRange()
	{
		Transform range = transform.Find("ComboDamageRange");
		if (range != null)
		{
			range.gameObject.SetActive(false);
		}
	}

	public virtual ObscuredBool isBlock()
	{
		return false;
	}
	#endregion

	#region kill & revive
	public virtual bool isDie()
	{
		// Hp at 0 counts as dead even before Killed has cleared surival.
		return !surival || mHP <= 0;
	}

	public bool CheckKilled()
	{
		return mHP <= 0;
	}

	public void Killed()
	{
		// BeforeKilled clears surival, so a second call returns here and the kill hooks run only
		// once.
		if (!surival)
		{
			return;
		}
		BeforeKilled();
		AfterKilled();
	}

	public virtual bool forceKill()
	{
		if (!surival)
		{
			return false;
		}
		mHP = 0;
		if (HpBar != null)
		{
			HpBar.UpdateHpBar(this);
		}
		Killed();
		return true;
	}

	protected virtual void BeforeKilled()
	{
		mSurival = false;
		mWhereIDied = transform.position;
	}

	protected virtual void AfterKilled()
	{
		if (mRigiBody != null)
		{
			mRigiBody.velocity = Vector2.zero;
		}
		moving = false;
	}

	protected virtual IEnumerator DieAnim()
	{
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}

	/// <summary>Back to life, on the field again, with the given hp (0: half the max hp).</summary>
	public virtual void Revive(float hp)
	{
		gameObject.SetActive(true);
		mSurival = true;
		// Hp of 0 or less means half the max, so a max of 300 gives 150. Larger values are capped
		// at the max.
		mHP = hp > 0 ? hp : (float)maxHP * 0.5f;
		if (mHP > maxHP)
		{
			mHP = maxHP;
		}
		// Cleared so that damage taken before death cannot trigger combo damage after the revive.
		roundAccumulateDamage = 0;
		if (mCollider != null)
		{
			mCollider.enabled = true;
		}
		if (HpBar != null)
		{
			HpBar.gameObject.SetActive(true);
			HpBar.UpdateHpBarWithoutAnim(this);
		}
		playReviveSound();
	}

	protected virtual void playReviveSound()
	{
	}
	#endregion

	#region save
	/// <summary>
	/// Z, size, max hp and defence are not stored; load keeps them from the existing object and
	/// recomputes z. The id is what the scene's load matches monsters by.
	/// </summary>
	public virtual BattleObjectData save()
	{
		BattleObjectData data = new BattleObjectData();
		data.active = gameObject.activeSelf;
		data.x = transform.position.x;
		data.y = transform.position.y;
		data.sx = transform.localScale.x;
		data.sy = transform.localScale.y;
		Vector3 died = mWhereIDied;
		data.mWhereIDiedX = died.x;
		data.mWhereIDiedY = died.y;
		data.mWhereIDiedZ = died.z;
		data.mHP = mHP;
		data.mSurival = mSurival;
		data.mCoinStatuFriction = mCoinStatuFriction;
		data.lockStatus = lockStatus;
		data.lockStatus2 = lockStatus2;
		data.inAim = inAim;
		data.id = mId;
		return data;
	}

	public virtual void load(BattleObjectData data)
	{
		gameObject.SetActive(data.active);
		transform.position = new Vector3(data.x, data.y, transform.position.z);
		transform.localScale = new Vector3(data.sx, data.sy, transform.localScale.z);
		mWhereIDied = new Vector3(data.mWhereIDiedX, data.mWhereIDiedY, data.mWhereIDiedZ);
		mHP = data.mHP;
		mSurival = data.mSurival;
		mCoinStatuFriction = data.mCoinStatuFriction;
		// The lockers list is not saved. After loading, the flags stand alone until the next
		// unlock recomputes them from the list.
		lockStatus = data.lockStatus;
		lockStatus2 = data.lockStatus2;
		inAim = data.inAim;
		mId = data.id;
		updateZ();
		if (HpBar != null)
		{
			HpBar.UpdateHpBarWithoutAnim(this);
		}
	}
	#endregion
}
