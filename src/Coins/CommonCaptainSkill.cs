using System.Collections.Generic;

/// <summary>
/// A captain skill given as a list of buffs: each entry raises hp, atk, def, rcv, range, critical and critical damage
/// (percent) of the heroes matching its element, type and race (absent: any), and may add passives.
/// </summary>
public class CommonCaptainSkill : CaptainSkills
{
	private List<Dictionary<string, object>> mBuffList = new List<Dictionary<string, object>>();

	public CommonCaptainSkill(List<object> list)
	{
		mPassiveID = new List<int>();
		foreach (object o in list)
		{
			Dictionary<string, object> entry = o as Dictionary<string, object>;
			if (entry == null)
			{
				continue;
			}
			mBuffList.Add(entry);
			foreach (object id in Common.getListObjectByKey(entry, "passive") ?? new List<object>())
			{
				mPassiveID.Add(Parser.JsonParse<int>(id));
			}
		}
	}

	public override void InstallCaptainSkill()
	{
		foreach (Dictionary<string, object> entry in mBuffList)
		{
			int element = Common.getIntByKey(entry, "element", -1);
			int type = Common.getIntByKey(entry, "type", -1);
			int race = Common.getIntByKey(entry, "race", -1);
			foreach (Heros hero in team)
			{
				if ((element < 0 || (int)hero.element == element) && (type < 0 || (int)hero.attackType == type) && (race < 0 || (int)hero.race == race))
				{
					buff(hero, Common.getFloatByKey(entry, "hp") / 100f, Common.getFloatByKey(entry, "atk") / 100f, Common.getFloatByKey(entry, "def") / 100f,
						Common.getFloatByKey(entry, "rcv") / 100f, Common.getFloatByKey(entry, "range") / 100f, Common.getFloatByKey(entry, "critical") / 100f,
						Common.getFloatByKey(entry, "criticalDamage") / 100f);
				}
			}
		}
	}
}
