/*
 * Shows a count in a small panel, either as "current" or as "current/max", and hides the panel
 * when there is nothing to show. The int overload picks the format and activates the panel, then
 * passes the text to the string overload, which only sets the label or hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUICountPanel : iMono
{
    [SerializeField] public GameObject panel_GO;
    [SerializeField] public Text label;

    /// <summary>
    /// A max below zero means no upper bound, so only the current value is shown. When both values
    /// are negative the panel is hidden through the string overload.
    /// </summary>
    public void Setup(int current, int max=-1)
    {
        if (current < 0 && max < 0)
            Setup(null);
        else
        {
            panel_GO.SetActive(true);
            if (max < 0)
            {
                Setup(current.ToNumberString());    
            }
            else
            {
                Setup(current.ToNumberString() + "/" + max.ToNumberString());
            }
            
        }
    }

    /// <summary>
    /// A non-empty message only updates the label and leaves the panel's active state unchanged,
    /// while null or empty hides the panel.
    /// </summary>
    public void Setup(string message)
    {
        if (string.IsNullOrEmpty(message))
        {
            panel_GO.SetActive(false);
        }
        else
        {
            label.text = message;
        }
    }
}
