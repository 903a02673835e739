/*
 * Dismisses a result popup: the first OnClickedNext fades and shrinks mainContent_T over 0.2s,
 * then destroys the popup and runs onAfterDismiss if one is set.
 */
using UnityEngine;

public class UIBattleResult_PopupBase : iMono 
{
	// === SERIALIZED FIELDS === //
	public RectTransform mainContent_T;

	// === PRIVATE FIELDS === //
	private bool isBusy = false;
	protected System.Action onAfterDismiss;

	// ====== PUBLIC METHODS ====== //

	public void OnClickedNext()
	{
		// isBusy is never cleared, so the dismissal runs only once however often the button is
		// clicked.
		if(isBusy)
			return;

		isBusy = true;
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_cross_button");
		
		Tween.Add(gameObject, 0.2f, (offset) => 
		{
			offset = 1f - offset;
			
			alpha = offset;
			var scale = Easing.easeOutBack(0.05f, 1f, offset);
			mainContent_T.localScale = new Vector3(scale, scale, scale);
		}, () => 
		{
			Destroy(() => 
			{
				if(onAfterDismiss != null)
				{
					onAfterDismiss();
				}
			});
		}, EaseType.linear);
	}
}
