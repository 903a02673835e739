using UnityEngine;

/// <summary>A battle button told apart from the others by its id, and how long it has been held.</summary>
public class HoldButton : MonoBehaviour
{
	public int buttonId;
	public GameObject obj;
	public float holdTime;
}
