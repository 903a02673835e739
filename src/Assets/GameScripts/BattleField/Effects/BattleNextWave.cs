/*
 * Shows the wave banner. Play sets the label text and starts two coroutines that run side by side.
 * LabelAnim fades and slides the label in from below, holds it, then fades it out while moving it
 * up. BgAnim stretches the background's height open and closed and cross-fades its alpha.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class BattleNextWave : MonoBehaviour
{
	/// <summary>
	/// The label travels 100 units each way: it moves in over 0.3 s, waits 0.4 s, then moves out
	/// over 0.3 s.
	/// </summary>
	private const	float	LABEL_ANIM_DIS			= 100f;
	private const	float	ANIM_TIME1				= 0.30f;
	private const	float	ANIM_TIME2				= 0.70f;

	public			tk2dTextMesh			label;
	public			Image					bg;

	public void Play(int wave, int totalWave)
	{
		label.text						= "w " + wave + "/" + totalWave;
		
		StartCoroutine(LabelAnim());
		StartCoroutine(BgAnim());
	}

	private IEnumerator LabelAnim()
	{
		yield return 0;

		float time							= 0f;
		while(time<ANIM_TIME1)
		{
			float scale						= time / ANIM_TIME1;
			label.color						= new Color(1f, 1f, 1f, scale);
			// Halfway through the move (time 0.15 s, scale 0.5), alpha is 0.5 and y is -50; y
			// reaches 0 as scale reaches 1.
			label.transform.localPosition	= new Vector3(label.transform.localPosition.x, - LABEL_ANIM_DIS * (1 - scale), label.transform.localPosition.z);
			
			yield return 0;
			
			time							+= Time.deltaTime;
		}
		
		// The loop's last frame leaves scale below 1, so the end state is set exactly here.
		label.color						= new Color(1f, 1f, 1f, 1f);
		label.transform.localPosition	= new Vector3(label.transform.localPosition.x, 0f, label.transform.localPosition.z);
		
		yield return new WaitForSeconds(ANIM_TIME2 - ANIM_TIME1);
		
		time							= 0f;
		while(time<ANIM_TIME1)
		{
			float scale						= time / ANIM_TIME1;
			label.color						= new Color(1f, 1f, 1f, 1f - scale);
			label.transform.localPosition	= new Vector3(label.transform.localPosition.x, LABEL_ANIM_DIS * scale, label.transform.localPosition.z);
			
			yield return 0;
			
			time							+= Time.deltaTime;
		}
		
		label.color						= new Color(1f, 1f, 1f, 0f);
		label.transform.localPosition	= new Vector3(label.transform.localPosition.x, LABEL_ANIM_DIS, label.transform.localPosition.z);
	}

	private IEnumerator BgAnim()
	{
		yield return 0;

		Animation animation					= bg.gameObject.GetComponent<Animation>();

		AnimationCurve curveScaleX			= new AnimationCurve();
		AnimationCurve curveScaleY			= new AnimationCurve();
		AnimationCurve curveScaleZ			= new AnimationCurve();
		
		curveScaleX.AddKey(0f, 1f);
		curveScaleX.AddKey(1f, 1f);
		// Over the one-second clip, y scale opens from 0 to 1 by 0.3 s, holds until 0.7 s, and
		// closes to 0 at 1 s; x and z stay at 1.
		curveScaleY.AddKey(0f, 0f);
		curveScaleY.AddKey(ANIM_TIME1, 1f);
		curveScaleY.AddKey(ANIM_TIME2, 1f);
		curveScaleY.AddKey(1f, 0f);
		curveScaleZ.AddKey(0f, 1f);
		curveScaleZ.AddKey(1f, 1f);
		
		AnimationClip animationClip			= new AnimationClip();
		// The clip is marked legacy because the Animation component only plays legacy clips.
		animationClip.legacy				= true;
		animationClip.SetCurve(string.Empty, typeof(RectTransform), "localScale.x", curveScaleX);
		animationClip.SetCurve(string.Empty, typeof(RectTransform), "localScale.y", curveScaleY);
		animationClip.SetCurve(string.Empty, typeof(RectTransform), "localScale.z", curveScaleX);
		animation.AddClip(animationClip, "anim");
		
		animation.Play("anim");

		// Alpha snaps to 0, fades to 1 over 0.3 s, holds at 1 for 0.7 s, then fades to 0 over 1 s.
		bg.CrossFadeAlpha(0f, 0f, true);

		float time							= ANIM_TIME1;
		bg.CrossFadeAlpha(1f, time, true);

		yield return new WaitForSeconds(time);

		time								= ANIM_TIME2;
		bg.CrossFadeAlpha(1f, time, true);

		yield return new WaitForSeconds(time);
		
		time								= 1f;
		bg.CrossFadeAlpha(0f, time, true);

		yield return new WaitForSeconds(time);
	}
}
