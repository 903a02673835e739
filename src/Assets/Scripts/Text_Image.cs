/*
 * Swaps this object's SpriteRenderer sprite on Awake for one loaded by spriteName plus the server
 * connection's suffix.
 */
using UnityEngine;
using DLC;

public class Text_Image : MonoBehaviour
{
	public string spriteName;
	public int pixelPerUnit = 100;

	// Use this for initialization
	void Awake ()
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer> ();
		if (spriteRenderer != null) {
			string spriteKey = spriteName + ServerConnection.GetInstance ().GetSuffix ();
			Sprite sprite = Loader.GetSprite (spriteName + ServerConnection.GetInstance ().GetSuffix (), pixelPerUnit);
			// If no sprite is found, the renderer keeps its existing sprite, and objects without a
			// SpriteRenderer are skipped entirely.
			if (sprite == null) {
				Debug.Log ("Missing Sprite: " + spriteKey);
				return;
			}
			spriteRenderer.sprite = sprite;
		}
	}
	

}
