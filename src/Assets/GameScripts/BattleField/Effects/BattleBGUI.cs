/*
 * On screens narrower than 320:480, this moves topBg up and bottomBg down by the same amount,
 * which comes from half the leftover screen height.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleBGUI : MonoBehaviour
{
	public	Transform		topBg;
	public	Transform		bottomBg;

	private void Awake()
	{
		float ratio				= (float)Screen.width/(float)Screen.height;
		float standardRatio		= 320f/480f;

		if(standardRatio > ratio)
		{
			// Example: a 640x1136 screen gives (1136 - 960) / 2 = 88, then 88 * 1214 / 1136 ≈ 94
			// units each way.
			float standardHeight		= (Screen.height - Screen.width/320f * 480f)/2f;
			float realHeight			= standardHeight * 1214f/(float)Screen.height;

			topBg.localPosition		= new Vector3(topBg.localPosition.x, topBg.localPosition.y + realHeight, topBg.localPosition.z);
			bottomBg.localPosition	= new Vector3(bottomBg.localPosition.x, bottomBg.localPosition.y - realHeight, bottomBg.localPosition.z);

		}
	}
}
