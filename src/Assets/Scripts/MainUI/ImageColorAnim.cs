/*
 * Copies the public colour onto the required Image every fixed step.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Image))]
public class ImageColorAnim : MonoBehaviour
{
	public Color color;
	
	void FixedUpdate() {
		GetComponent<UnityEngine.UI.Image>().color = color;
	}
}
