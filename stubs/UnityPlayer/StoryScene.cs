// What the Story scene file holds besides its root controller (scenes are not written): the dialogue's anchor
// points (for one portrait, one in the middle; for two, one each side), and its buttons wired as the scene's
// inspector wires them (nextButton → DialogueUI.OnClickHandleNext, skipButton → StoryDialogueHandler.SkipDialogue,
// historyButton → historyReview.Show; the history, held closed, has a Close button → historyReview.Hide).
// The dialogue box's clips call back as their animation events do: the pop-up clip, played when the box is
// enabled, shows the text at its end (ShowText); the close clip hides it (HideText).
// It comes first among the scene's roots, so the dialogue finds its anchors when it wakes.
using UnityEngine;
using UnityEngine.UI;

public class StoryScene : MonoBehaviour
{
	public StoryDialogueHandler handler;
	DialogueUI dialogue;
	bool popped;

	void Awake()
	{
		dialogue = handler.dialogueUI.AddComponent<DialogueUI>();
		float[][] layouts = { new[] { 0f }, new[] { -200f, 200f } };
		foreach (float[] layout in layouts)
		{
			var group = new GameObject("anchors " + layout.Length);
			group.transform.SetParent(dialogue.anchorPoints.transform, false);
			foreach (float x in layout)
			{
				var point = new GameObject("anchor", typeof(RectTransform));
				point.transform.SetParent(group.transform, false);
				point.transform.localPosition = new Vector3(x, -100f, 0f);
			}
		}
		dialogue.nextButton.AddComponent<Button>().onClick.AddListener(dialogue.OnClickHandleNext);
		handler.skipButton.AddComponent<Button>().onClick.AddListener(handler.SkipDialogue);
		dialogue.historyButton.AddComponent<Button>().onClick.AddListener(handler.historyReview.Show);
		CoverPageScene.AddButton(handler.historyReview.transform, "Close").onClick.AddListener(handler.historyReview.Hide);
		handler.historyReview.gameObject.SetActive(false);
	}

	void Update()
	{
		if (dialogue.enable && !popped) dialogue.ShowText();
		else if (!dialogue.enable && popped) dialogue.HideText();
		popped = dialogue.enable;
	}
}
