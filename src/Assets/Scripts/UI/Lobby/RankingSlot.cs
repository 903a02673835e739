/*
 * Fills one row of a ranking list in one of three modes: a prize for reaching a score, a prize for
 * a rank range, or a leaderboard entry for one player. Each public setup method resets heroCount
 * and eqCount, sets the labels and their x positions, and passes each reward to setupSlot.
 * setupSlot takes the next pooled hero or equipment view and places it along a row. Afterwards,
 * pool entries past the two counts are hidden, so the counters must be reset before any setupSlot
 * call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankingSlot : MonoBehaviour
{
	private const float NAME_X1 = -94.8f;

	private const float NAME_X2 = 14.7f;

	private const float TYPE_X1 = 181.9f;

	private const float TYPE_X2 = 52f;

	private const float SLOT_X1 = -259.5f;

	private const float SLOT_X2 = -147.3f;

	private const float SLOT_W = 72.8f;

	private const float SLOT_LUCKY_X = 259.2f;

	public List<Sprite> rankBgSprite;

	public Text nameLabel;

	public Text typeLabel;

	public Text scoreLabel;

	public List<HeroSlot> heroSlotList;

	public List<EQSlot> eqSlotList;

	public GameObject getButton;

	public Image tintColorImage;

	public Image rankBg;

	public Text rankLabel;

	public HeroSlot mainHeroSlot;

	public GameObject luckyImage;

	public Image bg;

	public GameObject notFinishText;

	public int slotTag;

	/// <summary>
	/// Number of hero views filled during the current setup; it is also the index of the next view
	/// setupSlot will use.
	/// </summary>
	private int heroCount;

	private int eqCount;

	public void setupScorePrize(RankRewardData rankRewardData, int userScore)
	{
		// True once the threshold is met, so userScore 500 against totalPoint 500 counts as
		// reached and the row is not dimmed.
		bool flag = userScore >= rankRewardData.totalPoint;
		heroCount = 0;
		eqCount = 0;
		nameLabel.text = StringDefine.TITLE_RANKING_PRIZE_SCORE_NAME + " " + rankRewardData.totalPoint;
		nameLabel.transform.localPosition = new Vector3(-94.8f, nameLabel.transform.localPosition.y, nameLabel.transform.localPosition.z);
		typeLabel.text = StringDefine.RANKING_SLOT_TYPE1;
		typeLabel.transform.localPosition = new Vector3(181.9f, typeLabel.transform.localPosition.y, typeLabel.transform.localPosition.z);
		scoreLabel.gameObject.SetActive(false);
		rankBg.gameObject.SetActive(false);
		mainHeroSlot.gameObject.SetActive(false);
		luckyImage.SetActive(false);
		foreach (RewardServerData reward in rankRewardData.reward)
		{
			setupSlot(reward, -259.5f);
		}
		// Hides views left active by an earlier, longer reward list; only the first heroCount and
		// eqCount entries belong to this row.
		for (int i = heroCount; i < heroSlotList.Count; i++)
		{
			heroSlotList[i].gameObject.SetActive(false);
		}
		for (int j = eqCount; j < eqSlotList.Count; j++)
		{
			eqSlotList[j].gameObject.SetActive(false);
		}
		getButton.SetActive(false);
		tintColorImage.gameObject.SetActive(!flag);
		notFinishText.SetActive(!flag);
		// A 40% black overlay plus the not-finished text marks a prize the player has not reached
		// yet.
		if (!flag)
		{
			tintColorImage.color = new Color(0f, 0f, 0f, 0.4f);
		}
		bg.color = new Color(1f, 1f, 1f);
	}

	public void setupRankPrize(RankRewardData rankRewardData)
	{
		heroCount = 0;
		eqCount = 0;
		string text = string.Empty;
		// A range such as rankFrom 4, rankTo 10 shows as "4-10"; a single rank such as 1 to 1
		// shows as "1".
		text = ((rankRewardData.rankFrom != rankRewardData.rankTo) ? (rankRewardData.rankFrom + "-" + rankRewardData.rankTo) : (rankRewardData.rankFrom + string.Empty));
		nameLabel.text = string.Format(StringDefine.TITLE_RANKING_PRIZE_RANK_NAME, text);
		nameLabel.transform.localPosition = new Vector3(-94.8f, nameLabel.transform.localPosition.y, nameLabel.transform.localPosition.z);
		typeLabel.text = StringDefine.RANKING_SLOT_TYPE2;
		typeLabel.transform.localPosition = new Vector3(181.9f, typeLabel.transform.localPosition.y, typeLabel.transform.localPosition.z);
		scoreLabel.gameObject.SetActive(false);
		rankBg.gameObject.SetActive(false);
		mainHeroSlot.gameObject.SetActive(false);
		luckyImage.SetActive(false);
		foreach (RewardServerData reward in rankRewardData.reward)
		{
			setupSlot(reward, -259.5f);
		}
		for (int i = heroCount; i < heroSlotList.Count; i++)
		{
			heroSlotList[i].gameObject.SetActive(false);
		}
		for (int j = eqCount; j < eqSlotList.Count; j++)
		{
			eqSlotList[j].gameObject.SetActive(false);
		}
		getButton.SetActive(false);
		tintColorImage.gameObject.SetActive(false);
		bg.color = new Color(1f, 1f, 1f);
		notFinishText.SetActive(false);
	}

	public void setupLeaderboard(RankServerData rankServerData)
	{
		// Marks the row as the current player's own entry, compared against the profile id cast to
		// int.
		bool flag = rankServerData.userID == (int)GlobalData.GetInstance().playerProfile.userId;
		heroCount = 0;
		eqCount = 0;
		int rank = rankServerData.rank;
		RankRewardData rankRewardData = null;
		RewardServerData rewardServerData = null;
		List<RankRewardData> rankRankReward = ServerConnection.GetInstance().GetRankRankReward();
		foreach (RankRewardData item in rankRankReward)
		{
			// The null check keeps the first range that contains the rank, even if later ranges
			// overlap it.
			if (rankRewardData == null && rank >= item.rankFrom && rank <= item.rankTo)
			{
				rankRewardData = item;
			}
			// A lucky reward matches on the last digit of the rank, so rank 37 matches luckyDigit
			// 7. Because it is overwritten on each match, the last matching entry wins, and only
			// its first reward is used.
			if (item.luckyDigit == rank % 10)
			{
				rewardServerData = item.reward[0];
			}
		}
		bool flag2 = rewardServerData != null;
		luckyImage.SetActive(flag2);
		nameLabel.text = rankServerData.name;
		nameLabel.transform.localPosition = new Vector3(14.7f, nameLabel.transform.localPosition.y, nameLabel.transform.localPosition.z);
		typeLabel.text = StringDefine.RANKING_SLOT_TYPE3;
		typeLabel.transform.localPosition = new Vector3(52f, typeLabel.transform.localPosition.y, typeLabel.transform.localPosition.z);
		scoreLabel.gameObject.SetActive(true);
		scoreLabel.text = rankServerData.point + string.Empty;
		rankBg.gameObject.SetActive(true);
		// Ranks 1 to 10 get the first background sprite; every lower rank gets the second.
		if (rank <= 10)
		{
			rankBg.sprite = rankBgSprite[0];
		}
		else
		{
			rankBg.sprite = rankBgSprite[1];
		}
		rankLabel.text = string.Format(StringDefine.RANKING_RANK, rank);
		mainHeroSlot.gameObject.SetActive(true);
		BagHeroes card = rankServerData.card;
		mainHeroSlot.charIcon.sprite = UIResource.GetHeroIconSprite(card.cardNo);
		mainHeroSlot.bg.sprite = UIResource.GetRankBgSprite(card.rarity);
		mainHeroSlot.starLabel.text = UIResource.getStarText(card.rarity);
		// When no range contains the rank, an empty list places nothing here, leaving only a
		// possible lucky reward.
		List<RewardServerData> list = ((rankRewardData != null) ? rankRewardData.reward : new List<RewardServerData>());
		foreach (RewardServerData item2 in list)
		{
			setupSlot(item2, -147.3f);
		}
		if (rewardServerData != null)
		{
			// The lucky reward goes last at a fixed x, so the counter increment it makes does not
			// shift any earlier reward.
			setupSlot(rewardServerData, 259.2f, true);
		}
		for (int i = heroCount; i < heroSlotList.Count; i++)
		{
			heroSlotList[i].gameObject.SetActive(false);
		}
		for (int j = eqCount; j < eqSlotList.Count; j++)
		{
			eqSlotList[j].gameObject.SetActive(false);
		}
		getButton.SetActive(false);
		tintColorImage.gameObject.SetActive(false);
		if (flag)
		{
			// The player's own row gets a pale yellow background; all other rows are reset to
			// white.
			bg.color = new Color(1f, 1f, 0.7f);
		}
		else
		{
			bg.color = new Color(1f, 1f, 1f);
		}
		notFinishText.SetActive(false);
	}

	/// <summary>
	/// Chooses the hero pool or the equipment pool by reward type and fills the next free view from
	/// server data. When a pool runs out, it grows by cloning its first entry under the same parent
	/// and scale. It then sets the x position from the running count of both pools.
	/// </summary>
	private void setupSlot(RewardServerData data, float slot_x, bool isLucky = false)
	{
		Transform transform = null;
		switch (data.reward)
		{
		case Stage.RewardType.COINS:
		case Stage.RewardType.EQUIPMENT:
		case Stage.RewardType.DIAMOND:
		case Stage.RewardType.CANDY:
		case Stage.RewardType.EXPLORERKEY:
		case Stage.RewardType.MYSTERYBAG:
		{
			if (eqCount >= eqSlotList.Count)
			{
				EQSlot item = UnityEngine.Object.Instantiate(eqSlotList[0]);
				item.transform.SetParent(eqSlotList[0].transform.parent);
				item.transform.localScale = eqSlotList[0].transform.localScale;
				eqSlotList.Add(item);
			}
			eqSlotList[eqCount].gameObject.SetActive(true);
			transform = eqSlotList[eqCount].transform;
			if (data.reward == Stage.RewardType.EQUIPMENT)
			{
				EquipmentsServerData equipByID = ServerConnection.GetInstance().GetEquipByID((int)data.value, (int)data.param.level);
				eqSlotList[eqCount].bg.sprite = UIResource.GetEQRankBgSprite((int)equipByID.rarity);
				eqSlotList[eqCount].eqIcon.sprite = UIResource.GetEquipIconSprite((int)equipByID.equipNo);
				eqSlotList[eqCount].setRankLabel(equipByID);
			}
			else
			{
				// Rewards other than equipment share a fixed rank-2 background and hide the rank
				// label, since they have no equipment rarity.
				eqSlotList[eqCount].bg.sprite = UIResource.GetEQRankBgSprite(2);
				eqSlotList[eqCount].eqIcon.sprite = UIResource.getRewardIcon(data.reward);
				eqSlotList[eqCount].rankLabel.gameObject.SetActive(false);
			}
			eqSlotList[eqCount].gameObject.SetActive(true);
			eqCount++;
			break;
		}
		case Stage.RewardType.HERO:
		{
			if (heroCount >= heroSlotList.Count)
			{
				HeroSlot item2 = UnityEngine.Object.Instantiate(heroSlotList[0]);
				item2.transform.SetParent(heroSlotList[0].transform.parent);
				item2.transform.localScale = heroSlotList[0].transform.localScale;
				heroSlotList.Add(item2);
			}
			heroSlotList[heroCount].gameObject.SetActive(true);
			transform = heroSlotList[heroCount].transform;
			BagHeroes heroCard = ServerConnection.GetInstance().GetHeroCard((int)data.value, (int)data.param.level);
			heroSlotList[heroCount].charIcon.sprite = UIResource.GetHeroIconSprite(heroCard.cardNo);
			heroSlotList[heroCount].bg.sprite = UIResource.GetRankBgSprite(heroCard.rarity);
			heroSlotList[heroCount].starLabel.text = UIResource.getStarText(heroCard.rarity);
			heroSlotList[heroCount].gameObject.SetActive(true);
			heroCount++;
			break;
		}
		}
		Vector3 vector = Vector3.zero;
		// The counts have already been incremented, so the first reward sits at slot_x and each
		// later one is 72.8 further right. For example, the third reward in a prize row lands at
		// -259.5 + 72.8 * 2 = -113.9. Heroes and equipment share this one sequence, so they stay
		// in call order along the row.
		vector = ((!isLucky) ? new Vector3(slot_x + 72.8f * (float)(eqCount + heroCount - 1), transform.localPosition.y, transform.localPosition.z) : new Vector3(slot_x, transform.localPosition.y, transform.localPosition.z));
		transform.localPosition = vector;
	}
}
