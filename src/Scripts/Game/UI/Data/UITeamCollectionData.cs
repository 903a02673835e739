/*
 * Loads the team list from the server connection once, at construction, and wraps each team for
 * the UI. It also offers operations over the whole collection: compacting members, counting them,
 * and checking or reverting edits on every team.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITeamCollectionData {
	private List<Team> teamServerDatas;
	public List<UITeamData> teams = new List<UITeamData>();

	public UITeamCollectionData() {
		teamServerDatas = ServerConnection.GetInstance().GetTeamList();
		teams = new List<UITeamData>();

		foreach(Team teamServerData in teamServerDatas) {
			teams.Add(new UITeamData(teamServerData));
		}
	}

	public void Restructure() {
		List<UITeamData> nonEmptyTeams = new List<UITeamData>();
		foreach(UITeamData team in teams) {
			if(team != null && team.heroCount > 0) {
				nonEmptyTeams.Add(team);
			}
		}

		// Non-empty teams move forward in order and the list length never changes. For example,
		// with A empty and B and C filled, slot 0 takes B's members, slot 1 takes C's members, and
		// slot 2 is cleared.
		for(int i = 0; i < teams.Count; i++) {
			if(nonEmptyTeams.Count > i) {
				teams[i].ReplaceMembers(nonEmptyTeams[i]);
			} else {
				teams[i].Clear(true);
			}
		}
	}

	public int GetMembersCount() {
		int count = 0;

		foreach(UITeamData team in teams) {
			count += team.heroCount;
		}

		return count;
	}

	public bool IsChanged() {
		foreach(UITeamData team in teams) {
			if(team.IsChanged()) {
				return true;
			}
		}
		return false;
	}

	public void Revert() {
		foreach(UITeamData team in teams) {
			team.Revert();
		}
	}
}
