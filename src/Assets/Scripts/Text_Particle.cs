/*
 * Applies a texture, looked up by spriteName plus the server's suffix, to this object's renderer
 * when it wakes, and shares each loaded texture across all instances.
 */
using UnityEngine;
using System.Collections.Generic;
using DLC;

public class Text_Particle : MonoBehaviour
{
	public string spriteName;
	
	static Dictionary<string,Texture2D> _cachedTexture = new Dictionary<string, Texture2D> ();

	// Use this for initialization
	void Awake ()
	{
		Renderer renderer = GetComponent<Renderer> ();
		if (renderer != null) {
			string textureKey = spriteName + ServerConnection.GetInstance ().GetSuffix ();
			if (!_cachedTexture.ContainsKey (textureKey)) {
				Texture2D texture = Loader.GetTexture2D (spriteName + ServerConnection.GetInstance ().GetSuffix ());
				if (texture == null) {
					Debug.Log ("Missing Texture: " + textureKey);
				}
				// The result is stored even when null, so a missing texture is looked up and
				// logged only once per key.
				_cachedTexture [textureKey] = texture;
			}
			if (_cachedTexture [textureKey] != null) {
				renderer.material.mainTexture = _cachedTexture [textureKey];
			}
		}
	}	
}
