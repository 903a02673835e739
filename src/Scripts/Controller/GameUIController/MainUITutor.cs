using UnityEngine;

/// <summary>
/// Where the menu's guided tutorial is: which tutorial runs and which step of it the player has reached.
/// </summary>
public class MainUITutor : MonoBehaviour
{
	public enum MainTutorialId
	{
		BATTLE,
	}

	public enum MainTutorialStep
	{
		REWARD,
	}

	public MainTutorialId tutorialId;
	public MainTutorialStep tutorialStep;
}
