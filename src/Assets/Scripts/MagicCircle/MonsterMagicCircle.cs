/*
 * A base for monster-side circles, plus a serializable snapshot of their state. setup places and
 * scales the circle and leaves it inactive until show. beforeMonsterAttack runs a range check, and
 * a hit passes through inRange to applyEffect, which subclasses fill in. Several other hooks are
 * empty for subclasses to override. save and load copy the same fields in both directions.
 */
using UnityEngine;
using System;

/// <summary>
/// Plain field copy of a MonsterMagicCircle, filled by save and read by load.
/// </summary>
[Serializable]
public class MonsterMagicCircleData
{
	public bool active;
	public float x;
	public float y;
	public float z;
	public bool showing;
	public bool waitForHide;
	public Stage.FunctionalAreaType type;
	public float radius;
	public int turn;
	public int remainTurn;
	public bool needToSaveLoad;
}

public class MonsterMagicCircle : MonoBehaviour
{
	protected TempSceneController tempSceneController;
	protected Animation animation;

	public bool showing;
	public bool waitForHide;
	public Stage.FunctionalAreaType type;
	public float radius;
	public int turn;
	public int remainTurn;
	public bool needToSaveLoad;

	/// <summary>
	/// Subclasses set type, radius and turn before calling this, because remainTurn is copied from
	/// turn and the scale from radius.
	/// </summary>
	public virtual void setup(Vector2 position, bool needToSaveLoad)
	{
		setup();
		remainTurn = turn;
		showing = false;
		this.needToSaveLoad = needToSaveLoad;
		// The circle starts inactive, and show activates it.
		gameObject.SetActive(false);
		Vector3 pos = position;
		pos.z = -1;
		transform.position = pos;
		transform.localScale = new Vector3(radius, radius, 1);
		transform.localRotation = Quaternion.Euler(0, 0, 0);
	}
	private void setup()
	{
		tempSceneController = TempSceneController.GetInstance();
		// Expects the first child to carry an Animation component, which the show and hide
		// overrides play.
		animation = transform.GetChild(0).GetComponent<Animation>();
	}
	public virtual void beforeMonsterAttack(Coins coin)
	{
		if(Ranger.CheckInRange(coin, this))
		{
			inRange(coin);
		}
	}
	protected virtual void inRange(Coins coin)
	{
		applyEffect(coin);
	}
	protected virtual void applyEffect(Coins coin)
	{

	}
	public virtual void show()
	{
		if(!gameObject.activeSelf)
			gameObject.SetActive(true);
		showing = true;
		waitForHide = false;
	}
	/// <summary>
	/// Only clears the flag. The game object stays active.
	/// </summary>
	public virtual void hide()
	{
		showing = false;
	}
	public virtual void onMonsterStartSelfRoundButNoAttack(Coins coin)
	{

	}
	public virtual void beforeBossUseSkill(Coins coin)
	{

	}
	public MonsterMagicCircleData save()
	{
		MonsterMagicCircleData data = new MonsterMagicCircleData();
		data.active = gameObject.activeSelf;
		data.x = transform.position.x;
		data.y = transform.position.y;
		data.z = transform.position.z;
		data.showing = showing;
		data.waitForHide = waitForHide;
		data.type = type;
		data.radius = radius;
		data.turn = turn;
		data.remainTurn = remainTurn;
		data.needToSaveLoad = needToSaveLoad;
		return data;
	}
	public void load(MonsterMagicCircleData data)
	{
		// Re-caches the scene controller and Animation, since the public setup is not run on load.
		setup();
		transform.position = new Vector3(data.x, data.y, data.z);
		showing = data.showing;
		waitForHide = data.waitForHide;
		type = data.type;
		radius = data.radius;
		turn = data.turn;
		remainTurn = data.remainTurn;
		needToSaveLoad = data.needToSaveLoad;
		gameObject.SetActive(data.active);
	}
}
