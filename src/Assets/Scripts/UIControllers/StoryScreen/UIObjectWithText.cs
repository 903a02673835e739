/*
 * An AnimeUIBase that adds three public string fields, each starting empty and hidden from the
 * Inspector; Awake only calls the base.
 */
using UnityEngine;
using DLC;


public class UIObjectWithText : AnimeUIBase
{
	//Interaction Detail
	[HideInInspector]
	public string strCharacterNameText = string.Empty;

	[HideInInspector]
	public string showingDialogueStr = string.Empty;

	[HideInInspector]
	public string strDialogueText = string.Empty;

	public override void Awake()
	{
		base.Awake();
	}
}
