using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A main menu page with an NPC who says one of the page's dialogues
/// </summary>
public abstract class MainUINpcCanvas : MainUICanvas
{
	public RectTransform npcDialogueContainer_RT;

	protected MainUINpcDialogue npcDialogue;

	protected abstract int GetNpcID();

	protected abstract List<string> GetNpcDialogues();

	public override void OnBeforeShow()
	{
		if (npcDialogue == null)
		{
			npcDialogue = MainUIConfig.GetInstance().GetNpcDialogue(npcDialogueContainer_RT);
		}
		npcDialogue.Setup(GetNpcID(), GetNpcDialogues());

		base.OnBeforeShow();
	}
}
