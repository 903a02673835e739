/*
 * Keeps the label's root alive across scene loads and sets the label to the version carried by
 * each SYNC_VERSION event.
 */
using UnityEngine;
using UnityEngine.UI;

public class Version2 : MonoBehaviour {
	public Text myText;
	public GameObject myRoot;
	void Awake()
	{
		// The handler is bound by its method name, so renaming VersionEventHandler requires
		// changing this string.
		EventManager.GetInstance().addEventListener( SyncEvent.SYNC_VERSION, gameObject, "VersionEventHandler");
		DontDestroyOnLoad(myRoot);
	}

	void Update () {
	}

	void VersionEventHandler(CustomEvent e)
	{
		SyncEvent syncEvent = (SyncEvent)e;
		myText.text = "Version " + syncEvent.arguments["version"];
	}

	void Destroy() {
		DestroyObject(gameObject);
	}
}
