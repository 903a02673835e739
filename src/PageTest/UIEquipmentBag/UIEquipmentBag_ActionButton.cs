/*
 * A click reaches the stored callback only while the button is enabled. SetEnable also sets the
 * Button's interactable flag and tints panel, icon and label white or half grey. isButtonEnable
 * starts false, so clicks are ignored until SetEnable(true) is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEquipmentBag_ActionButton : NonDrawingGraphic
{
	public Button button;
	public Image panelImage;
	public Image iconImage;
	public Text label;
	
	private System.Action onClicked;
	private bool isButtonEnable;
	private static Color whiteColor = new Color(1f, 1f, 1f, 1f);
	private static Color darkColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	
	public void Setup( string title, System.Action onClicked )
	{
		this.onClicked = onClicked;
		this.label.text = Translate.T (title);
	}
	
	public void OnClicked()
	{
		if( onClicked != null && isButtonEnable )
		{
			onClicked.Invoke ();
		}
	}
	
	public void SetEnable( bool isButtonEnable )
	{
		this.isButtonEnable = isButtonEnable;
		this.button.interactable = isButtonEnable;
		this.panelImage.color = isButtonEnable? whiteColor : darkColor;
		this.iconImage.color = isButtonEnable? whiteColor : darkColor;
		this.label.color = isButtonEnable? whiteColor : darkColor;
	}
}
