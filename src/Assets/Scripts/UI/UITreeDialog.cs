using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public delegate void TreeDialogCallback();

/// <summary>
/// The tutorial dialog of the tree (or another character): its texts are shown one by one, a tap goes to the next;
/// after the last one it closes and calls back, or shows its two buttons (replay and OK)
/// </summary>
public class UITreeDialog : UI
{
	public enum UITreeDialogChar
	{
		TREE,
		TOM,
	}

	public Text dialogText;
	public Button nextButton;
	public Button replayButton;
	public Text replayButtonText;
	public Button okButton;
	public Text okButtonText;
	public GameObject[] charObjects;

	List<string> textList = new List<string>();
	int textIndex = 0;
	TreeDialogCallback onFinished;
	TreeDialogCallback onReplay;
	bool withButtons = false;

	protected override void Awake()
	{
		nextButton.onClick.AddListener(OnClickNext);
		replayButton.onClick.AddListener(OnClickReplay);
		okButton.onClick.AddListener(OnClickOK);
	}

	public void Show(List<string> textList, TreeDialogCallback treeDialogCallback, UITreeDialogChar theChar = UITreeDialogChar.TREE)
	{
		withButtons = false;
		onFinished = treeDialogCallback;
		onReplay = null;
		Setup(textList, theChar);
	}

	public void Show(List<string> textList, string replayText, string okText, TreeDialogCallback okCallback, TreeDialogCallback replayCallback)
	{
		withButtons = true;
		onFinished = okCallback;
		onReplay = replayCallback;
		replayButtonText.text = replayText;
		okButtonText.text = okText;
		Setup(textList, UITreeDialogChar.TREE);
	}

	void Setup(List<string> textList, UITreeDialogChar theChar)
	{
		this.textList = textList ?? new List<string>();
		textIndex = 0;

		for (int i = 0; i < charObjects.Length; i++)
		{
			charObjects[i].SetActive(i == (int)theChar);
		}

		gameObject.SetActive(true);
		ShowText();
	}

	void ShowText()
	{
		bool isLast = textIndex >= textList.Count - 1;
		dialogText.text = textIndex < textList.Count ? textList[textIndex] : string.Empty;
		nextButton.gameObject.SetActive(!(isLast && withButtons));
		replayButton.gameObject.SetActive(isLast && withButtons);
		okButton.gameObject.SetActive(isLast && withButtons);
	}

	public override void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnClickNext()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		if (textIndex < textList.Count - 1)
		{
			textIndex++;
			ShowText();
		}
		else if (!withButtons)
		{
			Finish(onFinished);
		}
	}

	public void OnClickOK()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_ok_button");
		Finish(onFinished);
	}

	public void OnClickReplay()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		Finish(onReplay);
	}

	void Finish(TreeDialogCallback callback)
	{
		UIController uIController = UIController.getInstance();
		if (uIController != null && uIController.GetPopupList().Contains(this))
		{
			uIController.hideTreeDialog();
		}
		else
		{
			Hide();
		}

		if (callback != null)
		{
			callback();
		}
	}

	public override void onClickBack()
	{
		OnClickNext();
	}
}
