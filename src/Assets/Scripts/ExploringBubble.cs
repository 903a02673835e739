using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bubble over an island while its explorer is out: searching, or done
/// </summary>
public class ExploringBubble : iMono
{
    public GameObject bubble_GO;
    public Text status_Label;

    public static ExploringBubble Load(RectTransform parent_RT)
    {
        return InstantiateAt<ExploringBubble>(MainUIConfig.GetInstance().exploringBubble_GO, parent_RT, true);
    }

    public void Setup(UIExplorerData explorerData)
    {
        bubble_GO.SetActive(explorerData.isExplorering);
        status_Label.text = !explorerData.isExplorering ? string.Empty : Translate.T(explorerData.isExplorerDone ? "EXPLORER_DONE" : "EXPLORER_SEARCHING");
    }
}
