/*
 * Plays one story dialogue prefab: it shows the prefab, then hides it and reports back to
 * StoryDialogueHandler. Setup stores the sound and effect callbacks, and Play stores the done
 * callback and data, resets the animation and particles, and starts ShowPrefab. ShowPrefab runs
 * the intro and then, if autoDisappear is set, HidePrefab. HidePrefab runs the outro and ends in
 * PrefabDisappeared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class DialoguePrefabScript : MonoBehaviour {
	/// <summary>
	/// Cleared after its first call, so PrefabDisappeared reports to the handler at most once per
	/// Play.
	/// </summary>
	private StoryDialogueHandler.ReportScriptDoneDelegate reportToHandler;
	private StoryDialogueHandler.ReportScriptPlayBGDelegate playBG;
	private StoryDialogueHandler.ReportScriptPlayBGDelegate playSFX;
	private StoryDialogueHandler.ReportScriptPlayBGDelegate playEffect;

	public AnimationClip startClip;
	public AnimationClip endClip;
	public Animation anim;

	public float myDelay;
	public bool autoDisappear = true;
	public ContentServerData data;
    public Image myImage;

	private bool isLeaving = false;
	public void Setup(StoryDialogueHandler.ReportScriptPlayBGDelegate _playBGdelegate = null, StoryDialogueHandler.ReportScriptPlayBGDelegate _playSFXdelegate = null,
					  StoryDialogueHandler.ReportScriptPlayBGDelegate _playEFXdelegate = null)
	{
		playBG = _playBGdelegate;
		playSFX = _playSFXdelegate;
		playEffect = _playEFXdelegate;
	}
	
	public void Play(StoryDialogueHandler.ReportScriptDoneDelegate _delegate, ContentServerData _data, bool _autoDisappear = false)
	{
		isLeaving = false;
		reportToHandler = _delegate;
		data = _data;
		myDelay = _data.delay;
		gameObject.SetActive(true);
		// Play only ever turns autoDisappear on. Passing false keeps the current value, and the
		// field starts as true.
		if (_autoDisappear == true) {
			autoDisappear = true;
		}

		if(anim == null){
			anim = gameObject.GetComponentInChildren<Animation>();
		}
		if(anim != null) {
			anim.Rewind();
		}

		ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>();
		if(pss != null && pss.Length > 0){
			foreach(ParticleSystem ps in pss){
				ps.Clear();
				// Each system is cleared, simulated through one full duration, given one burst's
				// worth of particles and played, so it restarts from an already populated state.
				ps.Simulate(ps.duration,true,true);
				ps.Emit(ps.emission.burstCount);
				ps.Play();
			}
		}
		if(playSFX != null) {
			playSFX(_data.SFX);
		}
		StartCoroutine(ShowPrefab());
	}

	private IEnumerator ShowPrefab()
	{
		if(anim == null){
			anim = gameObject.GetComponentInChildren<Animation>();
		}
		AudioSource sfx = gameObject.GetComponent<AudioSource>();
		if (sfx != null) {
			sfx.Stop();
			sfx.Play();
		}
		if(anim != null) {
			if(startClip != null) {
				// startClip only supplies a name, so a clip with that name must already be on the
				// Animation.
				anim.clip = anim.GetClip(startClip.name);
			}
			anim.Play();
			yield return new WaitForSeconds(anim.clip.length);
		}
		else if(myImage != null) {
			// An instant fade to transparent followed by a two-second fade to opaque makes the
			// image fade in, and the wait below matches the fade.
			myImage.CrossFadeAlpha(0f,0f,true);
			myImage.CrossFadeAlpha(1f,2f,true);
			yield return new WaitForSeconds(2f);
		}
		// The effect callback fires only after the intro finishes.
		if(data.effect != string.Empty) {
			PlayEffect(data.effect);
		}
		if(autoDisappear){
			StartCoroutine(HidePrefab());
		}
	}
	
	public void PrefabDisappeared()
	{
		// A click and the automatic hide can both run HidePrefab. After the first report the
		// delegate is null, so the second call does nothing. The parent object is deactivated, not
		// this one.
		if(reportToHandler != null){
			reportToHandler();
			reportToHandler=null;
			transform.parent.gameObject.SetActive(false);
		}
	}
	
	public void PlayEffect(string effect)
	{
		if(playEffect != null) {
			playEffect(effect);
		}
	}
	public IEnumerator HidePrefab()
	{
        //I KNOW This is a stupid idea. But not sure animation event be triggered correctly
		yield return new WaitForSeconds(myDelay);


		if(anim == null){
			anim = gameObject.GetComponentInChildren<Animation>();
		}
		if(anim != null && endClip != null) {
			AnimationClip _endClip = anim.GetClip(endClip.name);
			if( _endClip != null) {
				anim.clip = _endClip;
				anim.Play();
				yield return new WaitForSeconds(anim.clip.length);
			}
			else {
				// When the Animation lacks endClip, it is added under its own name so later hides
				// can find it.
				anim.AddClip(endClip,endClip.name);
				anim.clip = anim.GetClip(endClip.name);
				anim.Play();
				yield return new WaitForSeconds(anim.clip.length);
			}
			PrefabDisappeared();
		}
		else {
			if(myImage != null) {
				myImage.CrossFadeAlpha(0f,2f,true);
				yield return new WaitForSeconds(2f);
			}
			PrefabDisappeared();
		}
	}

	public void PrefabClick(){
		isLeaving = true;
		AudioController.Play("Sounds/SFX Master/ogg/Dialogue/dialogue_skip");
		// The skip still waits myDelay before the outro plays.
		StartCoroutine(HidePrefab());
	}
}
