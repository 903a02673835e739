/*
 * Plays a spinning flash on the loading bar sprite. The rotation coroutine and the fade coroutine
 * run side by side for about the same 0.6 seconds.
 */
using UnityEngine;
using System.Collections;

public class MonsterRemainRound : MonoBehaviour
{
	public tk2dSprite loadingBar;
	float time = 0.6f;
	
	/// <summary>
	/// Does nothing; the target is ignored.
	/// </summary>
	public void SetUp(Monster target) {
		
	}
	
	public void Anim() {
		StartCoroutine(Anim1());
		StartCoroutine(Anim2());
	}
	
	IEnumerator Anim1()
	{
		float rotateFrom = 0.0f;
		float rotateTo = 360.0f;
		float timeCount = 0.0f;
		
		while (timeCount <= time) {
			timeCount += Time.deltaTime;
			loadingBar.transform.rotation = Quaternion.Euler(0, 0, rotateFrom + ((rotateTo - rotateFrom) * timeCount / time));
			yield return 0;
		}
		
		loadingBar.transform.rotation = Quaternion.Euler(0, 0, rotateTo);
	}
	
	/// <summary>
	/// The fade-in phase lasts 0.4 seconds. Then the bar holds for 0.1 seconds, fades out over 0.1
	/// seconds and is hidden, for a total of about 0.6 seconds, the length of the spin.
	/// </summary>
	IEnumerator Anim2() {
		loadingBar.gameObject.SetActive(true);
		float alpthFrom = 0.0f;
		float alpthTo = 1.0f;
		float timeCount = 0.0f;
		
		while (timeCount <= time * 8/12) {
			timeCount += Time.deltaTime;
			
			loadingBar.color = new Color(1, 1, 1, alpthFrom + ((alpthTo - alpthFrom) * timeCount / (time/2)));
			yield return 0;
		}
		
		yield return new WaitForSeconds(time * 2/12);
		
		alpthFrom = 1.0f;
		alpthTo = 0.0f;
		timeCount = 0.0f;
		
		while (timeCount <= time * 2/12) {
			timeCount += Time.deltaTime;
			
			loadingBar.color = new Color(1, 1, 1, alpthFrom + ((alpthTo - alpthFrom) * timeCount / (time/6)));
			yield return 0;
		}
		
		loadingBar.color = new Color(1, 1, 1, alpthTo);
		loadingBar.gameObject.SetActive(false);
	}
}
