using UnityEngine;
using UnityEngine.UI;

public class TextColorAnim : MonoBehaviour
{
	public Color color;
	
	// Update is called once per frame
	void Update ()
	{
		GetComponent<Text> ().color = color;
	}
}
