/// <summary>
/// The popup about the stage during a battle, made by MainUIConfig (its prefab holds the content)
/// </summary>
public class UIStageInfo_InGame_PopUp : iMono
{
	System.Action onClose;

	/// <summary>Shows the popup over the battle; closing it calls onClose (the battle goes on).</summary>
	public void Show(System.Action onClose)
	{
		// Each Show replaces the earlier callback, and only the latest one runs on Close.
		this.onClose = onClose;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Hides the popup before calling onClose, so the callback sees it closed; a null onClose only
	/// hides it.
	/// </summary>
	public void Close()
	{
		gameObject.SetActive(false);
		if (onClose != null)
		{
			onClose();
		}
	}
}
