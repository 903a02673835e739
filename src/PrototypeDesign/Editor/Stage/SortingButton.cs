/*
 * setup stores a label, a ListOrder and a callback. onClickButton passes that order and the button
 * itself to the callback, and does nothing when no callback was given.
 */
using UnityEngine;
using UnityEngine.UI;

public class SortingButton : MonoBehaviour
{
	public Text label;
	private ButtonCallback buttonCallback;
	private UIDefine.ListOrder listOrder;

	// Use this for initialization
	public void setup(string text, UIDefine.ListOrder listOrder, ButtonCallback buttonCallback) {

		label.text = text;
		this.listOrder = listOrder;
		this.buttonCallback = buttonCallback;
	}
	
	public void onClickButton() {
		if (buttonCallback != null) {
			buttonCallback (listOrder, this);
		}
	}

	public delegate void ButtonCallback(UIDefine.ListOrder listOrder, SortingButton sortingButton);
}
