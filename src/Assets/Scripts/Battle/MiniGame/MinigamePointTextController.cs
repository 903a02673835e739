using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>A circle of the minigame: the points it gives and the label that shows them.</summary>
public class MinigamePointTextController : MonoBehaviour
{
    public Text textObject;
    public Animation circleAnimation;

    ObscuredInt point = 0;

    public void setPointText(int point)
    {
        this.point = point;
        textObject.text = point.ToString();
    }

    public ObscuredInt getPoint()
    {
        return point;
    }
}
