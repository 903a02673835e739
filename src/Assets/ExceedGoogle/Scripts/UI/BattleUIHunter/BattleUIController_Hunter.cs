using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The co-op (hunting) part of the battle screen, beside BattleUIController: the turn timer with its pass and
/// chat buttons, the teammates' panel (a slot a player), their messages and emojis, the progress text and the chat log.
/// </summary>
public class BattleUIController_Hunter : MonoBehaviour
{
	static BattleUIController_Hunter mInstance;

	public BattleUIHunterTimer timer;
	public BattleUIHunterTeammatePopup teammatePopup;
	public List<BattleUIHunterTeammatePopupSlot> teammateSlots;
	public List<BattleUIHunterTeammate_Message> messages;
	public List<BattleUIHunterTeammate_Emoji> emojis;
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

	/// <summary>The battle screen in hunting mode (the player's own heroes on the team bar), then the co-op part.</summary>
	public void setup(HunterGameData data)
	{
		hunterGameData = data;
		BattleUIController.getInstance().setup(data, true);
		setupHunterUI(data);
	}

	/// <summary>The co-op part shown, with a teammates' slot for each player (an empty one for a free seat).</summary>
	public void setupHunterUI(HunterGameData data)
	{
		hunterGameData = data;
		if (hunterUIRoot != null)
		{
			hunterUIRoot.SetActive(true);
		}
		for (int i = 0; i < data.users.Count && i < teammateSlots.Count; i++)
		{
			HunterUserData user = data.users[i];
			teammateSlots[i].setup(i, teammatePopup, user == null ? null : user.stageHero, user);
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

	/// <summary>Each player's slot shows their heroes now (SP, HP, hits, statuses), marking the one out (heroes: each player's).</summary>
	public void updateBattleUIHunterTeammate(List<Heros> heroes)
	{
		for (int i = 0; i < teammateSlots.Count; i++)
		{
			updateTeammate(i, heroes != null && i < heroes.Count ? heroes[i] : null);
		}
	}

	/// <summary>A hero's SP changed: its player's slot shows it.</summary>
	public void UpdateSP(Heros hero)
	{
		updateTeammate(hero.hunterPlayerIndex, null);
	}

	void updateTeammate(int playerIndex, Heros current)
	{
		TempSceneController_Hunter battle = TempSceneController_Hunter.hunterInstance;
		if (battle == null || hunterGameData == null || playerIndex < 0 || playerIndex >= teammateSlots.Count || playerIndex >= hunterGameData.users.Count)
		{
			return;
		}
		List<List<Heros>> players = battle.GetHunterHeroList();
		if (hunterGameData.users[playerIndex] == null || playerIndex >= players.Count)
		{
			teammateSlots[playerIndex].update(-1, null);
			return;
		}
		int index = current != null ? players[playerIndex].IndexOf(current) : -1;
		teammateSlots[playerIndex].update(index >= 0 ? index : battle.playerCurrentHeroIndex[playerIndex], players[playerIndex]);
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
