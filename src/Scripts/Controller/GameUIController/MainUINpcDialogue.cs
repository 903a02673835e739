using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The NPC of a page and its speech bubble: a tap on the NPC says the next of its dialogues
/// </summary>
public class MainUINpcDialogue : iMono
{
	public Text dialogue_Label;
	public Button npc_Button;

	public int npcID { get; private set; }

	private List<string> dialogues = new List<string>();
	private int dialogueIndex = -1;

	public void Setup(int npcID, List<string> dialogues)
	{
		this.npcID = npcID;
		this.dialogues = dialogues ?? new List<string>();
		dialogueIndex = -1;

		npc_Button.onClick.RemoveAllListeners();
		npc_Button.onClick.AddListener(OnClicked_Npc);

		OnClicked_Npc();
	}

	public void OnClicked_Npc()
	{
		if (dialogues.Count == 0)
		{
			dialogue_Label.gameObject.SetActive(false);
			return;
		}

		dialogueIndex = (dialogueIndex + 1) % dialogues.Count;
		dialogue_Label.gameObject.SetActive(true);
		dialogue_Label.text = Translate.T(dialogues[dialogueIndex]);
	}
}
