/*
 * Sets up one gacha shop slot from a GachaCategory and sends the chosen purchase to the gacha
 * screen. setup picks the gem or the friend-point layout by currency. For friend points it also
 * computes friendMaxDraw, the number of draws the player can afford, capped at 10.
 * OnScrollBarValueChange and onClickBuy both turn the scrollbar value into a draw count with the
 * same formula, so setup must run before either is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaSlot : MonoBehaviour
{
    public Sprite friendDefaultSprite;
    public Sprite gemDefaultSprite;
    public Image banner;
    public Image updateBanner;

    public GameObject gemGroup; //Gem
    public GameObject friendGroup; //Friend

    public Text desLabel;
    public Text friendPointLabel;

    public Scrollbar friendScrollBar;
    public Text friendDrawTimeLabel;

    /// <summary>
    /// Draw count for friend-point slots, kept between 1 and 10 by setup; for example, 250 points
    /// at 100 per draw gives 2.
    /// </summary>
    private int friendMaxDraw;

    /// <summary>
    /// Starts at -1 so the first scrollbar change always plays the click sound.
    /// </summary>
    private int lastAmount = -1;
    private GachaCategory gachaCategory;

    public void setup(GachaCategory gachaCategory)
    {
        this.gachaCategory = gachaCategory;
        switch (gachaCategory.currency)
        {
            case UserDefine.CurrencyType.DIAMOND:
                gemGroup.SetActive(true);
                friendGroup.SetActive(false);
                friendPointLabel.gameObject.SetActive(false);
                // With an empty banner name, the sprite already on the Image is kept, but it is
                // still resized to its native size.
                if(gachaCategory.banner!= string.Empty)
                {
                    banner.sprite = UIResource.GetGachaBannerSprite(gachaCategory.banner);
                }
                banner.SetNativeSize();
                desLabel.text = string.Format(StringDefine.GACHA_GEM_DES , gachaCategory.amount);
                break;
            case UserDefine.CurrencyType.PAL:
                gemGroup.SetActive(false);
                friendGroup.SetActive(true);
                friendPointLabel.gameObject.SetActive(true);
                friendPointLabel.text = GlobalData.GetInstance().playerProfile.friendPoint + string.Empty;
                if (gachaCategory.banner != string.Empty)
                {
                    banner.sprite = UIResource.GetGachaBannerSprite(gachaCategory.banner);
                }
                banner.SetNativeSize();
                desLabel.text = string.Format(StringDefine.GACHA_FRIEND_DES , gachaCategory.amount);
                friendMaxDraw = (int)GlobalData.GetInstance().playerProfile.friendPoint / gachaCategory.amount;
                // Fewer points than one draw still yields 1, so the slider always offers at least
                // a single draw.
                friendMaxDraw = friendMaxDraw <= 0 ? 1 : friendMaxDraw;
                friendMaxDraw = friendMaxDraw >= 10 ? 10 : friendMaxDraw;
                // A single draw gets two steps, at values 0 and 1, and both positions map back to
                // 1 draw in the value handlers.
                friendScrollBar.numberOfSteps = friendMaxDraw == 1 ? 2 : friendMaxDraw;
                friendScrollBar.value = 1;
                friendDrawTimeLabel.text = friendMaxDraw + string.Empty;
                break;
        }
        updateBanner.gameObject.SetActive(false);
    }

    public void OnScrollBarValueChange()
    {
        int currentIndex = 0;
        if(friendMaxDraw == 1)
        {
            currentIndex = 1;
        }
        else
        {
            // Example with 4 draws and 4 steps: values 0, 1/3, 2/3 and 1 give 1, 2, 3 and 5, and
            // the cap turns 5 into 4.
            currentIndex = (int)(friendMaxDraw * friendScrollBar.value) + 1;
            currentIndex = (currentIndex > friendMaxDraw) ? friendMaxDraw : currentIndex;
        }
        friendDrawTimeLabel.text = currentIndex + string.Empty;
        if(lastAmount != currentIndex)
        {
            playScrollSoundEffect();
        }
        lastAmount = currentIndex;
    }

    private void playScrollSoundEffect()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/Gacha/gacha_amount_toggle_click", 0f, false);
    }
    
    public void onClickBuy(int amount)
    {
        if(gachaCategory.currency == UserDefine.CurrencyType.PAL)
        {
            // Friend-point slots ignore the passed amount and read the count from the scrollbar,
            // while gem slots pass the amount through unchanged.
            amount = (int)(friendMaxDraw * friendScrollBar.value) + 1;
            amount = (amount > friendMaxDraw) ? friendMaxDraw : amount;
        }
        (UIController.getInstance() as MainUIController).uIGacha.buyConfirm(gachaCategory ,amount);
    }
}
