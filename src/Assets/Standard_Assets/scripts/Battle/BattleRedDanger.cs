/*
 * Flashes a red overlay a given number of times in a coroutine, and hiding can cut it short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleRedDanger : MonoBehaviour
{
    public Image redDanger;
    private const float animTime1 = 0.1f;
    private const float animTime2 = 0.1f;
    private const float animTime3 = 0.1f;
    private const float animTime4 = 0f;

    /// <summary>
    /// The overlay starts hidden until show.
    /// </summary>
    void Start()
    {
        redDanger.enabled = false;
    }

    public void show(int count)
    {
        StartCoroutine("_show", count);
    }

    private IEnumerator _show(int count)
    {
        redDanger.enabled = true;
        // Each flash fades in over animTime1, holds for animTime2, fades out over animTime1, then
        // waits animTime4, about 0.3 seconds in all.
        for (int i = 0; i < count; ++i)
        {
            float time = 0;
            while (time < animTime1)
            {
                float v = time / animTime1;
                redDanger.color = new Color(1, 1, 1, v);
                yield return new WaitForFixedUpdate();
                time += Time.fixedDeltaTime;
            }

            // Snap to full after the fade loop, which can stop just short.
            redDanger.color = new Color(1, 1, 1, 1);
            yield return new WaitForSeconds(animTime2);
            time = 0;
            while (time < animTime1)
            {
                float v = time / animTime1;
                redDanger.color = new Color(1, 1, 1, 1 - v);
                yield return new WaitForFixedUpdate();
                time += Time.fixedDeltaTime;
            }

            redDanger.color = new Color(1, 1, 1, 0);
            yield return new WaitForSeconds(animTime4);
        }

        redDanger.enabled = false;
    }

    public void hide()
    {
        // Stop by the same name used to start the coroutine, then hide the overlay even mid-flash.
        StopCoroutine("_show");
        redDanger.enabled = false;
    }
}
