using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;

/// <summary>
/// Persists across scene loads and reports the first error-level Unity log to the server; later
/// ones are dropped until Reset clears hasError.
/// </summary>
public class DebugLogger : MonoBehaviour {
	private bool hasError = false;
	private bool inited = false;

	// Static reference to our singleton
	private static DebugLogger me = null;

	void Awake(){
		DontDestroyOnLoad (gameObject);
	}

	// Lazily-initialising singleton accessor. You can also explicitly 
	// initialise it in a prelaunch scene if you like.
	public static DebugLogger GetInstance() {

		// If we don't have a reference yet...
		if ( me == null ) {

			// Attempt to find an existing object of the right type
			DebugLogger tempMe = FindObjectOfType<DebugLogger>();

			if ( tempMe != null ) {
				// We found one! Use that.
				me = tempMe;
			} else {
				
				// Ask Unity to create a game object for us, then attach one of
				// our components to it. That component becomes our instance!
				me = new GameObject( "DebugLogger" ).AddComponent<DebugLogger>();
			}
		}

		// Return the static member
		return me;
	}

	public static void Reset(){
		DebugLogger.GetInstance ().hasError = false;
	}

	void OnEnable(){
		// The flag keeps this component from subscribing HandleLog twice.
		if (inited == false) {
			inited = true;
			Application.logMessageReceived += HandleLog;
		}
	}

	void OnDisable(){
		Application.logMessageReceived -= HandleLog;
	}

	IEnumerator WaitSecondLog(string logMessage){
		yield return new WaitForFixedUpdate();

		// "\r\n" must be replaced before "\n"; in the other order "a\r\nb" becomes "a\r\\r\\nb"
		// and keeps a raw carriage return.
		logMessage = logMessage.Replace ("\r\n", "\\r\\n");
		logMessage = logMessage.Replace ("\n", "\\r\\n");
		logMessage = WWW.EscapeURL (logMessage);

		ServerConnection.GetInstance ().Logger (logMessage);
	}

	/// <summary>
	/// Submits the log.
	/// </summary>
	/// <param name="logMessage">Log message.</param>
	public void SubmitLog(string logMessage){

		if (UIController.getInstance () != null) {
			UIController.getInstance ().showLoading ();
		}

		StartCoroutine (WaitSecondLog(logMessage));
	}

	public void PromptError(int errorCode, int handlingCode = 999){
		if (UIController.getInstance () != null) {
			// Set before the popup so HandleLog stops submitting while the error is shown.
			hasError = true;
			UIController.getInstance ().hideLoading ();
			SCServer.ServerError err = ErrorHandler.ErrorHandling (handlingCode);
			err.errorCode = errorCode;
			UIController.getInstance ().showErrorPopup (err, UIController.getInstance ().restartGame);
		}
	}

	//  Handles captured logs from Unity engine.
	public void HandleLog(string logString, string stackTrace, LogType type) {
		// Add to Cheat
		if (Cheat.GetInstance () != null) {
			Cheat.GetInstance ().AddText (logString);
		}

		// Start here if this is an error
		if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert) {

			// Analytics receives every error, including ones filtered or suppressed below.
			Analytics.GetInstance ().TrackError ("[" + type.ToString () + "] " + logString);

			string errJson = DLC.Loader.GetJsonText ("error");
			List<object> list = new List<object> ();
			if (errJson != string.Empty && errJson.Length != 0) {
				list = (List<object>)Json.Deserialize (errJson);
			}

			// Each entry of the "error" list is matched as a substring of the message; entries
			// must be strings, since a null pattern makes IndexOf throw.
			int iIndex = list.FindIndex(o=> logString.IndexOf(o as string)>=0);
			if (iIndex >= 0) {
				//exit
				return;
			} else{
				if(hasError == true)
				{
					return;
				}

				SubmitLog(logString + "\\r\\n" + stackTrace);
			}

		}
	}

}
