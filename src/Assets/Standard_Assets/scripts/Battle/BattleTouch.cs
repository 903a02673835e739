/*
 * Counts pointers held on the battle touch area, and notifies the scene controller every frame
 * while any are down and on each release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BattleTouch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    int pointDown = 0;

    public bool touching
    {
        get
        {
            Debug.Log(pointDown);
            return pointDown > 0;
        }
    }

    /// <summary>
    /// Set in Awake, so the instance reached is the one that awoke last.
    /// </summary>
    public static BattleTouch instance;

    void Awake()
    {
        instance = this;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        ++pointDown;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        --pointDown;
        TempSceneController.GetInstance().onTouch();
    }

    void LateUpdate()
    {
        if (pointDown > 0)
        {
            TempSceneController.GetInstance().onTouch();
        }
    }
}
