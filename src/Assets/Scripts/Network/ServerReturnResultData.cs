using System;
using System.Collections.Generic;

/// <summary>
/// The result part of a server answer.
/// </summary>
[Serializable]
public class ServerReturnResultData
{
	/// <summary>A ranking stage's points.</summary>
	[Serializable]
	public class RankPoint
	{
		/// <summary>One scoring rule's points.</summary>
		[Serializable]
		public class Score
		{
			public int type;
			public int point;
		}

		public int stageRankID;
		public int total;
		public List<Score> score;
	}

	/// <summary>A hunting (co-op) battle's points.</summary>
	[Serializable]
	public class HuntingPoint
	{
		public int point;
		public int totalPoint;
		public int kill;
		public int die;
		public int damage;
		public int hurt;
	}

	/// <summary>A member of a hunting team, with the hero and equipment they took.</summary>
	[Serializable]
	public class Member
	{
		public BagHeroes card;
		public List<EquipBagSyncData> equipments;

		public bool haveHero { get { return card != null && card.cardID > 0; } }
		public UIHeroData selectedHeroData { get { return haveHero ? new UIHeroData(card) : null; } }

		public List<UIEquipmentData> selectedEquipmentDatas
		{
			get
			{
				List<UIEquipmentData> list = new List<UIEquipmentData>();
				if (equipments != null)
				{
					foreach (EquipBagSyncData equipment in equipments)
					{
						list.Add(new UIEquipmentData(equipment, card));
					}
				}
				return list;
			}
		}
	}

	public int code;
	public int moneyGain;
	/// <summary>A match result's state as the server judged it (1: normal).</summary>
	public int status;
	/// <summary>A stage result's player part (level and experience before and after).</summary>
	public ServerUserMatchResultData user;

	// what a result gives
	public long money;
	public int exp;
	public int diamond;
	public int palGain;
	public List<ServerHeroResultData> hero;
	public List<CardsResultServerData> cards;
	public List<EquipmentResultServerData> equipments;
	public List<BaseData> bases;
	public List<TitleData> titles;
	public FriendData friend;
	/// <summary>The heroes a gacha draw gave.</summary>
	public List<GachaData> gacha;

	// a stage's result
	public int rating;
	public bool noItemPass;
	public List<int> mission;
	public LastResultStage stage;
	public RankPoint rankPoint;
	public HuntingPoint huntingPoint;
	public List<Member> members;
	public List<AutoRewardData> autoRewards;
	public List<StageRewardData> stageRewards;
	// a power up's result: how well it went, the hero's level before and after
	public int type;
	public int fromLevel;
	public int toLevel;
}
