/*
 * Applies passive skills during battle at several points: after a move, on collision, when a coin
 * links with a teammate or an enemy, and when a hit kills a coin. Each passive skill's param is a
 * dictionary keyed by effect name, and each method checks for its own keys and reads the numbers
 * with Parser.JsonParse, using a default when a field is missing. Most effects add to the
 * mLinkBuff* multipliers and the other link fields, which build up until ResetLinkBuff sets them
 * back to neutral values (1, 0 or false). The file also runs the hurt face and animation, and
 * makes Ghost ignore every hit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public abstract partial class Coins : BattleObject
{
	/// <summary>
	/// Works in two phases. If this is a Heros, it scans every active hero's passives for chain
	/// effects and applies them to the ChainLink list, but only when the owning hero is in that
	/// list. It then scans this object's own passives, sums the heal, atk, def and range values,
	/// and applies each sum once after the loop, so each stat gets one status icon.
	/// </summary>
	public virtual void AfterMovePassive()
	{
		// healPercentage holds an HP amount (maxHP or recover scaled by factor/100), not a
		// fraction; the other three hold fractions such as 0.15.
		float healPercentage = 0;
		float atkPer = 0;
		float defPer = 0;
		float rangePer = 0;

		if(this is Heros)
		{
			// The chain effects come from every active hero's passives, not from this object's, so
			// any Heros that runs this method triggers all of them.
			foreach(Heros hero in mBattleScene.getActiveHeroList())
			{
				foreach(PassiveSkills pSkill in hero.passiveList)
				{
					Dictionary<string, object> param = pSkill.param as Dictionary<string, object>;
					// Chainblock gives each chain member factor/100 in blocknumArray and shows
					// factor on an icon; for example, factor 20 adds 0.2 per member.
					if(param.ContainsKey("Chainblock"))
					{
						Dictionary<string, object> attribute = param["Chainblock"] as Dictionary<string, object>;
						float factor = Parser.JsonParse<float>(attribute.ContainsKey("factor") ? attribute["factor"] : 0);

						List<Heros> ChainLink = TempSceneController.GetInstance().ChainLink;
						int ChainCount = 1;
						if(ChainLink.Contains(hero))
						{
							if(hero is Heros && ChainLink != null && ChainLink.Count > 0)
							{
								ChainCount = ChainLink.Count;
							}
							if(ChainLink != null && ChainLink.Count > 0)
							{
								foreach(Heros h in ChainLink)
								{
									h.blocknumArray.Add(factor/100);
									h.showStatusIcon(0, 0, factor, 0, 0, 0, 0);
								}
							}
						}
					}

					// Link Attr DMG UP
					if(param.ContainsKey("ChainLinkBuffEle"))
					{
						Dictionary<string, object> attribute = param["ChainLinkBuffEle"] as Dictionary<string, object>;

						List<Heros> ChainLink = TempSceneController.GetInstance().ChainLink;

						// The element is stored as a number, parsed as a float and truncated to
						// int before the enum cast.
						Nature.Element type = (Nature.Element)((int)Parser.JsonParse<float>(attribute.ContainsKey("Element") ? attribute["Element"] : 0));

						// count is the number of chain members whose element matches; for example,
						// a chain of 4 with 3 matches gives every matching member that passes
						// checkCanApplyPassive a passiveBuff of strength 3.
						int count = 0;
						int pCount = 0;
						if(hero is Heros && ChainLink != null && ChainLink.Contains(hero) && ChainLink.Count > 0)
						{
							foreach(Heros h in ChainLink)
							{
								if(h.element == type)
								{
									pCount ++;
								}
							}
							count = pCount;
						}

						if(ChainLink != null && ChainLink.Count > 0 && ChainLink.Contains(hero))
						{
							bool show = false;
							foreach(Heros h in ChainLink)
							{
								if(h.element == type)
								{
									if(checkCanApplyPassive(h, attribute))
									{
										h.passiveBuff(attribute, count);
									}
								}
							}
						}
					}
					// Link buff
					if(param.ContainsKey("ChainLinkBuff"))
					{
						Dictionary<string, object> attribute = param["ChainLinkBuff"] as Dictionary<string, object>;

						List<Heros> ChainLink = TempSceneController.GetInstance().ChainLink;
						// CountChain decides whether the buff and the heal scale with chain
						// length, and toself sends the buff only to the owning hero.
						bool CountChain = attribute.ContainsKey("CountChain") ? Parser.JsonParse<bool>(attribute["CountChain"]) : false;
						bool toself = attribute.ContainsKey("toself") ? Parser.JsonParse<bool>(attribute["toself"]) : false;
						int count = 1;
						if(hero is Heros && ChainLink != null && ChainLink.Count > 0)
						{
							count = ChainLink.Count;
						}

						if(ChainLink != null && ChainLink.Count > 0 && ChainLink.Contains(hero))
						{
							// show turns true if any chain member passes checkCanApplyPassive, and
							// then every member receives the buff, not only the members that
							// passed.
							bool show = false;
							foreach(Heros h in ChainLink)
							{
								if(checkCanApplyPassive(h, attribute))
								{
									show = true;
								}
							}
							if(show)
							{
								if(!toself)
								{
									foreach(Heros h in ChainLink)
									{
										// The heal is the owner's recover times HealByMe,
										// multiplied by chain length when CountChain is set; for
										// example, recover 100, HealByMe 0.5 and a chain of 3 give
										// 150 per member.
										float HealByMe = Parser.JsonParse<float>(attribute.ContainsKey("HealByMe") ? attribute["HealByMe"] : 0);
										if(!CountChain)
										{
											h.passiveBuff(attribute, 1);
											if(HealByMe != 0)
											{
												h.playHealHpEffect(hero, hero.recover * HealByMe);
											}
										}
										else
										{
											h.passiveBuff(attribute, count);
											if(HealByMe != 0)
											{
												h.playHealHpEffect(hero, hero.recover * HealByMe * count);
											}
										}
									}
								}
								else
								{
									// With toself, the owner alone gets a buff scaled by the full
									// chain length, whatever CountChain says.
									hero.passiveBuff(attribute, count);
								}
							}
						}
					}
				}
			}
		}

		//render passiveList
		foreach(PassiveSkills pSkill in passiveList)
		{
			Dictionary<string, object> param = pSkill.param as Dictionary<string, object>;
			// apply heal hp
			if(param.ContainsKey("amHpRatio"))
			{
				Dictionary<string, object> attribute = param["amHpRatio"] as Dictionary<string, object>;
				float factor = Parser.JsonParse<float>(attribute.ContainsKey("factor") ? attribute["factor"] : 0);
				healPercentage += maxHP * (factor / 100f);
			}
			// buff's teammate
			if(param.ContainsKey("amBuff"))
			{
				Dictionary<string, object> attribute = param["amBuff"] as Dictionary<string, object>;
				if(checkCanApplyPassive(this, attribute))
				{
					passiveBuff(attribute, 1);
				}
			}
			// amHpRcv scales recover instead of maxHP.
			if(param.ContainsKey("amHpRcv"))
			{
				Dictionary<string, object> attribute = param["amHpRcv"] as Dictionary<string, object>;
				float factor = Parser.JsonParse<float>(attribute.ContainsKey("factor") ? attribute["factor"] : 0);
				healPercentage += recover * (factor / 100f);
			}
			// The atk and def factors are percentages turned into fractions; for example, 15 adds
			// 0.15 to mLinkBuffAtk, which is 1 after a reset, giving 1.15.
			if(param.ContainsKey("amAtkBuff"))
			{
				Dictionary<string, object> attribute = param["amAtkBuff"] as Dictionary<string, object>;
				if(checkCanApplyPassive(this, attribute))
				{
					float factor = Parser.JsonParse<float>(attribute.ContainsKey("factor") ? attribute["factor"] : 0);
					atkPer += factor / 100;
				}
			}
			if(param.ContainsKey("amDefBuff"))
			{
				Dictionary<string, object> attribute = param["amDefBuff"] as Dictionary<string, object>;
				if(checkCanApplyPassive(this, attribute))
				{
					float factor = Parser.JsonParse<float>(attribute.ContainsKey("factor") ? attribute["factor"] : 0);
					defPer += factor / 100;
				}
			}
			// amRangeBuff is not gated by checkCanApplyPassive, unlike the atk and def buffs.
			if(param.ContainsKey("amRangeBuff"))
			{
				Dictionary<string, object> attribute = param["amRangeBuff"] as Dictionary<string, object>;
				float factor = Parser.JsonParse<float>(attribute.ContainsKey("factor") ? attribute["factor"] : 0);
				rangePer += factor / 100;
			}

			// stopMoveRange values are used raw, not divided by 100, and are added to every
			// teammate that GetTeamateInRange returns. "range" feeds both range fields, while
			// range1 and range2 feed only one each; for example, range 0.1 and range1 0.05 give
			// rRange 0.15 and rRange2 0.1.
			if(param.ContainsKey("stopMoveRange"))
			{
				Dictionary<string, object> attribute = param["stopMoveRange"] as Dictionary<string, object>;
				float rHeal = 0;
				float rhp = 0;
				float ratk = 0;
				float rdef = 0;
				float rrec = 0;
				float rcri = 0;
				float rcridam = 0;
				float rRange = 0;
				float rRange1 = 0;
				float rRange2 = 0;
				if(attribute.ContainsKey("heal"))
				{
					rHeal += Parser.JsonParse<float>(attribute["heal"]);
				}
				if(attribute.ContainsKey("hp"))
				{
					rhp += Parser.JsonParse<float>(attribute["hp"]);
				}
				if(attribute.ContainsKey("atk"))
				{
					ratk += Parser.JsonParse<float>(attribute["atk"]);
				}
				if(attribute.ContainsKey("def"))
				{
					rdef += Parser.JsonParse<float>(attribute["def"]);
				}
				if(attribute.ContainsKey("rcv"))
				{
					rrec += Parser.JsonParse<float>(attribute["rcv"]);
				}
				if(attribute.ContainsKey("cri"))
				{
					rcri += Parser.JsonParse<float>(attribute["cri"]);
				}
				if(attribute.ContainsKey("criDamage"))
				{
					rcridam += Parser.JsonParse<float>(attribute["criDamage"]);
				}

				if(attribute.ContainsKey("range"))
				{
					float temp = Parser.JsonParse<float>(attribute["range"]);
					rRange += temp;
					rRange2 += temp;
				}

				if(attribute.ContainsKey("range1"))
				{
					rRange += Parser.JsonParse<float>(attribute["range1"]);
				}

				if(attribute.ContainsKey("range2"))
				{
					rRange2 += Parser.JsonParse<float>(attribute["range2"]);
				}

				// The base GetTeamateInRange returns null, so this effect depends on a subclass
				// override that returns a list.
				List<Coins> cList = GetTeamateInRange();
				foreach(Coins coin in cList)
				{
					if(coin != null)
					{
						coin.mLinkBuffHP += rhp;
						coin.mLinkBuffAtk += ratk;
						coin.mLinkBuffDef += rdef;
						coin.mLinkBuffRec += rrec;
						coin.mLinkBuffCriticalChance += rcri;
						coin.mLinkBuffCriticalDamage += rcridam;
						coin.mLinkBuffRange += rRange;
						coin.mLinkBuffRange2 += rRange2;

						if(rHeal > 0)
						{
							float helAmount = 0;

							// A teammate is healed by the sum of both recovers and this coin by
							// its own recover alone; for example, recovers 100 and 80 with heal
							// 0.5 give 90 to the teammate and 50 to itself.
							if(coin != this)
							{
								helAmount = (recover + coin.recover)*rHeal;
							}
							else
							{
								helAmount = recover*rHeal;
							}
							coin.ApplyHeal(helAmount, true);
						}
					}
				}
			}

			if(param.ContainsKey("randomHeroUpValue"))
			{
				Dictionary<string, object> attribute = param["randomHeroUpValue"] as Dictionary<string, object>;
				// count alive, active heroes are drawn at random; the list is converted to
				// BattleObject for Common.getRandomBattleObject and back again.
				int count = Parser.JsonParse<int>(attribute.ContainsKey("count") ? attribute["count"] : 0);

				List<Heros> heroList = new List<Heros>();
				for(int i = 0; i < mBattleScene.heroesList.Count; i++)
				{
					if(mBattleScene.heroesList[i] != null && mBattleScene.heroesList[i].isDie() == false && mBattleScene.heroesList[i].gameObject.activeSelf == true)
					{
						heroList.Add(mBattleScene.heroesList[i]);
					}
				}

				List<BattleObject> bList = Common.convertHeroToBattleObject(heroList);
				bList = Common.getRandomBattleObject(bList, count);
				heroList = Common.convertBattleObjectToHero(bList);

				foreach(Heros hero in heroList)
				{
					if(hero == null)
					{
						continue;
					}

					if(checkCanApplyPassive(hero, attribute))
					{
						hero.passiveBuff(attribute, 1);
					}
				}
			}
			// amStatus only sets the mLinkStatus flag, which ResetLinkBuff clears.
			if(param.ContainsKey("amStatus"))
			{
				Dictionary<string, object> attribute = param["amStatus"] as Dictionary<string, object>;
				CoinsStatus.status status = (CoinsStatus.status)Parser.JsonParse<int>(attribute.ContainsKey("status") ? attribute["status"] : 0);


				mLinkStatus = true;
			}
			if(param.ContainsKey("amAddStatus"))
			{
				Dictionary<string, object> attribute = param["amAddStatus"] as Dictionary<string, object>;
				amAddStatus = true;
			}
			if(param.ContainsKey("amDamageDown"))
			{
				Dictionary<string, object> attribute = param["amDamageDown"] as Dictionary<string, object>;
				// DownP defaults to 1 when missing, not 0, and is added to mLinkDamageDown.
				float factor = Parser.JsonParse<float>(attribute.ContainsKey("DownP") ? attribute["DownP"] : 1);
				mLinkDamageDown += factor;
			}
		}

		// Only a positive heal total is applied, so negative factors have no effect here.
		if(healPercentage > 0)
		{
			Heal(healPercentage, true);
		}

		// The sign picks the up or down icon; a total of zero skips both the icon and the change.
		if(atkPer != 0)
		{
			if(atkPer > 0)
			{
				showStatusIcon(CoinsStatus.status.AtkUp);
			}
			else
			{
				showStatusIcon(CoinsStatus.status.AtkDown);
			}

			mLinkBuffAtk += atkPer;
		}
		if(defPer != 0)
		{
			if(defPer > 0)
			{
				showStatusIcon(CoinsStatus.status.DefUp);
			}
			else
			{
				showStatusIcon(CoinsStatus.status.DefDown);
			}

			mLinkBuffDef += defPer;
		}
		// The range icon shows only for a gain, and UpdateDisplayRange runs after the multiplier
		// changes so the shown range matches it.
		if(rangePer != 0)
		{
			if(rangePer > 0)
			{
				showStatusIcon("EffectsFX/Prefabs/BattleFX_buff_icon/fx_buff_range_up");
			}

			mLinkBuffRange += rangePer;
			UpdateDisplayRange();
		}
	}

	/// <summary>
	/// On collision, the collision buffs are applied first and the collision damage second.
	/// </summary>
	protected override void OnColiEffect (Collision2D coll)
	{
		base.OnColiEffect (coll);
		linkAllPassive ();
		linkAllDamage (coll);
	}

	/// <summary>
	/// Acts only when the other collider has a Coins component, and only across sides: a Monster
	/// hitting a Heros, or a Heros hitting a Monster.
	/// </summary>
	public void linkAllDamage(Collision2D coll)
	{
		if(coll.gameObject.GetComponent<Coins>() != null)
		{
			Coins coin = coll.gameObject.GetComponent<Coins>();
			foreach(PassiveSkills pSkill in passiveList)
			{
				Dictionary<string, object> param = pSkill.param as Dictionary<string, object>;
				if(param.ContainsKey("allCollDamage"))
				{
					Dictionary<string, object> attribute = param["allCollDamage"] as Dictionary<string, object>;
					float dmgPer = Parser.JsonParse<float>(attribute.ContainsKey("atkDmgPer") ? attribute["atkDmgPer"] : 0);
					float sDmgPer = Parser.JsonParse<float>(attribute.ContainsKey("DmgSelf") ? attribute["DmgSelf"] : 0);

					if(this is Monster)
					{
						if(coin is Heros)
						{
							attackEffectController.playEffectByPath ("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/SkillWaterCircleM_2364_crash", this.transform.position, -1);

							// Damage starts at attack × atkDmgPer, is multiplied by itself over
							// (defence × 5), and is capped at its starting value. For example,
							// attack 1000 and dmgPer 0.5 give 500; defence 200 gives 500 × 500 /
							// 1000 = 250; defence 50 would give 1000, capped to 500.
							float dmg = attack*dmgPer;
							dmg *= dmg/(coin.defence*5);
							if(dmg > attack*dmgPer)
							{
								dmg = attack*dmgPer;
							}
							dmg = Nature.elementEffectDamage(mElement, coin.element, dmg);
							coin.Attacked(mElement, dmg, false, coin.isBlock(), true);

							if(sDmgPer > 0)
							{
								// DmgSelf is passed straight through as the self-damage amount,
								// with no element, no crit and no block.
								Attacked(Nature.Element.NO, sDmgPer, false, false, false);
							}
						}
					}
					else if(this is Heros)
					{
						if(coin is Monster)
						{
							attackEffectController.playEffectByPath ("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/SkillWaterCircleM_2364_crash", this.transform.position, -1);

							// Same formula as the monster branch above, with the roles reversed.
							float dmg = attack*dmgPer;
							dmg *= dmg/(coin.defence*5);
							if(dmg > attack*dmgPer)
							{
								dmg = attack*dmgPer;
							}
							dmg = Nature.elementEffectDamage(mElement, coin.element, dmg);
							coin.Attacked(mElement, dmg, false, coin.isBlock(), true);

							if(sDmgPer > 0)
							{
								Attacked(Nature.Element.NO, sDmgPer, false, false, false);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// allCollisionBuff applies only during this coin's own side's phase: heroes in HEROINACTION,
	/// monsters in MONSTERLOOP.
	/// </summary>
	public void linkAllPassive()
	{
		foreach(PassiveSkills pSkill in passiveList)
		{
			Dictionary<string, object> param = pSkill.param as Dictionary<string, object>;
			if(battleObjectType == BattleObjectType.HERO && mBattleScene.roundState == BattleProcess.RoundStates.HEROINACTION)
			{
				// collision buff
				if(param.ContainsKey("allCollisionBuff"))
				{
					Dictionary<string, object> attribute = param["allCollisionBuff"] as Dictionary<string, object>;
					passiveBuff(attribute, 1);
				}
			}
			else if(battleObjectType == BattleObjectType.MONSTER && mBattleScene.roundState == BattleProcess.RoundStates.MONSTERLOOP)
			{
				// collision buff
				if(param.ContainsKey("allCollisionBuff"))
				{
					Dictionary<string, object> attribute = param["allCollisionBuff"] as Dictionary<string, object>;
					passiveBuff(attribute, 1);
				}
			}
		}
	}

	/// <summary>
	/// Here coin is the enemy being linked. The atk and def values are added raw to its link
	/// multipliers, and each entry in the status list is tried separately.
	/// </summary>
	public void LinkPassive_enemy(Coins coin)
	{
		foreach(PassiveSkills pSkill in passiveList)
		{
			Dictionary<string, object> param = pSkill.param as Dictionary<string, object>;
			// Link To enemy
			if(param.ContainsKey("linkEnemy"))
			{
				Dictionary<string, object> attribute = param["linkEnemy"] as Dictionary<string, object>;

				float atk = Parser.JsonParse<float>(attribute.ContainsKey("atk") ? attribute["atk"] : 0);
				float def = Parser.JsonParse<float>(attribute.ContainsKey("def") ? attribute["def"] : 0);
				// A missing status list parses from null and is skipped below.
				List<object> StatusList = Parser.JsonParse<List<object>>(attribute.ContainsKey("status") ? attribute["status"] : null);

				if(atk != 0)
				{
					if(atk > 0)
					{
						coin.showStatusIcon(CoinsStatus.status.AtkUp);
					}
					else
					{
						coin.showStatusIcon(CoinsStatus.status.AtkDown);
					}

					coin.mLinkBuffAtk += atk;
				}
				if(def != 0)
				{
					if(def > 0)
					{
						coin.showStatusIcon(CoinsStatus.status.DefUp);
					}
					else
					{
						coin.showStatusIcon(CoinsStatus.status.DefDown);
					}

					coin.mLinkBuffDef += def;
				}

				if(StatusList != null)
				{
					for(int i = 0; i < StatusList.Count; i++)
					{
						Dictionary<string, object> statusData = (Dictionary<string, object>)StatusList[i];

						float factor = Parser.JsonParse<float>(statusData.ContainsKey("factor") ? statusData["factor"] : 0);
						// param1 picks the status, param2 the skill status type and param3 a
						// chance, while param4 is divided by 100 before it is stored.
						CoinsStatus.status status = (CoinsStatus.status)Parser.JsonParse<int>((statusData.ContainsKey("param1")) ? statusData["param1"] : 0);
						SuperSkillStatusType skillStatusType = (SuperSkillStatusType)Parser.JsonParse<int>(statusData.ContainsKey("param2") ? statusData["param2"] : 0);
						int statusChance = Parser.JsonParse<int>((statusData.ContainsKey("param3")) ? statusData["param3"] : 0);
						float param4 = Parser.JsonParse<float>(statusData.ContainsKey("param4") ? statusData["param4"] : 0);

						// Each status applies when the random value is at most factor/100; for
						// example, factor 30 compares against 0.3.
						bool isAddStatus = mBattleScene.getRandomValue() <= factor/100;

						if(isAddStatus)
						{
							Coins coins = coin;
							//Adds the object status effects.
							coins.AddStatus(this, status, new SuperSkillStatus(skillStatusType, statusChance, param4/100, Nature.Element.NO, 0, string.Empty, 0, 0, 0));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Here this is the linking coin and coin is its partner. Status removal runs first in each
	/// passive so that its HealDouble flag can double the linkHpRcv heal in the same pass; the
	/// other sums are applied once after the loop.
	/// </summary>
	public void LinkPassive(Coins coin)
	{
		float healPercentage = 0;
		float atkPer = 0;
		float defPer = 0;
		float damReducePer = 0;
		float AtkBouncePer = 0;

		foreach(PassiveSkills pSkill in passiveList)
		{
			Dictionary<string, object> param = pSkill.param as Dictionary<string, object>;

			if(param.ContainsKey("linkRmStatus"))
			{
				Dictionary<string, object> attribute = param["linkRmStatus"] as Dictionary<string, object>;

				CoinsStatus.status status = (CoinsStatus.status)Parser.JsonParse<int>((attribute.ContainsKey("param1")) ? attribute["param1"] : 0);
				bool HealDouble = attribute.ContainsKey("HealDouble") ? Parser.JsonParse<bool>(attribute["HealDouble"]) : false;
				// Naming any one of the three Stopped variants removes all three from the partner.
				if(status == CoinsStatus.status.Stopped || status == CoinsStatus.status.Stopped_Dark || status == CoinsStatus.status.Stopped_Light)
				{
					if(coin.CheckContainStatus(CoinsStatus.status.Stopped))
					{
						coin.RemoveStatus(CoinsStatus.status.Stopped);
						if(HealDouble)
						{
							// Removestatus is a field read by linkHpRcv below, and this method
							// never clears it.
							Removestatus = true;
						}
					}
					if(coin.CheckContainStatus(CoinsStatus.status.Stopped_Dark))
					{
						coin.RemoveStatus(CoinsStatus.status.Stopped_Dark);
						if(HealDouble)
						{
							Removestatus = true;
						}
					}
					if(coin.CheckContainStatus(CoinsStatus.status.Stopped_Light))
					{
						coin.RemoveStatus(CoinsStatus.status.Stopped_Light);
						if(HealDouble)
						{
							Removestatus = true;
						}
					}
				}
				else
				{
					if(coin.CheckContainStatus(status))
					{
						coin.RemoveStatus(status);
						if(HealDouble)
						{
							Removestatus = true;
						}
					}
				}
			}

			if(param.ContainsKey("linkHpRcv"))
			{
				Dictionary<string, object> attribute = param["linkHpRcv"] as Dictionary<string, object>;
				float factor = Parser.JsonParse<float>(attribute.ContainsKey("factor") ? attribute["factor"] : 0);
				// The heal is (partner recover + own recover) × factor/100; for example, 100 + 80
				// at factor 50 gives 90, or 180 when doubled.
				float rec = (coin.recover + recover)*(factor/100f);

				if(Removestatus)
				{
					rec *= 2;
				}

				healPercentage += rec;
			}
			if(param.ContainsKey("linkAtkBuff"))
			{
				Dictionary<string, object> attribute = param["linkAtkBuff"] as Dictionary<string, object>;
				float factor = Parser.JsonParse<float>(attribute.ContainsKey("factor") ? attribute["factor"] : 0);
				// The atk, def, reduce and bounce checks pass this to checkCanApplyPassive, while
				// upRangeBuff checks coin; all but the damage reduction still land on coin.
				if(checkCanApplyPassive(this, attribute))
				{
					atkPer += factor/100;
				}
			}
			if(param.ContainsKey("linkDefBuff"))
			{
				Dictionary<string, object> attribute = param["linkDefBuff"] as Dictionary<string, object>;
				float factor = Parser.JsonParse<float>(attribute.ContainsKey("factor") ? attribute["factor"] : 0);
				if(checkCanApplyPassive(this, attribute))
				{
					defPer += factor/100;
				}
			}
			if(param.ContainsKey("linkDamReduce"))
			{
				Dictionary<string, object> attribute = param["linkDamReduce"] as Dictionary<string, object>;
				float factor = Parser.JsonParse<float>(attribute.ContainsKey("factor") ? attribute["factor"] : 0);
				if(checkCanApplyPassive(this, attribute))
				{
					damReducePer += factor/100;
				}
			}
			if(param.ContainsKey("linkAtkBounce"))
			{
				Dictionary<string, object> attribute = param["linkAtkBounce"] as Dictionary<string, object>;
				float factor = Parser.JsonParse<float>(attribute.ContainsKey("factor") ? attribute["factor"] : 0);
				if(checkCanApplyPassive(this, attribute))
				{
					AtkBouncePer += factor/100;
				}
			}

			if(param.ContainsKey("upRangeBuff"))
			{
				Dictionary<string, object> attribute = param["upRangeBuff"] as Dictionary<string, object>;
				float range = attribute.ContainsKey("range") ? Parser.JsonParse<float>(attribute["range"]) : 0;
				// The range is added raw to both range fields of the partner, and its display
				// range refreshes only when the value is non-zero.
				if(checkCanApplyPassive(coin, attribute))
				{
					coin.mLinkBuffRange += range;
					coin.mLinkBuffRange2 += range;
					coin.showStatusIcon(0, 0, 0, 0, 0, 0, range);
					if(range != 0)
					{
						coin.UpdateDisplayRange();
					}
				}
			}
		}

		if(healPercentage > 0)
		{
			coin.playHealHpEffect(this, healPercentage);
		}
		if(atkPer != 0)
		{
			if(atkPer > 0)
			{
				coin.showStatusIcon(CoinsStatus.status.AtkUp);
			}
			else
			{
				coin.showStatusIcon(CoinsStatus.status.AtkDown);
			}

			coin.mLinkBuffAtk += atkPer;
		}
		if(defPer != 0)
		{
			if(defPer > 0)
			{
				coin.showStatusIcon(CoinsStatus.status.DefUp);
			}
			else
			{
				coin.showStatusIcon(CoinsStatus.status.DefDown);
			}

			coin.mLinkBuffDef += defPer;
		}
		if(damReducePer > 0)
		{
			// The damage reduction is stored on this coin, not the partner, and it replaces the
			// old value instead of adding to it.
			mLinkDamageReduce = damReducePer;
		}
		if(AtkBouncePer > 0)
		{
			coin.showStatusIcon("EffectsFX/Prefabs/BattleFX_buff_icon/fx_buff_dmg_up");
			coin.Plinkdmgbuff += AtkBouncePer;
		}
	}

	protected virtual List<Coins> GetTeamateInRange()
	{
		return null;
	}

	/// <summary>
	/// Returns each target in range as a weighted list: once if in range, again if its sweet
	/// distance is over 1, and a third time if over 2. A target at distance 3 therefore appears
	/// three times.
	/// </summary>
	protected virtual List<BattleObject> getBattleObjectInRange(List<BattleObject> targetList)
	{
		List<BattleObject> tmpList = new List<BattleObject>();
		for(int i=0; i<targetList.Count; i++)
		{
			if(Ranger.CheckInRange(this, targetList[i]))
			{
				tmpList.Add(targetList[i]);

				int dis = Ranger.CheckInSweetDistance(this, targetList[i]);
				if(dis > 1)
				{
					tmpList.Add (targetList [i]);
				}
				if(dis > 2)
				{
					tmpList.Add (targetList [i]);
				}
			}
		}
		return tmpList;
	}

	/// <summary>
	/// Multipliers return to 1, additive values to 0 and flags to false. passiveBuffCd then counts
	/// down once per call, and at 0 the after-kill buff is cleared; for example, cdCount 2 survives
	/// two calls and is cleared on the third.
	/// </summary>
	public void ResetLinkBuff()
	{
		mLinkBuffHP = 1;
		mLinkBuffAtk = 1;
		mLinkBuffDef = 1;
		mLinkBuffRec = 1;
		mLinkBuffRange = 1;
		mLinkBuffRange2 = 1;
		mLinkBuffCriticalChance = 1;
		mLinkBuffCriticalDamage = 1;
		mLinkDamageReduce = 0;
		mLinkAttackBounce = 0;
		mLinkStatus = false;
		mLinkDamageDown = 0;

		//Updates the display range.
		UpdateDisplayRange();

		if(passiveBuffCd > 0)
		{
			passiveBuffCd --;
		}
		else
		{
			ResetAfterKilledBuff();
		}
	}

	public virtual void actionAgain()
	{
	}

	public virtual void PlayHurtAnimation()
	{
		SetHurtFace();
		tempAttackAnimator.PlayHurtAnim();
	}

	public void SetHurtFace()
	{
		// Stopping the running coroutine first means a new hit restarts the one-second timer, and
		// Unity cannot start a coroutine on an inactive GameObject.
		StopCoroutine("_SetHurtFace");
		if(gameObject.activeSelf)
		{
			StartCoroutine("_SetHurtFace");
		}
	}

	/// <summary>
	/// Shows the hurt face for one second, then restores the normal face only if it is still HURT,
	/// so a face set in the meantime is kept; AfterHurt runs only in that case.
	/// </summary>
	private System.Collections.IEnumerator _SetHurtFace()
	{
		CoinsDisplayControl coinDisCon = GetComponent<Coins>().displayController;

		coinDisCon.SetFace(CoinsDisplayControl.FaceType.HURT);
		yield return new WaitForSeconds(1f);
		if(coinDisCon.currentFaceType == CoinsDisplayControl.FaceType.HURT)
		{
			coinDisCon.SetFace(CoinsDisplayControl.FaceType.NORMAL);
			StartCoroutine(AfterHurt());
		}
	}

	/// <summary>
	/// The base version waits one frame and does nothing; subclasses can override it.
	/// </summary>
	protected virtual System.Collections.IEnumerator AfterHurt()
	{
		yield return 0;
	}

	protected override void OnAttacked (Coins from, bool isCri, bool isBlock)
	{
		PlayHurtAnimation();
	}

	/// <summary>
	/// Runs the killer's buffAfterKilled passives once per death, guarded by isDieAfterAttacked.
	/// The target passed to checkCanApplyPassive is the victim, and passiveBuffCd is assigned, so
	/// the last matching passive sets the countdown (default 1).
	/// </summary>
	protected override void AfterAttacked(Coins from, float damage, float fromHp)
	{
		if(hP <= 0 && isDieAfterAttacked == false)
		{
			if(from.passiveList != null)
			{
				foreach(PassiveSkills pSkill in from.passiveList)
				{
					Dictionary<string, object> param = pSkill.param as Dictionary<string, object>;
					if(param.ContainsKey("buffAfterKilled"))
					{
						Dictionary<string, object> attribute = param["buffAfterKilled"] as Dictionary<string, object>;
						int count = Parser.JsonParse<int>(attribute.ContainsKey("cdCount") ? attribute["cdCount"] : 1);
						float atkPer = Parser.JsonParse<float>(attribute.ContainsKey("atk") ? attribute["atk"] : 0);
						float defPer = Parser.JsonParse<float>(attribute.ContainsKey("def") ? attribute["def"] : 0);
						float rcvPer = Parser.JsonParse<float>(attribute.ContainsKey("rcv") ? attribute["rcv"] : 0);
						if(from.checkCanApplyPassive(this, attribute))
						{
							from.mAfterKilledBuffAtk += atkPer;
							from.mAfterKilledBuffDef += defPer;
							from.mAfterKilledBuffRcv += rcvPer;
							from.passiveBuffCd = count;

							from.showStatusIcon(0, atkPer, defPer, rcvPer, 0, 0, 0);
						}
					}
				}
			}
			
			isDieAfterAttacked = true;
		}
	}

	public override void Attacked(Nature.Element element, ObscuredFloat attackPoint, bool isCri = false, bool isBlock = false, bool countCombo = true)
	{
		// A Ghost ignores every hit: no hurt animation and no base damage handling.
		if(this is Ghost)
		{
			return;
		}

		PlayHurtAnimation();
		base.Attacked(element, attackPoint, isCri, isBlock, countCombo);
	}
}
