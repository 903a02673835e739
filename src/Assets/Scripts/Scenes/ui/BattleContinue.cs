using UnityEngine;

/// <summary>The "continue?" panel shown when every hero has fallen.</summary>
public class BattleContinue : MonoBehaviour
{
	public void show()
	{
		gameObject.SetActive(true);
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}
}
