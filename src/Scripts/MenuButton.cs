using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button of the old menu scroll: its icon and title, a red dot for its sync event, and its callback.
/// </summary>
public class MenuButton : MonoBehaviour
{
    public Image iconImage;
    public Text titleLabel;
    public Button button;
    public UIRedDot redDot;

    private UIMenuScroll.MenuButtonData menuButtonData;

    public void setup(UIMenuScroll.MenuButtonData menuButtonData, bool isBigSize, Vector3 pos)
    {
        this.menuButtonData = menuButtonData;

        this.iconImage.sprite = menuButtonData.iconSprite;
        this.titleLabel.text = menuButtonData.text;

        if (isBigSize)
        {
            this.transform.localPosition = pos;
        }

        this.redDot.UpdateNumber(0);
        if (!string.IsNullOrEmpty(menuButtonData.evt))
        {
            EventManager.GetInstance().addEventListener(menuButtonData.evt, this.redDot.gameObject, "UpdateDisplayData");
        }

        this.button.onClick.RemoveAllListeners();
        this.button.onClick.AddListener(onClick);
    }

    public void onClick()
    {
        if (!string.IsNullOrEmpty(this.menuButtonData.soundEffect))
        {
            AudioController.Play(this.menuButtonData.soundEffect);
        }
        if (this.menuButtonData.callback != null)
        {
            this.menuButtonData.callback();
        }
    }
}
