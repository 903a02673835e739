/*
 * Debug component that requests a stage from a game server on Start and keeps the raw reply for
 * OnGUI to show in a near full-screen text area. It also parses the reply into a JSONObject, which
 * accessData walks recursively through objects and arrays, ignoring leaf values.
 */
using UnityEngine;
using System.Collections;

public class Test : MonoBehaviour {

	private string retTxt = string.Empty;

	// Use this for initialization
	void Start () {
		StartCoroutine ( getResult ("http://game-server.example:3000/stage/?action=new&stageID=1") );
	}
	
	IEnumerator  getResult(string url){
		WWW w = new WWW (url);
		yield return w;

		string txt = w.text;
		retTxt = txt;

		JSONObject obj = new JSONObject(txt);
		accessData (obj);
	}

	private void accessData(JSONObject obj){
		switch(obj.type){   
		case JSONObject.Type.OBJECT:
			for(int i = 0; i < obj.list.Count; i++){
				// keys and list are parallel, so keys[i] names list[i].
				string key = obj.keys[i];
				JSONObject j = (JSONObject)obj.list[i];
				accessData(j);
			}
			break;
		case JSONObject.Type.ARRAY:
			foreach(JSONObject j in obj.list){
				accessData(j);
			}
			break;
		case JSONObject.Type.STRING:
			break;
		case JSONObject.Type.INTEGER:
			break;
		case JSONObject.Type.FLOAT:
			break;
		case JSONObject.Type.BOOL:
			break;
		case JSONObject.Type.NULL:
			break;			
		}
	}
	
	void OnGUI()
	{
		GUI.TextArea(new Rect(10, 10, Screen.width - 20, Screen.height-20), retTxt);
	}
}
