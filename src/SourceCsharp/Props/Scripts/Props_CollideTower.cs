/*
 * Base for props that hit each Coins object once per burst of collisions; subclasses override
 * playEffect, damage, addStatus and Statistic, the last run only for heroes. The first hit of a
 * burst starts _next, which a frame later empties the hit list so the same coin can be hit again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Props_CollideTower : Props
{
	private bool collised;

	private List<Coins> hitedList;

	protected bool isFixDamage;

	protected float atk;

    public override void setup(PropsServerData propsData)
	{
		base.setup(propsData);
		this.collised = false;
		this.hitedList = new List<Coins>();
		this.isFixDamage = base.getBoolParam(Props.KEY_isFixDamage, false);
		// Defaults: direct damage with atk 100.
		this.atk = base.getFloatParam(Props.KEY_atk, 100f);
	}

	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (!base.collPropsCanApplyEffect())
		{
			return;
		}
		Coins component = coll.gameObject.GetComponent<Coins>();
		if (component == null)
		{
			return;
		}
		// Stops a coin touching several colliders in the same burst from being hit twice.
		if (this.hitedList.Contains(component))
		{
			return;
		}
		this.hitedList.Add(component);
		this.playEffect(component);
		this.damage(component);
		this.addStatus(component);
		if (component is Heros)
		{
			this.Statistic();
		}
		// Only the first hit of a burst restarts _next, so later hits in that frame share one
		// reset.
		if (!this.collised)
		{
			base.StopCoroutine("_next");
			base.StartCoroutine("_next");
		}
		this.collised = true;
	}

	private IEnumerator _next()
	{
		yield return 0;
		this.hitedList.Clear();
		this.collised = false;
		yield break;
	}

	protected virtual void playEffect(Coins coin)
	{
	}

	protected virtual void Statistic()
	{
	}

	protected virtual void damage(Coins coin)
	{
	}

	protected virtual void addStatus(Coins coin)
	{
	}
}
