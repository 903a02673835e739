using UnityEngine;
using System.Collections;

/// <summary>The points of a hit circle: they fly from the circle to their score on the minigame HUD, then hide.</summary>
public class SoulPoint_MinigameScore : MonoBehaviour
{
    private const float FLY_TIME = 0.5f;

    public static Camera BattleSceneCamera = null;
    public static Camera UICamera = null;

    float flyTime = 0;

    public static void SetUp(Camera theUICamera, Camera theBattleSceneCamera)
    {
        UICamera = theUICamera;
        BattleSceneCamera = theBattleSceneCamera;
    }

    public void GoSoul(Transform target)
    {
        flyTime = FLY_TIME;
        StartCoroutine(fly(target));
    }

    /// <summary>How long the flight takes (0 before it starts).</summary>
    public float getFlyTime()
    {
        return flyTime;
    }

    private IEnumerator fly(Transform target)
    {
        Vector3 from = transform.position;
        Vector3 to = from;
        if (target != null && UICamera != null && BattleSceneCamera != null)
        {
            to = BattleSceneCamera.ScreenToWorldPoint(UICamera.WorldToScreenPoint(target.position));
            to.z = from.z;
        }
        float time = 0;
        while (time < flyTime)
        {
            transform.position = Vector3.Lerp(from, to, time / flyTime);
            time += Time.deltaTime;
            yield return 0;
        }
        transform.position = to;
        flyTime = 0;
        gameObject.SetActive(false);
    }
}
