using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

/// <summary>
/// The cover page, where the game starts: a new player creates an account, a saved player logs in; then the
/// player's data is synced and the main screen opens.
/// </summary>
public class CoverPageController : UIController
{
	public UICreateAccount uICreateAccount;

	public static new CoverPageController getInstance()
	{
		return mInstance as CoverPageController;
	}

	protected override void Start()
	{
		base.Start();
		currentScene = SceneID.COVER;
		uICreateAccount.gameObject.SetActive(false);

		EventManager.GetInstance().addEventListener(ServerEvent.LOGIN, gameObject, "LoginCallback");
		EventManager.GetInstance().addEventListener(ServerEvent.DATAS_SYNC, gameObject, "SyncCallback");

		if (ServerConnection.GetInstance().isRegister())
		{
			ServerConnection.GetInstance().MemberLogin();
		}
		else
		{
			showCreateAccount();
		}
	}

	void showCreateAccount()
	{
		uICreateAccount.gameObject.SetActive(true);
		uICreateAccount.Show();
		AddPopupList(uICreateAccount);
	}

	public void hideCreateAccount()
	{
		uICreateAccount.Hide();
		uICreateAccount.gameObject.SetActive(false);
		RemovePopupList();
	}

	/// <summary>Registers the new player under this name; an empty name is refused here, before asking the server.</summary>
	public void register(string name)
	{
		if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
		{
			showAlertPopup(StringDefine.ALERT_CREATE_ACCOUNT_WRONG_NAME, StringDefine.OK, showCreateAccount, string.Empty);
			return;
		}
		ServerConnection.GetInstance().MemberRegister(name.Trim());
	}

	/// <summary>The opening story is over (skipped or played to its end): a new player creates an account.</summary>
	public void SkipOpening(bool isSkip)
	{
		if (!ServerConnection.GetInstance().isRegister())
		{
			showCreateAccount();
		}
	}

	void LoginCallback(ServerEvent e)
	{
		if (e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			showLoading();
			List<string> tables = new List<string>();
			foreach (FieldInfo field in typeof(SyncReturnData).GetFields())
			{
				tables.Add(field.Name);
			}
			ServerConnection.GetInstance().SyncDatas(tables);
		}
		else if (e.error != null && e.error.errorCode == 3006)
		{
			showAlertPopup(StringDefine.ALERT_CREATE_ACCOUNT_WRONG_NAME, StringDefine.OK, showCreateAccount, string.Empty);
		}
		else
		{
			showErrorPopup(e.error);
		}
	}

	void SyncCallback(ServerEvent e)
	{
		if (e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			if (Game.runtimeData == null)
			{
				new GameObject("RuntimeData").AddComponent<RuntimeData>();
			}
			Game.runtimeData.db.Init();
			EventManager.RemoveAllEventListeners(gameObject);
			SceneManager.LoadScene(ScreenId.MAIN_SCREEN);
		}
		else
		{
			showErrorPopup(e.error);
		}
	}
}
