using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Centralise all screen flows here for easily management.
/// 
/// </summary>
public class ScreenId
{
	public static string STORY_SCENE = "Story";
	public static string LOADING_SCREEN = "Loading";
	public static string MAIN_SCREEN = "man2";
	public static string COVER_PAGE = "CoverPage";
	public static string REGISTER_SCREEN = COVER_PAGE; //the older register screen: the cover page registers the player now
	public static string BATTLE_SCREEN = "MAN";
	public static string HUNTER = "hunter";
	public static string MINI_GAME = "Minigame";
	public static string NEWTUTORIAL = "NewTutorialScene";
	public static string PRACTICE_MODE = "PracticeMode";
}
