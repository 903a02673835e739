/*
 * Reusable scroll list for menu pages. Show lays out one pooled button per data entry, sizes the
 * scroll content to fit and resets the scroll position, while Hide only switches the content off.
 * Pages pass their entries as MenuButtonData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIMenuScroll : MonoBehaviour 
{   
    private const float PADDINGX = 0.0f;
    private const float PADDINGY = -128.0f;
    
    public GameObject content;
    public List<MenuButton> menuButtonList;
    public RectTransform scrollContent;
    public ScrollRect scrollRect;
    private MainUIController mainUIController;
    
    private void Awake()
    {
        mainUIController = UIController.getInstance() as MainUIController;  
    }

    public void Show(List<MenuButtonData> menuButtonData, bool isBigSize = true)
    {
        // All pooled buttons are hidden first so leftovers from a longer previous list do not
        // show.
        for (int i = 0; i < menuButtonList.Count; i++)
        {
            menuButtonList[i].gameObject.SetActive(false);
        }
        
        for (int i = 0; i < menuButtonData.Count; i++)
        {
            MenuButton menuButton;
            
            // When the list has more entries than buttons, the pool grows by cloning the first
            // button, and the clones are kept for later shows.
            if (i >= menuButtonList.Count)
            {
                menuButton = Instantiate(menuButtonList[0]) as MenuButton;
                menuButton.transform.SetParent(this.scrollContent);
                
                menuButtonList.Add(menuButton);
            }
            else
            {                
                menuButton = menuButtonList[i];
            }
            menuButton.gameObject.SetActive(true);
            menuButton.setup(menuButtonData[i], isBigSize, getButtonPos(i, isBigSize));
        }
        
        // The height comes from the last shown button and is never under 1000, so at least one
        // entry is needed. Example: with the first button at y 0, ten entries put the last at
        // -1152, giving -(-1152 + 812) + 1000 = 1340.
        float contentPosY = -(menuButtonList[menuButtonData.Count - 1].transform.localPosition.y + 1024.0f - 212.0f)  + 1000.0f;    
            
        contentPosY = (contentPosY < 1000.0f) ? 1000 : contentPosY;
        this.scrollContent.sizeDelta = new Vector2(this.scrollContent.sizeDelta.x, contentPosY);
        this.scrollContent.transform.localPosition = new Vector3(0.0f, 500.0f, 0.0f);
        
        this.content.SetActive(true);
        
        // Scrolling is turned off while the controller is in tutorial mode.
        this.scrollRect.enabled = !mainUIController.isTutorial;
    }
    
    public void Hide()
    {   
        this.content.SetActive(false);
    }
    
    public Vector3 getButtonPos(int index, bool isBigSize)
    {
        if (isBigSize)
        {
            // The large layout stacks buttons 128 units apart, going down from the first button's
            // y; the small layout puts every button at the origin.
            return new Vector3(  PADDINGX, 
                                 menuButtonList[0].transform.localPosition.y + PADDINGY * index, 
                                 0.0f);
        }
        return new Vector3(0.0f, 0.0f, 0.0f);
    }

    public struct MenuButtonData
    {
        public Sprite iconSprite;
        public string text;
        public MenuButtonCallback callback;
        public string evt;
        public string soundEffect;
        
        public MenuButtonData(Sprite iconSprite, string text, MenuButtonCallback callback, string evt = "", string soundEffect = "")
        {
            this.iconSprite = iconSprite;
            this.text = text;
            this.callback = callback;
            this.evt = evt;
            this.soundEffect = soundEffect;
        }
    }

    public delegate void MenuButtonCallback();
}
