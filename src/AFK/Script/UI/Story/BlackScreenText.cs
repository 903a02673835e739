using UnityEngine;

public class BlackScreenText : MonoBehaviour {
	[HideInInspector]
	public  BlackScreenDialogue parentScript;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
