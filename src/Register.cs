/*
 * Collects a username and asks the shared ServerConnection to register it. On start, a device that
 * is already registered logs in instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class Register : MonoBehaviour {

	public tk2dUITextInput inputBox;
	public tk2dUIItem registerButton;
	public tk2dTextMesh errorMEssage;

	enum StartGameStatus
	{
		FIRST_START,
		LOGIN,
		REGISTER,
		RETRIVING_DATA
	}

	StartGameStatus status;


	string inputUsername = string.Empty;
	string errorMessage = string.Empty;

	/// <summary>
	/// Devices already registered log in right away instead of waiting for input.
	/// </summary>
	void Start () {
		if(ServerConnection.GetInstance().isRegister())
		{
			ServerConnection.GetInstance().MemberLogin();
		}
	}

	void Update () {
		switch(status)
		{
		case StartGameStatus.FIRST_START:
			break;
		case StartGameStatus.LOGIN:
			break;
		case StartGameStatus.REGISTER:
			break;
		case StartGameStatus.RETRIVING_DATA:
			break;
		}
	}

	public void SetInputText() {
		if(inputBox)
		{
			inputUsername = inputBox.Text;
		}
	}

	public void GoRegister() {
		if(inputBox)
		{
			inputUsername = inputBox.Text;
		}

		// An empty name shows an error and leaves the controls enabled; otherwise the input box
		// and button are disabled and the request is sent.
		if(inputUsername == string.Empty)
		{
			errorMEssage.text = "*  Please enter your name.";
		}
		else
		{
			inputBox.enabled = false;
			registerButton.enabled = false;


			ServerConnection.GetInstance().MemberRegister(inputUsername);
		}

		
	}

	public void RegisterResponseHandler(Dictionary<string, object> result) {
	}
	
	private void OnGUI() {
		GUI.enabled = false;
	}
}
