using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The co-op (hunting) part of the battle screen, beside BattleUIController: the turn timer with its pass and
/// chat buttons, the teammates' messages and emojis, the progress text and the chat log.
/// </summary>
public class BattleUIController_Hunter : MonoBehaviour
{
	static BattleUIController_Hunter mInstance;

	public BattleUIHunterTimer timer;
	public List<BattleUIHunterTeammate_Message> messages = new List<BattleUIHunterTeammate_Message>();
	public List<BattleUIHunterTeammate_Emoji> emojis = new List<BattleUIHunterTeammate_Emoji>();
	public Text progressText;
	public GameObject hunterUIRoot;

	public HunterGameData hunterGameData { get; private set; }
	public int currentTeammate { get; private set; }
	public List<HunterChatData> chatLog = new List<HunterChatData>();

	public static BattleUIController_Hunter instance
	{
		get
		{
			if (mInstance == null)
			{
				BattleUIController battleUI = BattleUIController.getInstance();
				GameObject host = battleUI != null ? battleUI.gameObject : new GameObject("BattleUIController_Hunter");
				mInstance = host.GetComponent<BattleUIController_Hunter>() ?? host.AddComponent<BattleUIController_Hunter>();
			}
			return mInstance;
		}
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	public void setup(HunterGameData data)
	{
		hunterGameData = data;
		setupHunterUI(data);
	}

	public void setupHunterUI(HunterGameData data)
	{
		hunterGameData = data;
		if (hunterUIRoot != null)
		{
			hunterUIRoot.SetActive(true);
		}
	}

	public void hideAllUI()
	{
		if (hunterUIRoot != null)
		{
			hunterUIRoot.SetActive(false);
		}
		hidePass(false);
		hideProgressText();
	}

	#region Timer, pass and chat
	public void setTimer(float timeLeft)
	{
		if (timer != null)
		{
			timer.setTimerText(Mathf.CeilToInt(timeLeft), timeLeft);
		}
	}

	public void showPass()
	{
		if (timer != null)
		{
			timer.showPass();
		}
	}

	public void hidePass(bool start)
	{
		if (timer != null)
		{
			timer.HidePass(start);
		}
	}

	public void disablePass()
	{
		if (timer != null)
		{
			timer.DisablePass();
		}
	}

	public void showTimerChatButton()
	{
		if (timer != null)
		{
			timer.showChatButton();
		}
	}

	public void onClickPass()
	{
		if (TempSceneController_Hunter.hunterInstance != null)
		{
			TempSceneController_Hunter.hunterInstance.pass();
		}
	}

	public void onClickGoChat()
	{
		if (timer != null)
		{
			timer.setChatButtonEnable(false);
		}
	}
	#endregion

	#region Progress
	public void ShowProgressText(string text, HudHuntingProgressType type)
	{
		if (progressText != null)
		{
			progressText.gameObject.SetActive(true);
			progressText.text = text;
			progressText.color = type == HudHuntingProgressType.WARNING ? Color.red : Color.white;
		}
	}

	public void hideProgressText()
	{
		if (progressText != null)
		{
			progressText.gameObject.SetActive(false);
		}
	}
	#endregion

	#region Teammates
	public void setTeammateCurrent(int playerIndex)
	{
		currentTeammate = playerIndex;
	}

	public void UpdateUserStatus(List<HunterUserData> users)
	{
		if (hunterGameData != null)
		{
			hunterGameData.users = users;
		}
	}

	public void updateBattleUIHunterTeammate(List<Heros> heroes)
	{
		BattleUIController battleUI = BattleUIController.getInstance();
		if (battleUI != null && heroes != null && currentTeammate >= 0 && currentTeammate < heroes.Count && heroes[currentTeammate] != null)
		{
			battleUI.updateSp(heroes[currentTeammate]);
		}
	}

	public void UpdateSP(Heros hero)
	{
		BattleUIController battleUI = BattleUIController.getInstance();
		if (battleUI != null && hero != null)
		{
			battleUI.updateSp(hero);
		}
	}

	public void showMessage(int playerIndex, string text)
	{
		if (playerIndex >= 0 && playerIndex < messages.Count && messages[playerIndex] != null)
		{
			messages[playerIndex].show(text);
		}
	}

	public void showEmoji(int playerIndex, int emojiId)
	{
		if (playerIndex >= 0 && playerIndex < emojis.Count && emojis[playerIndex] != null)
		{
			emojis[playerIndex].show(emojiId);
		}
	}

	public void setchatData(HunterChatData chatData)
	{
		chatLog.Add(chatData);
	}
	#endregion
}
