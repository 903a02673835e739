/*
 * Shows the island and stage names for two seconds, then hides them; the caller must run show as a
 * coroutine for the hide to happen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleStageName : MonoBehaviour
{
    public Text islandNameText;
    public Text stageNameText;

    public IEnumerator show(string islandName, string stageName)
    {
        islandNameText.text = islandName;
        stageNameText.text = stageName;
        this.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        this.gameObject.SetActive(false);
    }
}
