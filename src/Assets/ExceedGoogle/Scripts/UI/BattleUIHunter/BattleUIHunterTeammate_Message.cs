/*
 * Displays a teammate chat message and resizes its background bubble to fit the text, up to a
 * fixed maximum size.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleUIHunterTeammate_Message : MonoBehaviour
{
	public Text msg;
	public bool showing;
	public Animation anim;
	public RectTransform bg;
	
	public void show(string text)
	{
		this.msg.text = text;
		anim.Play("hunterMsgShow");
		// Width is the text's preferred width plus 27, capped at 267; for example, a preferred
		// width of 300 still gives 267.
		float w = 27 + (msg.preferredWidth);
		if(w>267)
			w = 267;
		float h = 12.6f + msg.preferredHeight;
		if(h>84.6f)
			h = 84.6f;
		bg.sizeDelta = new Vector2(w,h);
	}
}
