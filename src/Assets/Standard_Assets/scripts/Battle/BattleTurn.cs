/*
 * Shows whose turn it is, using a small marker for the hero or the monster and a larger banner
 * that lasts two seconds. isShowingHero remembers which side was last shown, so showBigTurn can
 * choose the matching banner. isShowingBigTurn blocks overlapping banners and is cleared when
 * either side is hidden. The banners run as coroutines started and stopped by the same string
 * names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleTurn : MonoBehaviour
{
    public GameObject heroTurn;
    public GameObject bigHeroTurn;
    public GameObject monsterTurn;
    public GameObject bigMonsterTurn;

    private bool isShowingBigTurn;
    private bool isShowingHero;

    //the older battle display's calls: the turn display the battle UI holds, shown and hidden as the current calls do
    public static BattleTurn getInstance() { return BattleUIController.getInstance().battleTurn; }
    public void showPlayerTurn() { setHeroTurn(true); }
    public void hidePlayerTurn() { setHeroTurn(false); }
    public void showMonsterTurn() { setMonsterTurn(true); }
    public void hideMonsterTurn() { setMonsterTurn(false); }

    public void setHeroTurn(bool active)
    {
        if (active)
        {
            isShowingHero = true;
            heroTurn.SetActive(true);
        }
        else
        {
            // Stopping the banner first keeps a running one from toggling the banner or the flag
            // two seconds into a turn that has already ended.
            StopCoroutine("_bigHeroTurn");
            heroTurn.SetActive(false);
            bigHeroTurn.SetActive(false);
            // A coroutine stopped early never reaches its own reset, so the flag is cleared here.
            isShowingBigTurn = false;
        }
    }

    public void showBigHeroTurn()
    {
        // A request made while a banner is up is ignored, not queued.
        if (!isShowingBigTurn)
        {
            StartCoroutine("_bigHeroTurn");
        }
    }

    public void setMonsterTurn(bool active)
    {
        if (active)
        {
            // Only showing a side changes isShowingHero; hiding leaves the last side in place.
            isShowingHero = false;
            monsterTurn.SetActive(true);
        }
        else
        {
            StopCoroutine("_bigMonsterTurn");
            monsterTurn.SetActive(false);
            bigMonsterTurn.SetActive(false);
            isShowingBigTurn = false;
        }
    }

    public void showBigMonsterTurn()
    {
        if (!isShowingBigTurn)
        {
            StartCoroutine("_bigMonsterTurn");
        }
    }

    public void showBigTurn()
    {
        if (isShowingHero)
        {
            showBigHeroTurn();
        }
        else
        {
            showBigMonsterTurn();
        }
    }

    IEnumerator _bigHeroTurn()
    {
        isShowingBigTurn = true;
        // The small marker is hidden during the banner and is not turned back on when the banner
        // ends.
        heroTurn.SetActive(false);
        bigHeroTurn.SetActive(true);
        yield return new WaitForSeconds(2f);
        bigHeroTurn.SetActive(false);
        isShowingBigTurn = false;
    }

    IEnumerator _bigMonsterTurn()
    {
        isShowingBigTurn = true;
        monsterTurn.SetActive(false);
        bigMonsterTurn.SetActive(true);
        yield return new WaitForSeconds(2f);
        bigMonsterTurn.SetActive(false);
        isShowingBigTurn = false;
    }
}
