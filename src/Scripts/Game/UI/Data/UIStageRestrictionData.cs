/*
 * Wraps one server-sent stage restriction for the team-building UI, answering whether a whole team
 * or a single hero meets it and producing display text for it. The restriction type is read live
 * from the server data, while the accepted values sit in a separate list seeded with the server's
 * single value. Element, race, attack-type and size restrictions accept a hero matching any listed
 * value. Cost and level restrictions compare only against the first value. IsMyTeamValid hands the
 * per-hero checks to IsHeroValid for the categorical types, but computes team-wide cost and level
 * totals itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStageRestrictionData {
	/// <summary>
	/// Holds one entry after construction; appending more lets a categorical restriction accept
	/// several ids, e.g. {2, 5} admits element 2 or 5. Cost and level checks read only values[0].
	/// </summary>
	public List<int> values = new List<int>();

	public UIStageRestrictionData(StageRestrictSyncData stageRestrictionServerData) {
		this.stageRestrictionServerData = stageRestrictionServerData;
		values.Add(stageRestrictionServerData.value);
	}

	public StageRestrictSyncData stageRestrictionServerData { get; private set; }
	public Stage.StageRestrictionType type { get { return stageRestrictionServerData.type; } }
	/// <summary>
	/// True for the four categorical types, whose values are ids rather than numeric bounds.
	/// GetDescription uses this to choose between joined names and a plain number.
	/// </summary>
	public bool isTypeGroup { get { return type == Stage.StageRestrictionType.AOE_TYPE ||
				type == Stage.StageRestrictionType.ELEMENT ||
				type == Stage.StageRestrictionType.RACE ||
				type == Stage.StageRestrictionType.SIZE;
		}
	}

	public string GetDescription() {
		if(isTypeGroup) {
			List<string> entryText = new List<string>();
			switch(type) {
				case Stage.StageRestrictionType.ELEMENT:
					foreach(int val in values) {
						entryText.Add(UIResource.GetElementName(val));
					}
					break;
				case Stage.StageRestrictionType.RACE:
					foreach(int val in values) {
						entryText.Add(UIResource.GetHeroRaceName(val));
					}
					break;
				case Stage.StageRestrictionType.AOE_TYPE:
					foreach(int val in values) {
						entryText.Add(UIResource.GetHeroAttackTypeName(val));
					}
					break;
				case Stage.StageRestrictionType.SIZE:
					foreach(int val in values) {
						entryText.Add(UIResource.GetHeroSizeName(val));
					}
					break;

			}

			// Joins the looked-up names with a translated separator, e.g. RACE values {1, 3} give
			// both race names in one string.
			return string.Join(Translate.T("STAGE_RESTRICTION_GROUP_SEPERATOR"), entryText.ToArray());
		} else if(values.Count >= 1) {
			return values[0].ToString();
		}
		return string.Empty;
	}

	public bool IsMyTeamValid(UITeamData teamData) {
		switch(type) {
			case Stage.StageRestrictionType.ELEMENT:
			case Stage.StageRestrictionType.RACE:
			case Stage.StageRestrictionType.AOE_TYPE:
			case Stage.StageRestrictionType.SIZE:
				// Checks the four fixed slots and skips empty ones, so a team with no heroes
				// passes. members must hold at least four entries.
				if(teamData.members[0].haveHero && (!IsHeroValid(teamData.members[0].selectedHeroData))) {
					return false;
				}

				if(teamData.members[1].haveHero && (!IsHeroValid(teamData.members[1].selectedHeroData))) {
					return false;
				}

				if(teamData.members[2].haveHero && (!IsHeroValid(teamData.members[2].selectedHeroData))) {
					return false;
				}

				if(teamData.members[3].haveHero && (!IsHeroValid(teamData.members[3].selectedHeroData))) {
					return false;
				}
				return true;
			case Stage.StageRestrictionType.MIN_TOTAL_COST:
				return teamData.totalCost >= values[0];
			case Stage.StageRestrictionType.MAX_TOTAL_COST:
				return teamData.totalCost <= values[0];
			case Stage.StageRestrictionType.MIN_TOTAL_LEVEL:
			case Stage.StageRestrictionType.MAX_TOTAL_LEVEL:
				// Sums levels of occupied slots only, e.g. levels 10, 12 and 8 with one empty slot
				// give 30, which is then compared with values[0].
				int totalLevel = 0;
				foreach(UITeamData.MemberData member in teamData.members) {
					if(member.haveHero) {
						totalLevel += member.selectedHeroData.level;
					}
				}
				if(type == Stage.StageRestrictionType.MIN_TOTAL_LEVEL) {
					return totalLevel >= values[0];
				}
				return totalLevel <= values[0];
			default:
				return true;
		}
	}

	/// <summary>
	/// For cost and level types this compares a single hero's own cost or level with values[0] and
	/// ignores the rest of the team. Unlisted types always pass.
	/// </summary>
	public bool IsHeroValid(UIHeroData heroData) {
		switch(type) {
			case Stage.StageRestrictionType.MIN_TOTAL_COST:
			case Stage.StageRestrictionType.MAX_TOTAL_COST:
				return CheckCost(heroData);
			case Stage.StageRestrictionType.MIN_TOTAL_LEVEL:
			case Stage.StageRestrictionType.MAX_TOTAL_LEVEL:
				return CheckLevel(heroData);
			case Stage.StageRestrictionType.ELEMENT:
				return CheckElement(heroData);
			case Stage.StageRestrictionType.RACE:
				return CheckRace(heroData);
			case Stage.StageRestrictionType.AOE_TYPE:
				return CheckAttackType(heroData);
			case Stage.StageRestrictionType.SIZE:
				return CheckSize(heroData);
			default:
				return true;
		}
	}

	private bool CheckCost(UIHeroData heroData) {
		if(type == Stage.StageRestrictionType.MIN_TOTAL_COST) {
			return heroData.cost >= values[0];
		} else if(type == Stage.StageRestrictionType.MAX_TOTAL_COST) {
			return heroData.cost <= values[0];
		}
		return false;
	}

	private bool CheckLevel(UIHeroData heroData) {
		if(type == Stage.StageRestrictionType.MIN_TOTAL_LEVEL) {
			return heroData.level >= values[0];
		} else if(type == Stage.StageRestrictionType.MAX_TOTAL_LEVEL) {
			return heroData.level <= values[0];
		}
		return false;
	}

	private bool CheckElement(UIHeroData heroData) {
		// The hero's enum value is cast to int and matched against any listed id. An empty list
		// rejects every hero.
		foreach(int cElement in values) {
			if((int)heroData.element == cElement) {
				return true;
			}
		}

		return false;
	}

	private bool CheckRace(UIHeroData heroData) {
		foreach(int cRace in values) {
			if((int)heroData.race == cRace) {
				return true;
			}
		}

		return false;
	}

	private bool CheckAttackType(UIHeroData heroData) {
		foreach(int cAOEType in values) {
			if((int)heroData.aoeType == cAOEType) {
				return true;
			}
		}

		return false;
	}

	private bool CheckSize(UIHeroData heroData) {
		foreach(int cSize in values) {
			if((int)heroData.size == cSize) {
				return true;
			}
		}

		return false;
	}
}
