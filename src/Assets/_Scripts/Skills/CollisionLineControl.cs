/*
 * Pools chain-link lines between hero transforms and tracks the chain level. requireLine and
 * requireLineSix register the link with TempSceneController. They reuse an inactive pooled line or
 * create one, then start showChain. showChain adds the endpoints to chainList, raises chainLv to
 * at most 4, replays the chain effect on each member and records maxChainLv. FixedUpdate drives
 * active lines each fixed step. releaseAllLine hides plain lines, applies SuperChainLink heals and
 * clears the chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollisionLineControl : MonoBehaviour
{
	/// <summary>
	/// Set by Awake or created on demand by GetInstance; a later Awake overwrites it.
	/// </summary>
	private static CollisionLineControl mInstance;
	public int chainLv = 0;

	private List<CollisionLine> lineList = new List<CollisionLine>();
	public List<SixStarCollisionLineCorntrol> Sixlinelist = new List<SixStarCollisionLineCorntrol>();
	private int maxChainLv = 0;
	public List<Transform> chainList = new List<Transform>();
	/// <summary>
	/// Makes a new GameObject with this component only when no instance has woken yet.
	/// </summary>
	public static CollisionLineControl GetInstance ()
	{
		if (mInstance == null)
		{
			mInstance = new GameObject ("CollisionLineControl").AddComponent<CollisionLineControl> ();
		}
		return mInstance;
	}

	void Awake ()
	{
		mInstance = this;
	}

	public CollisionLine requireLine (Transform from, Transform to, int lineCount)
	{
		TempSceneController.GetInstance ().UpdateChainLink (from, to);
		CollisionLine line = null;

		// Takes the first inactive pooled line; a new one is made only when every pooled line is
		// active.
		for (int i = 0; i < lineList.Count; ++i)
		{
			if (!lineList [i].gameObject.activeSelf)
			{
				line = lineList [i];
				break;
			}
		}
		if (line == null)
		{
			if (lineList.Count > 0)
			{
				// Later lines clone the first pooled one, so the prefab is loaded from Resources
				// only for the very first line.
				line = Instantiate (lineList [0]);
			}
			else
			{
				line = Instantiate (Resources.Load ("Prefabs/CollisionLine", typeof(CollisionLine))) as CollisionLine;
			}
			lineList.Add (line);
		}
		line.gameObject.SetActive (true);
		line.setup (from, to);

		StartCoroutine (showChain (from, to));

		return null;
	}

	public SixStarCollisionLineCorntrol requireLineSix (Transform from, Transform to, int lineCount)
	{
		TempSceneController.GetInstance ().UpdateChainLink (from, to);
		SixStarCollisionLineCorntrol Sixline = null;

		for (int i = 0; i < Sixlinelist.Count; ++i)
		{
			if (!Sixlinelist [i].gameObject.activeSelf)
			{
				Sixline = Sixlinelist [i];
				break;
			}
		}
		if (Sixline == null)
		{
			if (Sixlinelist.Count > 0)
			{
				Sixline = Instantiate (Sixlinelist [0]);
			}
			else
			{
				Sixline = Instantiate (Resources.Load ("Prefabs/sixstarlink", typeof(SixStarCollisionLineCorntrol))) as SixStarCollisionLineCorntrol;
			}
			Sixline.setHero (from.GetComponent<Heros> ());
			Sixlinelist.Add (Sixline);
		}
		// Reused six-star lines are rebound here too, so the line always follows the current
		// source hero.
		Sixline.setHero (from.GetComponent<Heros> ());
		Sixline.gameObject.SetActive (true);
		Sixline.setup (from, to);

		StartCoroutine (showChain (from, to));
		return Sixline;
	}

	public IEnumerator showChain (Transform from, Transform to)
	{
		// A zero-second wait defers the rest to a later frame.
		yield return new WaitForSeconds (0.0f);
		bool addList = false;

		AudioController.OverridePlay ("Sounds/SFX Master/ogg/GamePlay/Characters/character_chain_link");

		if (!chainList.Contains (from))
		{
			chainList.Add (from);
			addList = true;
		}
		if (!chainList.Contains (to))
		{
			chainList.Add (to);
			addList = true;
		}

		// chainLv rises once per call that adds a new member, capped at 4: links A-B, B-C, C-D,
		// D-E, E-F give 1, 2, 3, 4, 4, while repeating A-B adds nothing.
		if (chainLv < 4 && addList)
		{
			chainLv++;
		}

		int		hyperChainLv = 0;
		foreach (Transform hero in chainList)
		{
			if (hero.GetComponent<Heros> ().isHyper)
			{
				hyperChainLv++;
			}
		}

		bool	isHyper;
		for (int i = 0; i < chainList.Count; i++)
		{
			isHyper = false;
			if (chainList [i].GetComponent<Heros> ().isHyper)
			{
				isHyper = true;
			}
			// Each call replays the effect at the current level on every member, not only on new
			// ones.
			AttackEffectController.getInstance ().playChainEffect (chainLv, chainList [i].position, isHyper).SetParent (chainList [i]);
		}

		// Keeps the best chainLv + 1 across releases, so a level 3 chain reports 4; releaseAllLine
		// does not reset it.
		if (chainLv + 1 > maxChainLv)
		{
			maxChainLv = chainLv + 1;
		}
	}

	public int GetMaxChain ()
	{
		return maxChainLv;
	}


	/// <summary>
	/// Only plain lines are hidden here; six-star lines keep their state.
	/// </summary>
	public void releaseAllLine ()
	{
		if (lineList != null && lineList.Count > 0)
		{
			for (int i = 0; i < lineList.Count; ++i)
			{
				lineList [i].gameObject.SetActive (false);
			}
		}
		if(TempSceneController.GetInstance().ChainLink != null)
		{
			Heros hero;
			foreach (Heros h in TempSceneController.GetInstance().ChainLink)
			{
				foreach (PassiveSkills sk in h.passiveList)
				{
					Dictionary<string, object> dics = (Dictionary<string, object>)sk.param;

					if (dics.ContainsKey("SuperChainLink"))
					{
						hero = h;
						Dictionary<string, object> param = (Dictionary<string, object>)dics ["SuperChainLink"];
						// A missing factor parses as 0, giving no heal.
						float factor = Parser.JsonParse<float> (param.ContainsKey ("factor") ? param ["factor"] : 0);
						foreach (Heros h2 in TempSceneController.GetInstance().ChainLink)
						{
							if (h2 != h)
							{
								// Example: recover 10 and 20 with factor 0.5 heals the other hero
								// 15; every hero holding the skill heals every other member.
								h2.ApplyHeal ((h.recover + h2.recover) * factor, true);
							}
						}
					}
				}
			}
			// Links are removed only after the heals, which read ChainLink.
			TempSceneController.GetInstance().RemoveChainLink ();
		}
		this.chainList.Clear ();
		// chainLv returns to 0 so the next chain starts from level 1.
		chainLv = 0;
	}

	/// <summary>
	/// False while an active six-star line already belongs to this hero.
	/// </summary>
	public bool enableSetSixLine (Heros hero)
	{
		foreach (SixStarCollisionLineCorntrol sixline in Sixlinelist)
		{
			if (sixline.getHero () == hero && sixline.gameObject.activeSelf)
			{
				return false;
			}
		}
		return true;
	}

	public void showFinalChain ()
	{
		for (int i=0; i<chainList.Count; i++)
		{
			print ("releaseAllLine chainLv: " + chainLv);
			AttackEffectController.getInstance ().playChainEffect (chainLv, chainList [i].position, true).SetParent (chainList [i]);
		}
	}


	/// <summary>
	/// Pooled lines are advanced here, calling update on each active one per fixed step.
	/// </summary>
	void FixedUpdate ()
	{
		if (lineList != null && lineList.Count > 0)
		{
			for (int i = 0; i < lineList.Count; ++i)
			{
				if (lineList [i].gameObject.activeSelf)
				{
					lineList [i].update ();
				}
			}
		}

		if (Sixlinelist != null && Sixlinelist.Count > 0)
		{
			for (int i = 0; i < Sixlinelist.Count; ++i)
			{
				if (Sixlinelist [i].gameObject.activeSelf)
				{
					Sixlinelist [i].update ();
				}
			}
		}

	}


	public void onHeroDie (Heros hero)
	{
		for (int i = 0; i < lineList.Count; ++i)
		{
			if (lineList [i].gameObject.activeSelf)
			{
				lineList [i].onHeroDie (hero);
			}
		}

		for (int i = 0; i < Sixlinelist.Count; ++i)
		{
			if (Sixlinelist [i].gameObject.activeSelf)
			{
				Sixlinelist [i].onHeroDie (hero);
			}
		}
	}
}
