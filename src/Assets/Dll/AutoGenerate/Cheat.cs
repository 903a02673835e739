using UnityEngine;
using UnityEngine.UI;

/// <summary>The debug panel of a test build: it shows the game's log. Only a scene that holds it has one.</summary>
public class Cheat : MonoBehaviour {
	private static Cheat me = null;

	public Text log_Label;

	public static Cheat GetInstance() {
		if ( me == null ) {
			me = FindObjectOfType<Cheat>();
		}
		return me;
	}

	public void AddText(string text) {
		log_Label.text += text + "\n";
	}
}
