/*
 * Defines battle status effects that attach to a Coins owner and change it through hook methods
 * the battle calls at round, action, attack and heal points. A status is built either with its
 * owner, values and duration, or from saved CoinsStatusData through a restore constructor that
 * calls load and then sets the owner. OnInstall plays the effect and adjusts owner fields, and
 * OnUninstall reverses those changes. Round hooks call UpdateStatus, which counts mRemain down and
 * asks the owner to remove the status. Each subclass's save/load pair stores its own values in the
 * shared f1, f2, i1, b1, b2, element, race and attackType slots.
 */
using UnityEngine;
//Coin status file.
public class CoinsStatus
{
	#region Status //recommand not to change sequence, before opening , be sure if there are any activity record on status like 'archives, or daily mission'.
	/// <summary>
	/// Statistics use the integer value of each entry as a key, and save copies mStatus into
	/// CoinsStatusData, so reordering entries would shift the meaning of recorded and saved values.
	/// </summary>
	public enum status //past value avoid to deleting other status, rather then set as 'no'
	{
		no = 0,				//0
		Posion,				//1
		Stunned,			//2
		Stopped,			//3
		AtkUp,				//4
		AtkDown,			//5
		DefUp,				//6
		DefDown,			//7
		FlowerPowder,		//8
		Bug,				//9
		ElementDamageDown,  //10
		ElementNoDamage,    //11
		Stopped_Dark,       //12
		Stopped_Light,      //13
		Frozen,             //14
		Fire,               //15
		AttackTypeDamageDown,		    //16
		RaceDamageDown,		//17
		CriUp,				//18
		Marking,				//19
		Confusion,				//20
		Bleeding,					//21
		MissAttack,					//22
		SkipSkill,					//23
		AttackNoDamage,				//24
		heartControl,					//25
		HealSuckDown,					//26
		Taunt,					//27
		BossStunned,                //28
        SoulLink,                    //29
        RecUp,                      //30
        Immunity,                    //31
		Count						//32
	}
	#endregion
	
	/// <summary>
	/// The Coins the status is attached to. Restore constructors set it after load, because
	/// CoinsStatusData carries no owner.
	/// </summary>
	protected Coins mMaster;
	/// <summary>
	/// Ticks left before UpdateStatus removes the status. A value of -1 means it never expires
	/// through UpdateStatus.
	/// </summary>
	protected int mRemain;
	protected status mStatus;
	/// <summary>
	/// Only copied by save and load here.
	/// </summary>
	public int soullinkadder;
	/// <summary>
	/// Saved with the status. MonsterStatusMarking uses it as its stack count, from 1 to 4.
	/// </summary>
	public int level;//level of status, maybe not use.
	/// <summary>
	/// Handle returned by PlayStatusEffect. OnUninstall passes it back to RemoveStatusEffect, so
	/// overrides that replace OnInstall still assign it.
	/// </summary>
	public Transform effect;
	 
	public CoinsStatus() {

	}

	/// <summary>
	/// Replays only the visual effect, without recording the statistic that OnInstall records.
	/// </summary>
	public virtual void Addeffect()
	{
		effect = AttackEffectController.getInstance().PlayStatusEffect(mStatus, mMaster, Nature.Element.NO);

	}
	/// <summary>
	/// Starts the visual effect. When the owner is a Heros, it also counts one ADD_STATUS battle
	/// statistic under the status's integer value.
	/// </summary>
	public virtual void OnInstall()
	{
		effect = AttackEffectController.getInstance().PlayStatusEffect(mStatus, mMaster, Nature.Element.NO);
		if (mMaster is Heros)
		{
			StatisticController.GetInstance().AddToBattleStatSub(BattleStatName.ADD_STATUS, (int)mStatus, 1);
		}
	}

	/// <summary>
	/// Removes only the visual. Subclasses undo their field changes after calling this.
	/// </summary>
	public virtual void OnUninstall()
	{
		AttackEffectController.getInstance().RemoveStatusEffect(effect);
	}
	public virtual void OnStartRound()
	{

	}

	public virtual void OnEndRound()
	{

	}


	public virtual void OnStartSelfRound()
	{

	}

	public virtual void OnEndSelfRound()
	{

	}

	public virtual void OnEndHeroRound()
	{

	}

	public virtual void OnEndMonsterRound()
	{

	}

	public virtual void OnStartAction() 
	{

	}

	public virtual void OnEndAction()
	{

	}

	public virtual void OnBeforeAttack(BattleObject target) 
	{

	}

	public virtual void OnAfterAttack(BattleObject target) 
	{

	}

	/// <summary>
	/// Value hooks pass their input through unchanged by default. Overrides return a scaled value,
	/// for example 100 times 0.5 gives 50.
	/// </summary>
	public virtual float OnBeforeAttacked(Coins attacker, float attackPoint) 
	{ return attackPoint; }

	public virtual void OnAfterAttacked(Coins attacker)
	{

	}

	public virtual void OnAfterActive(Coins attacker)
	{

	}
	
	/// <summary>
	/// Per attack-type damage hooks, which leave the damage unchanged unless a subclass overrides
	/// them.
	/// </summary>
	public virtual float OnCaluateMeleeDamage(BattleObject target, Coins source, float damage) { return damage; }
	public virtual float OnCaluateRangeDamage(BattleObject target, Coins source, float damage) { return damage; }
	public virtual float OnCaluateMageDamage(BattleObject target, Coins source, float damage) { return damage; }

	public virtual float OnDoDamage(BattleObject target, Coins source, float damage) 
	{
        return damage;
	}

	public virtual float OnFinalizeDamage(BattleObject target, Coins source, float damage) 
	{
		return damage;
	}

	public virtual float OnBeforeHeal(float healingValue) { return healingValue; }

	/// <summary>
	/// Shared countdown for the round hooks. With mRemain 2, the first call leaves 1 and the second
	/// reaches 0, so the owner removes the status and fullfullcounter is cleared. A status built
	/// with 0 is removed on its first call, because the value drops to -1.
	/// </summary>
	public virtual void UpdateStatus()
	{
		// -1 marks a permanent status, so the count is never decremented.
		if (mRemain == -1) return;
		mRemain--;
		if (mRemain <= 0)
		{
			mMaster.RemoveStatus(this);
			mMaster.fullfullcounter = false;
		}
	}

	public status theStatus
	{
		get { return mStatus; }
	}

	public int remain
	{
		get { return mRemain; }
	}

	public bool CheckIsStatus(status target)
	{
		if (mStatus == target) return true;		
		return false;
	}

	public virtual float DefenseWithModifier(float defense)
	{ return defense; }

	public virtual void onEndTurn()
	{

	}

	public virtual void onHeroMoveAgain()
	{

	}
	public virtual void ReLoad()
	{

	}

	#region prepare data for serializable
	/// <summary>
	/// Stores only the base fields. Each override calls this first and then fills its own slots,
	/// and its load must read the same slots the save wrote.
	/// </summary>
	public virtual CoinsStatusData save()
	{
		CoinsStatusData data = new CoinsStatusData()
		{ 
			mRemain = this.mRemain, 
			mStatus = this.mStatus, 
			level = this.level, 
			soullinkAdder = this.soullinkadder 
		};
		return data;
	}

	public virtual void load(CoinsStatusData data)
	{
		mRemain = data.mRemain;
		mStatus = data.mStatus;
		level = data.level;
		soullinkadder = data.soullinkAdder;
	}
	#endregion
}

/// <summary>
/// Lowers the owner's statusAttackFactor by buffValue while installed and counts down once per
/// round.
/// </summary>
public class MonsterStatusAtkDownBuff : CoinsStatus
{
	private float buffValue;

	public MonsterStatusAtkDownBuff(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusAtkDownBuff(Coins myMaster, float buffValue, int lifeCircle)
	{
		mStatus = status.AtkDown;
		mRemain = lifeCircle;
		mMaster = myMaster;
		this.buffValue = buffValue;
	}
	
	public override void OnInstall()
	{
		base.OnInstall();
		mMaster.showStatusIcon(this.theStatus);
		// Subtracting here and adding the same value in OnUninstall restores the factor exactly.
		// For example, 1.0 with buffValue 0.3 becomes 0.7 and then returns to 1.0.
		mMaster.statusAttackFactor = mMaster.statusAttackFactor - buffValue;
	}

	public override void OnUninstall()
	{
		base.OnUninstall();
		mMaster.statusAttackFactor = mMaster.statusAttackFactor + buffValue;
	}
	
	public override void OnEndRound()
	{
		UpdateStatus();
	}
	#region serializable
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.buffValue;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		buffValue = data.f1;
	}
	#endregion
}

/// <summary>
/// Mirror of the attack-down buff: it raises statusAttackFactor by buffValue and takes it back on
/// uninstall.
/// </summary>
public class MonsterStatusAtkUpBuff : CoinsStatus
{
	public float buffValue;
	
	public MonsterStatusAtkUpBuff(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusAtkUpBuff(Coins myMaster, float buffValue, int lifeCircle)
	{
		mStatus = status.AtkUp;
		mRemain = lifeCircle;
		mMaster = myMaster;
		this.buffValue = buffValue;
	}
	
	public override void OnInstall()
	{
		base.OnInstall();
		mMaster.showStatusIcon(this.theStatus);
		mMaster.statusAttackFactor = mMaster.statusAttackFactor + buffValue;
	}

	public override void OnUninstall()
	{
		base.OnUninstall();
		mMaster.statusAttackFactor = mMaster.statusAttackFactor - buffValue;
	}
	
	public override void OnEndRound()
	{
		UpdateStatus();
	}
	#region serializable
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.buffValue;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		buffValue = data.f1;
	}
	#endregion
}

/// <summary>
/// Scales the damage the owner takes from attackers of one attack type.
/// </summary>
public class MonsterStatusAttackTypeDeduction : CoinsStatus
{
	public float buffValue;
	public Coins.AttackType attackType;
	
	public MonsterStatusAttackTypeDeduction(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusAttackTypeDeduction(Coins myMaster, Coins.AttackType myAttackType, float buffValue, int lifeCircle)
	{
		mStatus = status.AttackTypeDamageDown;
		mRemain = lifeCircle;
		mMaster = myMaster;
		this.buffValue = buffValue;
		attackType = myAttackType;
	}
	
	public override void OnInstall()
	{
		// Does not call base.OnInstall, so no statistic is recorded. The attack type is cast to
		// Nature.Element to choose the effect variant.
		effect = AttackEffectController.getInstance().PlayStatusEffect(mStatus, mMaster, (Nature.Element)attackType);
	}

	public override void OnUninstall()
	{
		base.OnUninstall();
	}
	
	public override void OnEndRound()
	{
		UpdateStatus();
	}
	
	public override float OnBeforeAttacked(Coins attacker, float attackPoint)
	{
		// Only attackers whose attackType matches are scaled. The effect replays on each matching
		// hit, and, for example, buffValue 0.5 turns 200 into 100.
		if (attacker.attackType == attackType) {
			AttackEffectController.getInstance().PlayStatusEffect(mStatus, mMaster, (Nature.Element)attackType);
			return attackPoint * buffValue;
		}
		
		return attackPoint;
	}
	#region serializable
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.buffValue;
		data.attackType = this.attackType;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		buffValue = data.f1;
		attackType = data.attackType;
	}
	#endregion
}

/// <summary>
/// Makes the owner lose health based on its missing HP at the end of its own rounds, and scales
/// incoming healing.
/// </summary>
public class MonsterStatusBleeding : CoinsStatus
{
	private float damagePercent;
	private float healDownPercent;
	
	public MonsterStatusBleeding(Coins coin, CoinsStatusData data)
	{ 
		load(data); 
		mMaster = coin;
	}

	public MonsterStatusBleeding(Coins myMaster, float param1, float param2, int lifeCircle)
	{
		mStatus = status.Bleeding;
		mRemain = lifeCircle;
		mMaster = myMaster;
		damagePercent = 0.01f;//random for invisable
		healDownPercent = param2;
	}
	
	public override void OnInstall()
	{	
		base.OnInstall();
	}

	public override float OnBeforeHeal(float healingValue) { 
		// A healDownPercent of 0.5 turns a heal of 200 into 100.
		healingValue *= healDownPercent;
		return healingValue; 
	}

	public override void OnUninstall()
	{
		base.OnUninstall();
	}
	
	public override void OnEndSelfRound()
	{
		// The effect ticks only while the owner is alive, so a dead owner keeps the status without
		// counting it down.
		if(mMaster.surival) {
			float lackHP = mMaster.maxHP - mMaster.hP;
			// The damage grows with missing HP. With maxHP 1000 and hP 400, the missing 600 times
			// 0.01 gives 6.
			float theDamage = lackHP * damagePercent;

			mMaster.DirectDamage(theDamage, true);
			UpdateStatus();
		}
	}
	#region serializable
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.damagePercent;
		data.f2 = this.healDownPercent;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		damagePercent = data.f1;
		healDownPercent = data.f2;
	}
	#endregion
}

/// <summary>
/// Lasts lifeCircle of the owner's own rounds.
/// </summary>
public class MonsterStatusBossStun : CoinsStatus
{
	public MonsterStatusBossStun(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusBossStun(Coins myMaster, int lifeCircle)
	{
		mStatus = status.BossStunned;
		mRemain = lifeCircle;
		mMaster = myMaster;
	}
	
	public override void OnInstall()
	{
		Monster monster = mMaster.GetComponent<Monster>();
		base.OnInstall();
	}

	public override void OnUninstall()
	{
		base.OnUninstall();
	}
	
	public override void OnEndSelfRound()
	{
		UpdateStatus();
	}
	
}

/// <summary>
/// Lowers a cap on the owner's HP each monster round and deals the health above the cap as direct
/// damage. UpdateStatus is overridden to do nothing, so this class never counts down.
/// </summary>
public class MonsterStatusBug : CoinsStatus
{
	public float buffValue;
	public int times;
	
	private float theScale;
	
	public MonsterStatusBug(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusBug(Coins myMaster, float myBuffValue)
	{
		mStatus = status.Bug;
		mMaster = myMaster;
		buffValue = myBuffValue;
		times = 1;
		// The constructor starts times at 1, so theScale begins at buffValue.
		theScale = times * buffValue;
	}
	
	public override void OnStartAction()
	{
		UpdateStatus();
	}
	
	public override void OnInstall()
	{
		base.OnInstall();
	}
	
	public override void OnUninstall()
	{
		base.OnUninstall();
		// Clears the HP cap when the status ends.
		mMaster.mFPBug = ((float)0);
	}
	
	/// <summary>
	/// Recomputes mFPBug from the stored times, buffValue and theScale, using the same floor of 1
	/// HP as the per-round step.
	/// </summary>
	public void LoadStatusData()
	{
		for(int i=0; i<times; i++) {
			float value = i * buffValue;
			theScale += value;
			
			float reduc = (1f - theScale / 100f) * mMaster.maxHP;
			if(reduc < 1f) {
				reduc = 1f;
			}
			
			mMaster.mFPBug = reduc;
		}
	}
	
	/// <summary>
	/// Worked example: with buffValue 2, theScale starts at 2. The first call sets times to 2 and
	/// theScale to 6, so with maxHP 1000 the cap is 940, and an owner at 1000 HP takes 60 damage.
	/// </summary>
	public override void OnEndMonsterRound()
	{
		times++;
		float value = times * buffValue;
		theScale += value;
		
		float reduc = (1f - theScale / 100f) * mMaster.maxHP;
		// The floor keeps the cap at 1 HP or more even after theScale passes 100.
		if(reduc < 1f) {
			reduc = 1f;
		}
		
		mMaster.mFPBug = reduc;

		// Damage is dealt only when current HP is above the cap, so an owner already below it is
		// not hurt.
		if ((float)mMaster.mFPBug < mMaster.hP) {
			mMaster.DirectDamage(mMaster.hP - mMaster.mFPBug, true);
		}
	}

	public override void UpdateStatus()
	{
	}
	#region seriablize
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.buffValue;
		data.i1 = this.times;
		data.f2 = this.theScale;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		buffValue = data.f1;
		times = data.i1;
		theScale = data.f2;
	}
	#endregion
}

/// <summary>
/// Lasts lifeCircle of the owner's own rounds.
/// </summary>
public class MonsterStatusConfusion : CoinsStatus
{
	public MonsterStatusConfusion(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusConfusion(Coins myMaster, int lifeCircle)
	{
		mStatus = status.Confusion;
		mRemain = lifeCircle;
		mMaster = myMaster;
	}
	
	public override void OnInstall()
	{
		base.OnInstall();
	}

	public override void OnUninstall()
	{
		base.OnUninstall();
	}
	
	public override void OnEndSelfRound()
	{
		UpdateStatus();
	}
	
}

/// <summary>
/// Lowers statusDefenceFactor by buffValue while installed and counts down each round.
/// </summary>
public class MonsterStatusDefDownBuff : CoinsStatus
{
	public float buffValue;
	
	public MonsterStatusDefDownBuff(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusDefDownBuff(Coins myMaster, float buffValue, int lifeCircle)
	{
		mStatus = status.DefDown;
		mRemain = lifeCircle;
		mMaster = myMaster;
		this.buffValue = buffValue;
	}
	
	public override void OnInstall()
	{
		base.OnInstall();
		mMaster.showStatusIcon(this.theStatus);
		mMaster.statusDefenceFactor = mMaster.statusDefenceFactor - buffValue;
	}

	public override void OnUninstall()
	{
		base.OnUninstall();
		mMaster.statusDefenceFactor = mMaster.statusDefenceFactor + buffValue;
	}
	
	public override void OnEndRound()
	{
		UpdateStatus();
	}
	#region serialize
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.buffValue;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		buffValue = data.f1;
	}
	#endregion
}

/// <summary>
/// Raises statusDefenceFactor by buffValue while installed and subtracts it again on uninstall.
/// </summary>
public class MonsterStatusDefUpBuff : CoinsStatus
{
	private float buffValue;
	
	public MonsterStatusDefUpBuff(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusDefUpBuff(Coins myMaster, float buffValue, int lifeCircle)
	{
		mStatus = status.DefUp;
		mRemain = lifeCircle;
		mMaster = myMaster;
		this.buffValue = buffValue;
	}
	
	public override void OnInstall()
	{
		base.OnInstall();
		mMaster.showStatusIcon(this.theStatus);
		mMaster.statusDefenceFactor = mMaster.statusDefenceFactor + buffValue;
	}

	public override void OnUninstall()
	{
		base.OnUninstall();
		mMaster.statusDefenceFactor = mMaster.statusDefenceFactor - buffValue;
	}
	
	public override void OnEndRound()
	{
		UpdateStatus();
	}
	#region serialize
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.buffValue;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		buffValue = data.f1;
	}
	#endregion
}

public class MonsterStatusElementDeduction : CoinsStatus
{
	public float buffValue;
	public Nature.Element element;
	
	public MonsterStatusElementDeduction(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	/// <summary>
	/// Chooses the status kind. attackNoDamage wins first, then a buffValue of 0 gives
	/// ElementNoDamage, and any other value gives ElementDamageDown.
	/// </summary>
	public MonsterStatusElementDeduction(Coins myMaster, Nature.Element myElement, float buffValue, 
										 int lifeCircle, bool attackNoDamage = false)
	{
		if(attackNoDamage) {
            mStatus = status.AttackNoDamage;
		}
		else if(buffValue == 0) { //this status is immunity.
			mStatus = status.ElementNoDamage;
		}
		else {
			mStatus = status.ElementDamageDown;
		}
		mRemain = lifeCircle;
		mMaster = myMaster;
		this.buffValue = buffValue;
		element = myElement;
	}
	
	public override void OnInstall()
	{
		// Does not call base.OnInstall, so no statistic is recorded. The effect is chosen by the
		// element.
		effect = AttackEffectController.getInstance().PlayStatusEffect(mStatus, mMaster, element);
	}

	public override void OnUninstall()
	{
		base.OnUninstall();
	}
	
	public override void OnEndRound()
	{
		UpdateStatus();
	}
	
	public override float OnBeforeAttacked(Coins attacker, float attackPoint)
	{
		// Cancels every hit, whatever the attacker's element.
		if (mStatus == status.AttackNoDamage) {
			return 0f; //this status is to make some 'all element' character to not damage any monster.
		}
		
		if (attacker.element == element) {

			attackPoint *= buffValue;

		}
		else if (element == Nature.Element.AllElement && attacker.element != Nature.Element.NO) {
			
			attackPoint *= buffValue;
			
		}

		return attackPoint;
	}
	#region serialize
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.buffValue;
		data.element = this.element;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		buffValue = data.f1;
		element = data.element;
	}
	#endregion
}

/// <summary>
/// Deals a fixed damage amount at the end of each of the owner's own rounds while it is alive.
/// </summary>
public class MonsterStatusFire : CoinsStatus
{
	public float damage;

	public MonsterStatusFire(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusFire(Coins myMaster, int lifeCircle)
	{
		mStatus = status.Fire;
		damage = 200; //for invisable
		mRemain = lifeCircle;
		mMaster = myMaster;
	}

	public override void OnEndSelfRound()
	{
		if(mMaster.surival) {
			mMaster.DirectDamage(damage, true);
			UpdateStatus();
		}
	}
	#region serialize
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.damage;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		damage = data.f1;
	}
	#endregion
}

/// <summary>
/// Replaces the owner's mFPAtk and mFPDef multipliers with buffValue and resets both to 1 on
/// uninstall. It has no round hook, so nothing in this class counts it down.
/// </summary>
public class MonsterStatusFlowerPowder : CoinsStatus
{
	public float buffValue;
	private Transform effect;
	
	public MonsterStatusFlowerPowder(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusFlowerPowder(Coins myMaster, float buffValue)
	{
		mStatus = status.FlowerPowder;
		mMaster = myMaster;
		this.buffValue = buffValue;
	}

	
	public override void OnStartAction()
	{
	}

	public override void OnInstall()
	{
		base.OnInstall();
		mMaster.mFPAtk = (float)buffValue;
		mMaster.mFPDef = (float)buffValue;
	}
	
	public override void OnUninstall()
	{
		base.OnUninstall();
		mMaster.mFPAtk = ((float)1);
		mMaster.mFPDef = ((float)1);
	}
	#region serialize
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.buffValue;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		buffValue = data.f1;
	}
	#endregion
}

/// <summary>
/// Freezes the owner, stopping its movement and swapping its face material for an ice material
/// until it is removed.
/// </summary>
public class MonsterStatusFrozen : CoinsStatus
{
	Material defaultMaterial,FrozenMaterial;
	
	public MonsterStatusFrozen(Coins coin, CoinsStatusData data)
	{ 
		load(data);
		mMaster = coin;
	}

	public MonsterStatusFrozen(Coins myMaster, int lifeCircle)
	{
		mStatus = status.Frozen;
		// Always lasts one tick, so the first onEndTurn while the owner is alive removes it.
		mRemain = 1;
		mMaster = myMaster;
	}

	public override void OnInstall()
	{
		var monster = mMaster.GetComponent<Coins>();
		monster.stopMove();
        
		// base.OnInstall must run before the scale line, because it assigns effect.
		base.OnInstall();

		effect.transform.localScale =mMaster.objectDisplay.localScale;
		// The current material is saved before it is swapped, so OnUninstall can put it back.
		defaultMaterial = mMaster.gameObject.GetComponent<MonsterDisplayControl>().CoinFaceSprite.material;
		// Loads the ice material only once per instance.
		if(FrozenMaterial == null)
		FrozenMaterial = (Material)Resources.Load("EffectsFX/Materials/IceBlockingEffect", typeof(Material));
		mMaster.gameObject.GetComponent<MonsterDisplayControl>().CoinFaceSprite.material = FrozenMaterial;
	}

	public override void OnUninstall()
	{
		AttackEffectController.getInstance().playFrozenDisappearEffect(mMaster.transform);
		base.OnUninstall();
		
		mMaster.gameObject.GetComponent<MonsterDisplayControl>().CoinFaceSprite.material = defaultMaterial;
	}
	
	public override void onEndTurn()
	{
		if(mMaster.surival) {
			UpdateStatus();
		}
	}

	public override void Addeffect()
	{
		base.Addeffect ();
		// Matches the re-created effect to the owner's display scale, the same way OnInstall does.
		effect.transform.localScale =mMaster.objectDisplay.localScale;


	}

	public override void onHeroMoveAgain()
	{
		// On each call, removes the status early when the random value is below 0.33. OnEndRound
		// uses the same check.
		if(TempSceneController.GetInstance().getRandomValue() < 0.33f) {
			mMaster.RemoveStatus(this);
		}
	}
	
	public override void OnEndRound()
	{
		if(TempSceneController.GetInstance().getRandomValue() < 0.33f) {
			mMaster.RemoveStatus(this);
		}
	}
	
}

/// <summary>
/// Sets the owner's statusHealSuckDown to downValue while installed and sets it back to 0 on
/// uninstall.
/// </summary>
public class MonsterStatusHealSuckDown : CoinsStatus
{
	public float downValue;
	
	public MonsterStatusHealSuckDown(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusHealSuckDown(Coins myMaster, float downValue, int lifeCircle)
	{
		mStatus = status.HealSuckDown;
		mRemain = lifeCircle;
		mMaster = myMaster;
		this.downValue = downValue;
	}
	
	public override void OnInstall()
	{
		base.OnInstall();
		mMaster.statusHealSuckDown = downValue;
	}

	public override void OnUninstall()
	{
		base.OnUninstall();
		mMaster.statusHealSuckDown = 0f;
	}
	
	public override void OnEndRound()
	{
		UpdateStatus();
	}
	#region serialize
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.downValue;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		downValue = data.f1;
	}
	#endregion
}

/// <summary>
/// Marks the owner with an element. Hits of that element deal 20 percent more per stack, up to 4
/// stacks.
/// </summary>
public class MonsterStatusMarking : CoinsStatus
{
	private float buffValue;
	
	public Nature.Element curElement;
	
	private bool isAttacked;
	/// <summary>
	/// Starting true stops the first OnEndRound after the mark is applied from removing it, because
	/// mRemain is 1.
	/// </summary>
	private bool isUpdateMarking = true; //set this to true to let mark on monster when grab at frist time, if not, it will disappear in one round.
	
	public MonsterStatusMarking(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusMarking(Coins myMaster, Nature.Element element)
	{
		mStatus = status.Marking;
		mRemain = 1;
		mMaster = myMaster;
		curElement = element;
		level = 1;
		buffValue = 0.2f;
	}

	/// <summary>
	/// The same element, or a mark whose element is NO, adds a stack up to level 4, giving a bonus
	/// of 0.8. A different element resets the mark to level 1 with a bonus of 0.2. Either way, the
	/// mark is protected from the next end-of-round removal.
	/// </summary>
	public void updateMarking(Coins myMaster, Nature.Element element) {
		if(curElement == element || curElement == Nature.Element.NO) {
			curElement = element;
			if(level < 4) {
				level += 1;
				buffValue += 0.2f;
			}
		}
		else {
			curElement = element;
			level = 1;
			buffValue = 0.2f;
		}
		isUpdateMarking = true;
	}
	
	public override void OnInstall()
	{
		base.OnInstall();
	}
	
	public override void OnUninstall()
	{
		base.OnUninstall();
	}
	
	public override float OnBeforeAttacked(Coins attacker, float attackPoint)
	{
		if (curElement == attacker.element) {
			isAttacked = true;
			// With three stacks the bonus is 0.6, so an attack of 100 becomes 160.
			attackPoint = attackPoint + attackPoint * buffValue;
		}
		
		return attackPoint;
	}
	
	public override void OnEndRound()
	{
		// The mark expires only after a round in which it was neither hit by its element nor
		// refreshed. Both flags are then cleared for the next round.
		if(!isAttacked && !isUpdateMarking) {
			UpdateStatus();
		}
		
		isAttacked = false;
		isUpdateMarking = false;
	}
	#region serialize
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.buffValue;
		data.element = this.curElement;
		data.b1 = this.isAttacked;
		data.b2 = this.isUpdateMarking;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		buffValue = data.f1;
		curElement = data.element;
		isAttacked = data.b1;
		isUpdateMarking = data.b2;
	}
	#endregion
}

/// <summary>
/// Lowers the owner's mPassiveAttackHitPercent by missPercent while installed and counts down on
/// the owner's own rounds.
/// </summary>
public class MonsterStatusMissAttack : CoinsStatus
{
	private float missPercent;
	
	public MonsterStatusMissAttack(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusMissAttack(Coins myMaster, float param, int lifeCircle)
	{
		mStatus = status.MissAttack;
		mRemain = lifeCircle;
		mMaster = myMaster;
		this.missPercent = param;
	}
	
	public override void OnInstall()
	{
		mMaster.showStatusIcon(this.theStatus);
		// The same amount is added back in OnUninstall, so install and uninstall must come in
		// pairs.
		mMaster.mPassiveAttackHitPercent = mMaster.mPassiveAttackHitPercent - this.missPercent;
		base.OnInstall();
	}

	public override void OnUninstall()
	{
		base.OnUninstall();
		mMaster.mPassiveAttackHitPercent = mMaster.mPassiveAttackHitPercent + this.missPercent;
	}
	
	public override void OnEndSelfRound()
	{
		UpdateStatus();
	}
	#region serialize
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.missPercent;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		missPercent = data.f1;
	}
	#endregion
}

/// <summary>
/// Deals posionDamage at the end of each of the owner's own rounds while it is alive.
/// </summary>
public class MonsterStatusPoison : CoinsStatus
{
	public float posionDamage;

	public MonsterStatusPoison(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusPoison(Coins myMaster, float theDamage, int lifeCircle)
	{
		mStatus = status.Posion;
		mRemain = lifeCircle;
		mMaster = myMaster;
		// Stores 70 percent of the given damage, so 100 becomes 70 per tick.
		posionDamage = theDamage*0.7f;
	}
	
	public override void OnEndSelfRound()
	{
		if(mMaster.surival) {
			mMaster.DirectDamage(posionDamage, true);
			UpdateStatus();
		}
	}
	#region serialize
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.posionDamage;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		posionDamage = data.f1;
	}
	#endregion
}

/// <summary>
/// Scales the damage the owner takes from attackers of one race, and replays the effect on each
/// matching hit.
/// </summary>
public class MonsterStatusRaceDeduction : CoinsStatus
{
	public float buffValue;
	public Coins.Race race;
	
	public MonsterStatusRaceDeduction(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusRaceDeduction(Coins myMaster, Coins.Race myRace, float buffValue, int lifeCircle)
	{
		mStatus = status.RaceDamageDown;
		mRemain = lifeCircle;
		mMaster = myMaster;
		this.buffValue = buffValue;
		race = myRace;
	}
	
	public override void OnInstall()
	{
		effect = AttackEffectController.getInstance().PlayStatusEffect(mStatus, mMaster, Nature.Element.NO);
	}

	public override void OnUninstall()
	{
		base.OnUninstall();
	}
	
	public override void OnEndRound()
	{
		UpdateStatus();
	}
	
	public override float OnBeforeAttacked(Coins attacker, float attackPoint)
	{ 
		if (attacker.race == race) {
			AttackEffectController.getInstance().PlayStatusEffect(mStatus, mMaster, Nature.Element.NO);
			// With buffValue 0.5, a matching attacker's 200 becomes 100.
			return attackPoint * buffValue;
		}
	
		return attackPoint;
	}
	#region serialize
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.buffValue;
		data.race = this.race;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		buffValue = data.f1;
		race = data.race;
	}
	#endregion
}

/// <summary>
/// Lasts lifeCircle of the owner's own rounds.
/// </summary>
public class MonsterStatusSkipSkill : CoinsStatus
{
	public MonsterStatusSkipSkill(Coins myMaster, int lifeCircle)
	{
		mStatus = status.SkipSkill;
		mRemain = lifeCircle;
		mMaster = myMaster;
	}
	
	public override void OnInstall()
	{
		base.OnInstall();
	}

	public override void OnUninstall()
	{
		base.OnUninstall();
	}
	
	public override void OnEndSelfRound()
	{
		UpdateStatus();
	}	
}

/// <summary>
/// Adds friction to the owner, and turns off canFlyMod for heroes, until it is removed.
/// </summary>
public class MonsterStatusStopped : CoinsStatus
{
	public float buffValue;
	
	public MonsterStatusStopped(Coins coin, CoinsStatusData data)
	{
		load(data);
		mMaster = coin;
	}

	public MonsterStatusStopped(Coins myMaster, int lifeCircle)
	{
		mStatus = status.Stopped;
		mRemain = lifeCircle;
		// A duration of 0 becomes 3 ticks instead of expiring on the first tick.
		if(mRemain == 0) {
			mRemain = 3;
		}
		mMaster = myMaster;
		this.buffValue = 2f;
	}
		
	public override void OnEndSelfRound()
	{
		UpdateStatus();
	}
	
	public override void OnInstall()
	{
		// Friction rises by 2, and OnUninstall subtracts the same buffValue.
		mMaster.mCoinStatuFriction += buffValue;
		if (mMaster.GetComponent<Heros>() != null) {
			Heros hero = mMaster.GetComponent<Heros>();
			hero.canFlyMod = false;
		}
		base.OnInstall();
	}

	public override void OnUninstall()
	{
		base.OnUninstall();
		// Re-enables canFlyMod for a hero owner without checking whether another status also
		// disabled it.
		mMaster.mCoinStatuFriction -= this.buffValue;
		if (mMaster.GetComponent<Heros>() != null) {
			Heros hero = mMaster.GetComponent<Heros>();
			hero.canFlyMod = true;
		}
	}
	#region seriablize
	public override CoinsStatusData save()
	{
		CoinsStatusData data = base.save();
		data.f1 = this.buffValue;
		return data;
	}

	public override void load(CoinsStatusData data)
	{
		base.load(data);
		buffValue = data.f1;
	}
	#endregion
}
