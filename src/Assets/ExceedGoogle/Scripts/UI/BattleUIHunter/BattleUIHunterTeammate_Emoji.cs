/*
 * Shows an emoji over a teammate by loading its sprite by id, playing the show animation, and
 * keeping `showing` true until that animation clip's length has passed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BattleUIHunterTeammate_Emoji : MonoBehaviour
{
	public Image emoji;
	/// <summary>
	/// The cache is static, so every instance shares it and each id is loaded from Resources only
	/// once.
	/// </summary>
	private static Dictionary<int,Sprite> emojiSpriteList = new Dictionary<int, Sprite>();
	public bool showing;
	public Animation anim;
	
	public void show(int id)
	{
		emoji.sprite = getEmojiSprite(id);

		anim.Play("hunterEmojiShow");
		showing = true;
		// The pending hide is stopped first, so a new emoji stays marked as showing for the full
		// clip length instead of being cleared by an earlier timer.
		StopCoroutine("hide");
		StartCoroutine("hide",anim.GetClip("hunterEmojiShow").length);
	}
	private IEnumerator hide(float f)
	{
		yield return new WaitForSeconds(f);
		showing = false;
	}
	
	private Sprite getEmojiSprite(int id)
	{
		if(!emojiSpriteList.ContainsKey(id))
		{
			Sprite s = Resources.Load<Sprite>("emoji/UI_EMO_"+id);
			emojiSpriteList.Add(id,s);
		}
		
		return emojiSpriteList[id];
	}
}
