/*
 * A circle parented to SIXSUM, a summon of a hero, that acts on heroes inside 7.5 plus a quarter
 * of their coin size. While opening, every physics step it sets fullfullcounter and clears
 * statuses on heroes in range, and it heals them by healNum at each hero end. Start links the
 * circle through the controller's sixhero. ReLoad relinks it by matching its position to an active
 * summon. Teardown clears fullfullcounter, hides, and stops opening. It runs when the round
 * countdown ends (which also kills the summon), when FlowerDie is called with summondie set, or
 * when SIXSUM is found inactive.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicCircle_SIXSTARCIRCLEPROPS : MagicCircle {

    /// <summary>
    /// Assigned from tempSceneController.heroesList in Start. ReLoad indexes it by sixTeamID.
    /// </summary>
    public List<Heros> hero = new List<Heros>();
	public Transform HEE;
    public Heros master;
    /// <summary>
    /// distanc, MY, HEP and HEE are working values, rewritten on every pass of the range loops.
    /// </summary>
    public float distanc = 10000.0f;
    public Vector2 MY = new Vector2(0, 0);
    public Vector2 HEP = new Vector2(0, 0);
	public bool opening = true;
	/// <summary>
	/// Copied from master.SIXHeal in Start or ReLoad.
	/// </summary>
	public float healNum;
	/// <summary>
	/// FlowerDie does nothing unless this is true.
	/// </summary>
	public bool summondie =false;




	public override void onHeroEnd()
	{
		if (opening) {

			for (int i = 0; i < hero.Count; i++) {
				MY = new Vector2 (transform.position.x, transform.position.y);

				if (hero [i] != null && hero[i] != SIXSUM) {
					HEE = hero [i].transform;
					HEP = new Vector2 (HEE.position.x, HEE.position.y);
					distanc = Vector2.Distance (MY, HEP);

					// Example: coinSize 4 gives a range of 7.5 + 1 = 8.5. The summon itself is
					// skipped both by reference and by its game object.
					if (distanc <= (7.5f + hero [i].coinSize / 4f) && hero[i].gameObject != SIXSUM.gameObject) {
						hero [i].ApplyHeal (healNum, true);
					}
				}
			}
		}
	}

	public override void onRoundEnd()
	{
		if (waitForHide)
			hide();
		else if(turn > 0) 
		{
			// Counts down once per round end. Example: remainTurn 3 tears the circle down at the
			// third round end.
			remainTurn--;
			if (remainTurn <= 0) 
			{
				reSpawn = false;
				opening = false;
                removeFullCounter();
                hide ();
				gameObject.SetActive (false);
                // The summon is killed and removed from summonsList only when it carries a Summon
                // component.
                if(SIXSUM != null && SIXSUM.gameObject.GetComponent<Summon>() != null)
                { 
                    for (int i = 0; i < tempSceneController.summonsList.Count; i++)
				    {
					    if(tempSceneController.summonsList[i] == (SIXSUM as Summon))
					    {
						    tempSceneController.summonsList[i].Killed ();
						    tempSceneController.summonsList.Remove(tempSceneController.summonsList[i]);
						    AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/SixStar/SixStar_ActiveSkill_756_FlowerExplode");

				 	    }
                    }
			    }
            }
		}

        // This check runs on every round end, so an inactive summon stops the circle even when
        // turns remain. This path does not deactivate the game object.
        if (SIXSUM != null && SIXSUM.gameObject.activeSelf==false)
        {
            reSpawn = false;
            opening = false;
            removeFullCounter();
            hide();
        }
    }

    /// <summary>
    /// Needed because FixedUpdate stops touching fullfullcounter once opening is false. Without
    /// this, heroes last in range would keep the flag.
    /// </summary>
    public void removeFullCounter()
    {
        for (int i = 0; i < hero.Count; i++)
        {
            if (hero[i] != null)
            {
                hero[i].fullfullcounter = false;
            }
        }
    }

	public void FlowerDie()
	{
		if (summondie) {
			// Zeroing remainTurn keeps onRoundEnd from counting down again.
			remainTurn = 0;
			reSpawn = false;
			opening = false;
			removeFullCounter ();
			hide ();
			gameObject.SetActive (false);
			AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/SixStar/SixStar_ActiveSkill_756_FlowerExplode");

		}
	}

    public void Start()
    {
        opening = true;
		hero = tempSceneController.heroesList;
		master = tempSceneController.magicCircleController.sixhero;
		if(master != null)
		{
			if (master.SIXMOVE != null) {
				SIXSUM = master.SIXMOVE;

				(master.SIXMOVE as Summon).sixFlower = this.gameObject;
				healNum = master.SIXHeal;

				// Parenting makes the circle follow the summon's movement.
				transform.parent = SIXSUM.transform.transform;
				// Stored so that ReLoad can find the master as hero[sixTeamID].
				sixTeamID = (int)master.teamID;
			}
		}
    }
	/// <summary>
	/// Relinks to the summon whose localPosition exactly equals this circle's world position. The
	/// summon's Rigidbody2D is then frozen in both position and rotation.
	/// </summary>
	public void ReLoad(){
		foreach (Summon sum in tempSceneController.getActiveSummonList()) {
			if (transform.position.x == sum.gameObject.transform.localPosition.x) {
				if (transform.position.y == sum.gameObject.transform.localPosition.y) {
					master = hero[sixTeamID];
					master.SIXMOVE = sum;
					(master.SIXMOVE as Summon).sixFlower = this.gameObject;
					healNum = master.SIXHeal;
					transform.parent = sum.transform;
					SIXSUM = master.SIXMOVE;
					SIXSUM.gameObject.GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
				}
			}
		}
	}
	/// <summary>
	/// Runs every physics step while opening, using the same range as the heal. Statuses are
	/// removed again on every step a hero stays in range, and leaving range clears fullfullcounter.
	/// </summary>
	public void FixedUpdate()
	{
		if (opening) {
			for (int i = 0; i < hero.Count; i++) {
				MY = new Vector2 (transform.position.x, transform.position.y);

				if (hero [i] != null) {
					HEE = hero [i].transform;
					HEP = new Vector2 (HEE.position.x, HEE.position.y);
					distanc = Vector2.Distance (MY, HEP);
					float range = 7.5f + hero [i].coinSize / 4f;

					if (distanc <= range) {
						hero [i].fullfullcounter = true;
						hero [i].removeAllStatusV2 ();

					} else {
						hero[i].fullfullcounter = false;

					}
				}
			}
		}


	}

	/// <summary>
	/// Range is decided by Ranger.CheckInRange rather than the base check.
	/// </summary>
	protected override bool canApplyEffect(Coins coin)
	{
		return Ranger.CheckInRange (coin, this);
	}

	/// <summary>
	/// Left empty so that this circle does nothing on showAgain.
	/// </summary>
	public override void showAgain(){
	}

}
