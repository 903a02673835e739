/*
 * Loads the cover page scene on top of the current one, then destroys this object.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
	void Start() {
		Application.LoadLevelAdditive(ScreenId.COVER_PAGE);
		Destroy(gameObject);
	}
}
