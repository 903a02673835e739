using UnityEngine;
using UnityEngine.UI;

/// <summary>The battle's head-up display: moves, wave, coins and chests picked up (and the co-op points).</summary>
public class UIBattle_Hud : MonoBehaviour
{
	public Text moveText;
	public Text waveText;
	public Text coinText;
	public Text boxText;
	public Text personalPointText;
	public Text teamPointText;
	public GameObject tutorialButton;
	public RectTransform coinIcon;
	public RectTransform boxIcon;

	protected BattleUIController battleUIController;
	protected GameData gameData;
	private int coin;
	private int box;

	public virtual void Setup(BattleUIController battleUIController, GameData gameData)
	{
		this.battleUIController = battleUIController;
		this.gameData = gameData;
		coin = 0;
		box = 0;
		SetMove(0);
		SetWave(1);
		coinText.text = "0";
		boxText.text = "0";
	}

	/// <summary>The numbers of a battle taken up again from its save.</summary>
	public void Refresh(TempSceneControllerData data)
	{
		SetMove(data.mMoveCount);
		SetWave(data.mCurrentWave);
		coin = data.mMoney;
		box = data.mChest;
		coinText.text = coin.ToString();
		boxText.text = box.ToString();
	}

	public void SetMove(int move)
	{
		moveText.text = move.ToString();
	}

	public void SetWave(int wave)
	{
		int total = gameData != null && gameData.waves != null && gameData.waves.Count > 0 ? gameData.waves.Count : 1;
		waveText.text = wave + "/" + total;
	}

	public void SetTutorialButton(bool show)
	{
		tutorialButton.SetActive(show);
	}

	public void SetPersonalPoint(int point)
	{
		personalPointText.text = point.ToString();
	}

	public void SetTeamPoint(int point)
	{
		teamPointText.text = point.ToString();
	}

	public void AddCoin(int value)
	{
		coin += value;
		coinText.text = coin.ToString();
	}

	public void AddBox(int value)
	{
		box += value;
		boxText.text = box.ToString();
	}

	/// <summary>Where a dropped coin flies to.</summary>
	public Vector3 GetCoinPosition()
	{
		return coinIcon.position;
	}

	/// <summary>Where a dropped chest flies to.</summary>
	public Vector3 GetBoxPosition()
	{
		return boxIcon.position;
	}
}
