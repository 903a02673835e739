/*
 * A circle that follows a master hero. While opening, every physics step it copies the master's
 * sixDamageUp and sixDamageDown to heroes within 7.5 plus a quarter of their coin size and sets
 * damagenull on them. It clears damagenull on heroes out of range. Start picks the master and
 * parents the circle to it. Two paths end the circle, and both clear damagenull on all heroes and
 * deactivate it: the round countdown reaching zero, and HeroDie with heroDie set. HeroDie also
 * removes the circle from magicCircleList and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
public class MagicCircle_SIXSTARSUPERCIRCLE : MagicCircle {

    public List<Heros> hero = new List<Heros>();
	public Transform HEE;
    public Heros master;
    public float distanc = 10000.0f;
    public Vector2 MY = new Vector2(0, 0);
    public Vector2 HEP = new Vector2(0, 0);
    public bool opening = true;
    public bool heroDie = false;

    public override void onRoundEnd()
	{
		if (waitForHide)
			hide();
		else if(turn > 0) 
		{
			// Counts down once per round end. At zero the circle only deactivates and stays in
			// magicCircleList.
			remainTurn--;
			if (remainTurn <= 0) 
            {
                reSpawn = false;
                opening = false;
                hide();
                closeDamageNull();
                gameObject.SetActive(false);
            }
		}
	}

    public void Start ()
    {
        opening = true;
        hero = tempSceneController.heroesList;
        // Falls back to hero[sixTeamID] when the controller has no sixhero, so sixTeamID must
        // already hold a valid index.
        if(tempSceneController.magicCircleController.sixhero != null)
		{
			master = tempSceneController.magicCircleController.sixhero;
			transform.parent = master.transform;
			sixTeamID = (int)master.teamID;
        }
		else{
			master = hero [sixTeamID];
			transform.parent = master.transform;
			sixTeamID = (int)master.teamID;
		}
    }

	/// <summary>
	/// Clears damagenull on every hero, because FixedUpdate stops updating it once opening is
	/// false.
	/// </summary>
	public void closeDamageNull()
	{
		if (hero != null) {
			for (int i = 0; i < hero.Count; i++) {
				if (hero [i] != null) {
					if (hero [i].damagenull)
						hero [i].damagenull = false;
				}
			}
		}
	}

    public void HeroDie()
    {
        if (heroDie)
        {
            remainTurn = 0;
            reSpawn = false;
            opening = false;
            hide();
            closeDamageNull();
            gameObject.SetActive(false);
            for (int i = 0; i < tempSceneController.magicCircleController.magicCircleList.Count; i++)
            {
                if(tempSceneController.magicCircleController.magicCircleList[i] == this)
                {
                    // Removing the circle keeps the controller's list from holding an object that
                    // is destroyed next.
                    tempSceneController.magicCircleController.magicCircleList.Remove(tempSceneController.magicCircleController.magicCircleList[i]);
                }
            }
            Destroy(gameObject);
        }
    }

	public void FixedUpdate()
	{
		// The position is snapped to the master every step, and distances are measured from the
		// master.
		transform.position = master.transform.position;
		if (opening) {
			for (int i = 0; i < hero.Count; i++) {
				MY = new Vector2 (master.transform.position.x, master.transform.position.y);

                if (hero[i] != null)
                {

                    HEE = hero[i].transform;
                    HEP = new Vector2(HEE.position.x, HEE.position.y);
                    distanc = Vector2.Distance(MY, HEP);

                    if (distanc <= (7.5f + hero[i].coinSize / 4f))
                    {
                        // Only damagenull is cleared on leaving range. The copied sixDamageUp and
                        // sixDamageDown values stay on the hero.
                        hero[i].sixDamageUp = master.sixDamageUp;
                        hero[i].sixDamageDown = master.sixDamageDown;
                        hero[i].damagenull = true;
                    }
                    else
                    {
                        hero[i].damagenull = false;
                    }
                }
			}
		}

	}

	protected override bool canApplyEffect(Coins coin)
	{
		return Ranger.CheckInRange (coin, this);
	}

	/// <summary>
	/// Defers entirely to the base behaviour.
	/// </summary>
	public override void showAgain(){
		base.showAgain ();
	}
}
