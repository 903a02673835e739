using UnityEngine;

/// <summary>
/// The main menu's loading sign: shown while server calls (API) are waiting for their answer
/// </summary>
public class MainUILoadingController : iMono
{
	public GameObject loading_GO;

	private static MainUILoadingController instance = null;

	public static bool isEnabled
	{
		get { return instance != null && instance.isActiveAndEnabled; }
	}

	public static bool isShowing
	{
		get { return isEnabled && instance.loading_GO.activeSelf; }
	}

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		loading_GO.SetActive(API.ApiHandler.isCallingApi);
	}
}
