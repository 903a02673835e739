using System.Collections.Generic;

/// <summary>
/// A team of four heroes (the first is the leader) as the pages show and edit it; the team as the server saved
/// it is kept to tell a change and to revert one.
/// </summary>
public class UITeamData
{
	private const int MEMBER_COUNT = 4;

	/// <summary>A place of the team: its hero (null: empty) with the hero's equipment.</summary>
	public class MemberData
	{
		public UIHeroData selectedHeroData;

		public bool haveHero { get { return selectedHeroData != null; } }

		public List<UIEquipmentData> selectedEquipmentDatas {
			get { return haveHero ? selectedHeroData.equipments : new List<UIEquipmentData>(); }
		}

		public int bagID { get { return haveHero ? selectedHeroData.bagID : 0; } }
	}

	private Team teamServerData;
	public List<MemberData> members = new List<MemberData>();

	public UITeamData(Team teamServerData) {
		this.teamServerData = teamServerData;
		Revert();
	}

	public int teamId { get { return teamServerData.teamId; } }

	public bool haveLeader { get { return members[0].haveHero; } }
	public UIHeroData leader { get { return members[0].selectedHeroData; } }

	public int heroCount { get { return members.FindAll(x => x.haveHero).Count; } }

	public int totalCost {
		get {
			int cost = 0;
			foreach(MemberData member in members) {
				if(member.haveHero) {
					cost += member.selectedHeroData.cost;
				}
			}
			return cost;
		}
	}

	/// <summary>The heroes cost no more than the player's cost limit.</summary>
	public bool isCostValid { get { return totalCost <= GlobalData.GetInstance().playerProfile.cost; } }

	/// <summary>Takes the heroes of another team (its empty places included).</summary>
	public void ReplaceMembers(UITeamData teamData) {
		for(int i = 0; i < MEMBER_COUNT; i++) {
			members[i].selectedHeroData = teamData.members[i].selectedHeroData;
		}
	}

	/// <summary>Empties the team's places, the leader's too when includeLeader.</summary>
	public void Clear(bool includeLeader) {
		for(int i = includeLeader ? 0 : 1; i < MEMBER_COUNT; i++) {
			members[i].selectedHeroData = null;
		}
	}

	/// <summary>The heroes differ from the team the server saved.</summary>
	public bool IsChanged() {
		for(int i = 0; i < MEMBER_COUNT; i++) {
			if(members[i].bagID != ServerBagID(i)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>Goes back to the team the server saved.</summary>
	public void Revert() {
		members = new List<MemberData>();
		for(int i = 0; i < MEMBER_COUNT; i++) {
			MemberData member = new MemberData();
			if(ServerBagID(i) > 0) {
				member.selectedHeroData = new UIHeroData(teamServerData.heroes[i]);
			}
			members.Add(member);
		}
	}

	private int ServerBagID(int index) {
		if(teamServerData.heroes == null || teamServerData.heroes.Count <= index || teamServerData.heroes[index] == null) {
			return 0;
		}
		return teamServerData.heroes[index].bagID;
	}
}
