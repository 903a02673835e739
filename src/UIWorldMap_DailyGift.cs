using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The daily gift's plant: ready to collect, or the time left until the next gift.</summary>
public class UIWorldMap_DailyGift : iMono
{
    public Text timeLeft_Text;
    public GameObject ready_GO;

    private DateTime giftTime;

    public void Setup(DateTime giftTime)
    {
        this.giftTime = giftTime;
        UpdateDisplay();
    }

    void Update()
    {
        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        bool isReady = giftTime.IsPast();
        ready_GO.SetActive(isReady);
        timeLeft_Text.text = isReady ? string.Empty : TimerController.getInstance().timeToString(giftTime.GetTimeSpanFromNow(), TimerController.TimeStringType.HHMMSS);
    }
}
