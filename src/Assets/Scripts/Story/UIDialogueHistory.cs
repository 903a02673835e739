/*
 * Keeps a scrolling log of played dialogue: each SCRIPT entry passed to AddItem appends a name row
 * or a narrator row, a text row and a spacer under t_content. Show and Hide toggle its visibility,
 * and Show first ends fast-forward on the handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using DLC;

public class UIDialogueHistory : MonoBehaviour {

	public GameObject go_name;
	public GameObject go_script;
	public GameObject go_space;
	public GameObject go_narrator;

	public Transform t_content;

	private float currentTextPosition;

	public StoryDialogueHandler dialogueParent;
	private bool isHistoryShown = false;
	public void Show()
	{
		isHistoryShown = true;
		dialogueParent.fastForwardEnd();
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		isHistoryShown = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The object is active while rows are built, then set back to whether the history is open.
	/// </summary>
	public void AddItem(StoryServerData data)
	{
		gameObject.SetActive(true);
		string scriptString = string.Empty;
		if(data.type.Trim().ToUpper() == "SCRIPT" )
		{
			GameObject go2 = null;
			GameObject newObject = Instantiate(go_space) as GameObject;
			// charID 0 with a blank name counts as narration: the narrator template replaces both
			// the name row and the script template.
			if (data.charID == 0 && data.charName.Trim() == string.Empty) {
				go2 = Instantiate(go_narrator) as GameObject;
			} else {
				GameObject go1 = Instantiate(go_name) as GameObject;
				string charName = data.charName;
				// Decoding does URL unescape, literal \n to newline, then entities with &amp;
				// last, so "&amp;lt;" ends as "&lt;", not "<"; <player> becomes the username.
				charName = WWW.UnEscapeURL (charName, Encoding.UTF8);
				charName = charName.Replace ("\\n", "\n");
				charName = charName.Replace ("&lt;", "<");
				charName = charName.Replace ("&gt;", ">");
				charName = charName.Replace ("&quot;", "\"");
				charName = charName.Replace ("&amp;", "&");
				charName = charName.Replace ("<player>", ServerConnection.GetInstance ().username);
				go1.GetComponent<Text> ().text = charName;
				go1.transform.SetParent (t_content);
				go2 = Instantiate(go_script) as GameObject;
				go1.transform.localScale = Vector3.one;
				// Zero horizontal offsets put the row's left and right edges on its anchors.
				go1.GetComponent<RectTransform>().offsetMin = new Vector2(0f,go1.GetComponent<RectTransform>().offsetMin.y);
				go1.GetComponent<RectTransform>().offsetMax = new Vector2(0f,go1.GetComponent<RectTransform>().offsetMax.y);
			}
			foreach(ContentServerData script in data.content)
			{
				string scriptReview = script.script;

				scriptReview = WWW.UnEscapeURL (scriptReview, Encoding.UTF8);
				scriptReview = scriptReview.Replace ("\\n", "\n");
				scriptReview = scriptReview.Replace ("&lt;", "<");
				scriptReview = scriptReview.Replace ("&gt;", ">");
				scriptReview = scriptReview.Replace ("&quot;", "\"");
				scriptReview = scriptReview.Replace ("&amp;", "&");
				scriptReview = scriptReview.Replace ("<player>", ServerConnection.GetInstance ().username);
				// Content items are joined with no separator.
				scriptString += scriptReview;
			}
			go2.GetComponent<Text>().text = scriptString;
			go2.transform.SetParent(t_content);
			newObject.transform.SetParent(t_content);
			go2.transform.localScale = Vector3.one;
			newObject.transform.localScale = Vector3.one;
			go2.GetComponent<RectTransform>().offsetMin = new Vector2(0f,go2.GetComponent<RectTransform>().offsetMin.y);
			go2.GetComponent<RectTransform>().offsetMax = new Vector2(0f,go2.GetComponent<RectTransform>().offsetMax.y);
			newObject.GetComponent<RectTransform>().offsetMin = new Vector2(0f,newObject.GetComponent<RectTransform>().offsetMin.y);
			newObject.GetComponent<RectTransform>().offsetMax = new Vector2(0f,newObject.GetComponent<RectTransform>().offsetMax.y);
		}

		gameObject.SetActive(isHistoryShown);
	}
}
