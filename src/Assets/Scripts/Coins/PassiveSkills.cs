using System.Collections.Generic;

/// <summary>
/// One passive skill of a coin. Its param is the skill's JSON (one key a rule); most rules are read where they
/// act (Coins' damage, move and collision code). Install applies the lasting stat rises ("valueUpElement").
/// </summary>
public class PassiveSkills
{
	private Coins mMaster;
	private object mParam;
	private bool mInstalled;

	public bool isCaptainSkillPassive;
	public bool isFriendSkillPassive;
	public bool isHyperPassive;

	private float mHpp;
	private float mAtkp;
	private float mDefp;
	private float mRcvp;
	private float mRangep;

	public PassiveSkills(Coins master, Dictionary<string, object> param, bool isCaptainSkill, bool isFriendSkill, bool isHyper)
	{
		mMaster = master;
		mParam = param;
		isCaptainSkillPassive = isCaptainSkill;
		isFriendSkillPassive = isFriendSkill;
		isHyperPassive = isHyper;
	}

	public object param
	{
		get { return mParam; }
	}

	private Dictionary<string, object> valueUp
	{
		get
		{
			Dictionary<string, object> p = mParam as Dictionary<string, object>;
			if (p != null && p.ContainsKey("valueUpElement"))
			{
				return p["valueUpElement"] as Dictionary<string, object>;
			}
			return null;
		}
	}

	private static float read(Dictionary<string, object> data, string key)
	{
		return data.ContainsKey(key) ? Parser.JsonParse<float>(data[key]) : 0;
	}

	public void Install()
	{
		Dictionary<string, object> data = valueUp;
		if (mInstalled || data == null || !mMaster.checkCanApplyPassive(mMaster, data))
		{
			return;
		}
		string suffix = isHyperPassive ? "_hyper" : string.Empty;
		mHpp = read(data, "hpp" + suffix);
		mAtkp = read(data, "atkp" + suffix);
		mDefp = read(data, "defp" + suffix);
		mRcvp = read(data, "rcvp" + suffix);
		mRangep = read(data, "rangep" + suffix);
		apply(1);
		mInstalled = true;
	}

	public void Uninstall()
	{
		if (!mInstalled)
		{
			return;
		}
		apply(-1);
		mInstalled = false;
	}

	private void apply(int sign)
	{
		mMaster.mPassiveBuffHPPercent += sign * mHpp;
		mMaster.mPassiveBuffAtkPercent += sign * mAtkp;
		mMaster.mPassiveBuffDefPercent += sign * mDefp;
		mMaster.mPassiveBuffRecPercent += sign * mRcvp;
		mMaster.mPassiveBuffRangePercent += sign * mRangep;
		mMaster.mPassiveBuffRange2Percent += sign * mRangep;
		if (isHyperPassive)
		{
			mMaster.mPassiveBuffHPPercent_Hyper += sign * mHpp;
			mMaster.mPassiveBuffAtkPercent_Hyper += sign * mAtkp;
			mMaster.mPassiveBuffDefPercent_Hyper += sign * mDefp;
			mMaster.mPassiveBuffRecPercent_Hyper += sign * mRcvp;
			mMaster.mPassiveBuffRangePercent_Hyper += sign * mRangep;
			mMaster.mPassiveBuffRange2Percent_Hyper += sign * mRangep;
		}
		if (mRangep != 0)
		{
			mMaster.UpdateDisplayRange();
		}
	}

	/// <summary>A rise bound to a condition (hp, status...) follows it at the end of each action.</summary>
	public void OnEndSelfRound()
	{
		Dictionary<string, object> data = valueUp;
		if (data == null)
		{
			return;
		}
		bool canApply = mMaster.checkCanApplyPassive(mMaster, data);
		if (mInstalled && !canApply)
		{
			Uninstall();
		}
		else if (!mInstalled && canApply)
		{
			Install();
		}
	}

	/// <summary>Counts the double and triple hits the "BuffEndRoundpassive" rule reads.</summary>
	public void onAttack(BattleObject target, float damage, bool isCri, bool isDoubleHit, bool isFirstHit)
	{
		Dictionary<string, object> p = mParam as Dictionary<string, object>;
		if (p == null || !p.ContainsKey("BuffEndRoundpassive") || !isDoubleHit || !isFirstHit)
		{
			return;
		}
		if (mMaster.IsThreeHit)
		{
			mMaster.threeHittimes++;
		}
		else
		{
			mMaster.doubleHittimes++;
		}
		mMaster.muithitbuff(mMaster);
	}
}
