/*
 * A boss that alternates plain melee turns with a charged circle skill aimed at the heroes nearest
 * to it. MonsterAction counts turns down in remain. When the count runs out, the boss charges, and
 * ReadySkill places circle markers cloned from rotateObject onto the chosen heroes. On the next
 * turn, BurstSkill damages every living hero inside an active marker. The active markers in
 * rangeList are the shared state: the range checks, the damage pass and save/load all read them,
 * so markers must be shown before a burst.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Boss_UnderHeroClosely : Boss
{
	/// <summary>
	/// Most heroes marked per charge; when there are no more heroes than this, all of them are
	/// marked.
	/// </summary>
	private int attackCount;
	private int skillDamage;
	/// <summary>
	/// Turn count between skill cycles, reloaded into remain after each burst; 0 makes every turn
	/// that is not a burst a charge turn.
	/// </summary>
	private int skillRemain;

	/// <summary>
	/// Turns left before the next charge; decremented at the start of every MonsterAction and saved
	/// as i1.
	/// </summary>
	public int remain;
	/// <summary>
	/// Marker pool cloned from rotateObject and reused across charges; only active entries count as
	/// blast area.
	/// </summary>
	List<Transform> rangeList;

	/// <summary>
	/// Picks the attackCount heroes closest to the boss in the XY plane by repeatedly scanning for
	/// the smallest remaining distance, so the result is nearest-first. With distances 3, 1, 2 and
	/// attackCount 2, the first pass takes the hero at 1 and the second takes the hero at 2.
	/// </summary>
	private List<BattleObject> getTarget()
	{
		List<BattleObject> list = GetHeroInBattleObject();
		if(list.Count <= attackCount)return list;

		List<float> dis = new List<float>();
		List<BattleObject> result = new List<BattleObject>();

		for(int i = 0;i < list.Count;i++)
		{
			dis.Add(Vector2.Distance(new Vector2(transform.position.x, transform.position.y),new Vector2(list[i].transform.position.x, list[i].transform.position.y)));
		}

		for(int i = 0;i < attackCount;i++)
		{
			BattleObject selectBattleObject = null;
			float min = 99999;
			int removeIndex = -1;
			for(int j = 0;j < dis.Count;j++)
			{
				// Strict less-than means that on equal distances the earlier hero in the list
				// wins.
				if(dis[j] < min)
				{
					min = dis[j];
					selectBattleObject = list[j];
					removeIndex = j;
				}
			}
			
			// Removing from dis and list together keeps their indexes aligned for the next pass.
			dis.RemoveAt(removeIndex);
			list.RemoveAt(removeIndex);
			result.Add(selectBattleObject);
		}

		return result;
	}

	/// <summary>
	/// Defaults (5 targets, damage multiplier 3, cycle 1) apply only when param is non-null; with a
	/// null param all three stay 0.
	/// </summary>
	public override void setupBossParam(Dictionary<string, object> param)
	{
		base.setupBossParam(param);

		if(param != null)
		{
			attackCount = Common.getIntByKey(param, "attackCount", 5);
			skillDamage = Common.getIntByKey(param, "skillDamage", 3);
			skillRemain = Common.getIntByKey(param, "skillRemain", 1);
			// Starting remain at skillRemain means the first charge comes on turn skillRemain.
			remain = skillRemain;
		}
	}

	/// <summary>
	/// Toggles only the first count markers, so markers left over from a larger earlier charge keep
	/// their state; the aim sound plays only when showing.
	/// </summary>
	public void showSkillRange(bool show, int count)
	{
		if(rangeList != null)
		{
			for(int i = 0;i < rangeList.Count && i < count;i++)
			{
				rangeList[i].gameObject.SetActive(show);
			}

			if(show)
			{
				AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_aim", 0f, false);
			}
		}
	}

	public override void showSkillRange(bool show)
	{
		if(rangeList != null)
		{
			for(int i = 0;i < rangeList.Count;i++)
			{
				rangeList[i].gameObject.SetActive(show);
			}

			if(show)
			{
				AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_aim", 0f, false);
			}
		}
	}

	/// <summary>
	/// Trace with skillRemain 3: remain goes to 2 and 1 on two plain turns, reaches 0 and charges
	/// on the third, then bursts on the fourth and resets to 3, so the fifth turn is plain with
	/// remain 2. The burst branch ends the round only through BurstSkill, while the charge branch
	/// ends it here.
	/// </summary>
	protected override IEnumerator MonsterAction(bool isActionAgain=false)
	{
		remain--;

		BattleUIController.getInstance().setMonsterTurn(true);
		yield return new WaitForSeconds(0.5f);

		// A charge from the previous turn fires now, and the countdown restarts.
		if(skillInCharge)
		{
			remain = skillRemain;
			BossSkillCharge.gameObject.SetActive(false);
			StartCoroutine(BurstSkill());

			skillInCharge = false;
		}
		else if(remain == 0 || skillRemain == 0)
		{
			// Waits the fixed 2 seconds returned by MonsterSkillSetUp while ReadySkill runs as its
			// own coroutine.
			yield return new WaitForSeconds(MonsterSkillSetUp());
			
			skillInCharge = true;
			yield return new WaitForSeconds(0.2f);
			UpdateRemainSkillCD();
			EndSelfRound();
		}
		else
		{
			// Plain turn: move toward the locked hero, or attack in place when no hero is locked.
			SearchCloestHero();

			if(lockon != null)
			{
				BattleUIController.getInstance().setMonsterTurn(true);
				mDisplayController.DisplayCanAttack();
				
				yield return new WaitForSeconds(0.2f);
				Vector3 moveDir = lockon.transform.position - transform.position;
				Vector2 moveDir2 = new Vector2(moveDir.x, moveDir.y);
				
				StartCoroutine(MonsterMove(0.1f, moveDir2, false));
			}
			else
			{
				yield return new WaitForSeconds(0.2f);
				StartCoroutine(ProgressMonsterAttack(false));
			}
		}
	}
	
	public override List<BattleObject> CheckObjectInRange_Circle(List<BattleObject> theObjectList)
	{
		List<BattleObject> result = new List<BattleObject>();
		foreach(BattleObject theObject in theObjectList)
		{
			CheckObjectInRange_Circle(result, theObject);
		}
		return result;
	}

	/// <summary>
	/// Adds theObject at most once, even when several active markers cover it, because of the
	/// break; null or dead objects are skipped.
	/// </summary>
	public void CheckObjectInRange_Circle(List<BattleObject> list, BattleObject theObject)
	{
		if(theObject == null || !theObject.surival)return;

		Transform tf = theObject.transform;
		Vector3 location = new Vector2(tf.position.x, tf.position.y);

		for(int i = 0;i < rangeList.Count;i++)
		{
			if(rangeList[i].gameObject.activeSelf)
			{
				Transform obj = rangeList[i];
				
				// 檢查英雄所在區域是否有被選中
				Vector2 pos = new Vector2(obj.position.x, obj.position.y);
				float distancetofcus = Vector2.Distance(location, pos);
				// A hit needs the centre distance to be at most half of rangeFactor plus a quarter
				// of the object's coinSize; rangeFactor 2 and coinSize 2 give a radius of 1.5.
				if (distancetofcus > (float)rangeFactor/2 + (float)theObject.coinSize/4)
				{
					// 不在圓心範圍就不作下去判斷
					continue;
				}
				
				list.Add(theObject);
				break;
			}
		}
	}

	/// <summary>
	/// Single-object form of the same circle test, returning true on the first active marker that
	/// covers the object.
	/// </summary>
	public override ObscuredBool CheckObjectInRange_Circle(BattleObject theObject)
	{
		if(theObject == null || !theObject.surival)return false;
		
		Transform tf = theObject.transform;
		Vector3 location = new Vector2(tf.position.x, tf.position.y);
		
		for(int i = 0;i < rangeList.Count;i++)
		{
			Transform obj = rangeList[i];

			if(obj.gameObject.activeSelf)
			{
				// 檢查英雄所在區域是否有被選中
				Vector2 pos = new Vector2(obj.position.x, obj.position.y);
				float distancetofcus = Vector2.Distance(location, pos);
				if (distancetofcus > (float)rangeFactor/2 + (float)theObject.coinSize/4)
				{
					// 不在圓心範圍就不作下去判斷
					continue;
				}
				
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Sets the hero lock, starts ReadySkill and tells MonsterAction to wait 2 seconds.
	/// </summary>
	protected override ObscuredFloat MonsterSkillSetUp()
	{
		skillLockHero = true;
		StartCoroutine(ReadySkill());
		return 2.0f;
	}

	/// <summary>
	/// Places one marker per target: markers already in rangeList are moved, and new clones of
	/// rotateObject are added only when the pool is too short.
	/// </summary>
	protected IEnumerator ReadySkill()
	{
		yield return new WaitForSeconds(0.5f);

		if(rangeList == null)
		{
			rangeList = new List<Transform>();
		}
		SetUpRangeDisplay(SuperSkillRangeType.CIRCLE, 0, 0);
		
		List<BattleObject> targetList = getTarget();
		
		for(int i = 0;i < targetList.Count;i++)
		{
			if(rangeList.Count <= i)
			{
				rangeList.Add(Instantiate(rotateObject));
			}
			
			Vector3 pos = targetList[i].transform.position;
			rangeList[i].transform.position = pos;
		}
		
		// Hides every marker, including unused ones from earlier charges, so only the first
		// targetList.Count are shown again at the end.
		showSkillRange(false);

		List<BattleObject> heroList = CheckObjectInRange_Circle(GetHeroInBattleObject());

		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this));
		attackEffectController.playChargeEffect(element,new Vector3(0,0,0),transform);
		yield return new WaitForSeconds(0.5f);
		
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, rangeList) * 3f);
		
		showSkillRange(true, targetList.Count);
	}
	
	protected override IEnumerator BurstSkill()
	{
		// The hit list must be taken before showSkillRange(false) below, because the range checks
		// only count active markers.
		List<BattleObject> attackList = CheckObjectInRange_Circle(GetHeroInBattleObject());

		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList));
		
		showSkillRange(false);

		for(int i = 0;i < rangeList.Count;i++)
		{
			if(rangeList[i].gameObject.activeSelf)
			{
				attackEffectController.playBossAttackCircleEffect(element, rangeList[i].position);
			}
		}
		
		// Damage lands 0.5 s later on its own coroutine, within the 1 s wait before aims are
		// released and the round ends.
		StartCoroutine(DamageHero(0.5f, attackList));
		
		yield return new WaitForSeconds(1.0f);
		
		ReleaseAllAim();
		yield return 0;
		EndSelfRound();
	}

	/// <summary>
	/// Applies attack times skillDamage, passed through Nature.ElementEffectDamage, to each target
	/// that is still alive.
	/// </summary>
	protected override IEnumerator DamageHero(float delayTime, List<BattleObject> targetList)
	{
		yield return new WaitForSeconds(delayTime);
		
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/000 General Boss Parameters/boss_skill_bullet_hurt", 0f, false);

		for(int i = 0; i < targetList.Count; i++)
		{
			float doDamage = Nature.ElementEffectDamage(this, targetList[i], attack * skillDamage);
			
			if(!ignoreDef)
			{
				// Squares the damage over five times defence: 30 damage against defence 20 becomes
				// 900 / 100 = 9.
				doDamage = doDamage * doDamage / (5 * (float)targetList[i].defence);
			}
			
			if(targetList[i].surival)
			{
				bool isBlock = false;
				// Coins take half damage and pass their block state to Attacked, so 9 becomes 4.5.
				if(targetList[i] is Coins)
				{
					isBlock = (targetList[i] as Coins).isBlock();
					doDamage *= 0.5f;
				}
				
				targetList[i].Attacked(this, doDamage, false, isBlock, true);
			}
		}
	}

	protected override ObscuredBool FindHeroInSkillRange(BattleObject theObject)
	{
		return CheckObjectInRange_Circle(theObject);
	}
	
	/// <summary>
	/// Forwards the base touch display only when the cycle is longer than one turn.
	/// </summary>
	public override void onTouchShowBase(bool show)
	{
		if(skillRemain > 1)
		{
			base.onTouchShowBase(show);
		}
	}

	/// <summary>
	/// Saves remain as i1 and each active marker's position as parallel x, y and z lists in fList1,
	/// fList2 and fList3; hidden markers are left out.
	/// </summary>
	public override BattleObjectData save()
	{
		BattleObjectData data = base.save();

		BossData bossData = data.bossData[0];
		bossData.i1 = remain;
		bossData.fList1 = new List<float>();
		bossData.fList2 = new List<float>();
		bossData.fList3 = new List<float>();
		
		if(rangeList != null)
		{
			for(int i = 0;i < rangeList.Count;i++)
			{
				if(!rangeList[i].gameObject.activeSelf)continue;
				
				bossData.fList1.Add(rangeList[i].transform.position.x);
				bossData.fList2.Add(rangeList[i].transform.position.y);
				bossData.fList3.Add(rangeList[i].transform.position.z);
			}
		}

		return data;
	}
	
	/// <summary>
	/// Rebuilds the marker pool from the saved positions, parenting each clone under rotateObject's
	/// parent. It then hides the template and shows every rebuilt marker, so a saved charge can
	/// still burst.
	/// </summary>
	public override void load(BattleObjectData data)
	{
		base.load(data);
		
		BossData bossData = data.bossData[0];
		
		if(bossData.fList1 != null)
		{
			int count = bossData.fList1.Count;
			rangeList = new List<Transform>();
			
			if(count > 0)
			{
				// SetUpRangeDisplay is called first when rotateObject is null, since the clones
				// below copy it.
				if(rotateObject == null)
				{
					this.SetUpRangeDisplay(SuperSkillRangeType.CIRCLE, 0, 0);
				}
				
				for(int i = 0;i < count;i++)
				{
					if(rangeList.Count <= i)
					{
						rangeList.Add(Instantiate(rotateObject));
						rangeList[i].SetParent(rotateObject.parent);
					}
					rangeList[i].transform.position = new Vector3(bossData.fList1[i],bossData.fList2[i],bossData.fList3[i]);
				}

				rotateObject.gameObject.SetActive(false);
				showSkillRange(true);
			}
		}

		// remain is restored last, so the countdown resumes where the save left it.
		remain = bossData.i1;
	}
}
