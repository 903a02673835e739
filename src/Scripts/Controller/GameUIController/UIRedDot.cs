using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The red dot on a menu button: shown with the number of new things while there are some
/// </summary>
public class UIRedDot : iMono
{
	public GameObject dot_GO;
	public Text number_Label;

	public void UpdateNumber(int number)
	{
		dot_GO.SetActive(number > 0);
		number_Label.text = number.ToString();
	}

	//a sync event (SyncEvent.SYNC_RED_DOT_...) with the new number
	public void UpdateDisplayData(CustomEvent e)
	{
		object number;
		if (e != null && e.arguments.TryGetValue("number", out number))
		{
			UpdateNumber(Convert.ToInt32(number));
		}
	}
}
