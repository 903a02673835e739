/*
 * Shows the synced version in myText whenever a SYNC_VERSION event arrives. It keeps myRoot alive
 * across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class Version : MonoBehaviour
{
    public Text myText;

    public GameObject myRoot;

    void Awake ()
    {
        EventManager.GetInstance().addEventListener(SyncEvent.SYNC_VERSION, gameObject, "VersionEventHandler");

        DontDestroyOnLoad(myRoot);
    }
	
	void Update ()
    {
	}

    void VersionEventHandler(CustomEvent e)
    {
        SyncEvent syncE = (SyncEvent)e;
        myText.text = "Version " + syncE.arguments["version"];

    }

    void Destroy()
    {
        DestroyObject(gameObject);
    }
}
