/*
 * Drives the force gauge: play switches between the flick bar and the drag bar and animates the
 * chosen bar's horizontal scale to a target value over 0.3 seconds. reset either clears both bars
 * or animates the gauge back down. The last mode is kept in isFlick so that reset and the
 * coroutine know which bar to drive.
 */
using UnityEngine;
using System.Collections;

public class BattleForceBar : MonoBehaviour {

	private const float ANIM_TIME = 0.3f;

	public Transform flickBar;
	public GameObject flickIcon;
    public GameObject flickIconEffect;

    public Transform dragBar;
	public GameObject dragIcon;

	private bool isFlick = false;

	public void show() {
		this.gameObject.SetActive(true);
		this.reset(false);
	}
		
	public void reset(bool withAnim = true) {
        // A nonzero flick display setting forces the parent gauge visible.
        if (GlobalData.GetInstance().gameSetting.flickDisplay != 0)
        {

            this.gameObject.transform.parent.gameObject.SetActive(true);
        }
		if (withAnim && this.gameObject.transform.parent.gameObject.activeSelf) {
			this.play(isFlick, 0f);
		}
		else {
			flickBar.localScale = new Vector3(0f, 1f, 1f);
			dragBar.localScale = new Vector3(0f, 1f, 1f);
		}
	}

	 public void play(bool isFlick, float value) {
		if(!this.gameObject.activeSelf)
			return;

		this.isFlick = isFlick;

        if (isFlick)
        {
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/opening_start_button");
        }

		flickBar.gameObject.SetActive(isFlick);
		flickIcon.SetActive(isFlick);
		
		dragBar.gameObject.SetActive(!isFlick);
		dragIcon.SetActive(!isFlick);
		
		// Stopping by name first keeps only one anim coroutine running, so a new value replaces an
		// animation already in progress.
		this.StopCoroutine("anim");
		this.StartCoroutine("anim",value);
	}

	private IEnumerator anim(float toValue) {
		Transform bar = isFlick ? flickBar : dragBar;
		// The bar restarts from zero each time, so fromValue is 0 and the scale grows linearly to
		// toValue.
		bar.localScale = new Vector3(0f, 1f, 1f);
		
		float time = 0f;
		float fromValue = bar.localScale.x;
		float _v = toValue - fromValue;
		
		while(time < ANIM_TIME){		
            float v = fromValue + _v * time / ANIM_TIME;
			bar.localScale = new Vector3(v, 1, 1);
            // flick bar animation
            if(isFlick)
            {
                float s = 1;
                // The icon pulse runs in phases: it grows during the first quarter (0.075 s),
                // eases back until 0.225 s, and then stays at scale 1.
                if (time < ANIM_TIME / 4)
                {
                    s = 1.2f * time / ANIM_TIME / 4;
                }
                else if (time - ANIM_TIME /4 < ANIM_TIME / 2)
                {
                    float t = time - ANIM_TIME / 4;
                    s = 1.2f - 0.2f * t / ANIM_TIME / 2;
                }
               
                flickIcon.transform.localScale = new Vector3(s, s, 1f);
            }
            yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
		}
		
		bar.localScale = new Vector3(toValue, 1f, 1f);
	}
}
