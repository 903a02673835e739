using System.Collections.Generic;
using UnityEngine;

/// <summary>A stat rise a skill gives a coin for some rounds, added on top of its stats (not shown as a status).</summary>
public class HiddenCoinValue
{
	private Coins mMaster;
	private int mRemain;
	private float mAtk;
	private float mDef;
	private float mRcv;
	private float mHp;

	public HiddenCoinValue(Coins master, int remain, float atk, float def, float rcv, float hp)
	{
		mMaster = master;
		mRemain = remain;
		mAtk = atk;
		mDef = def;
		mRcv = rcv;
		mHp = hp;
	}

	/// <summary>The rise takes effect: the hp part changes the coin's hp as its max hp (never to 0).</summary>
	public void install()
	{
		if (mHp == 0)
		{
			return;
		}
		float hp = (float)mMaster.mHP + mHp;
		mMaster.mHP = Mathf.Clamp(hp, 1, mMaster.maxHP);
		if (mMaster.HpBar != null)
		{
			mMaster.HpBar.UpdateHpBar(mMaster);
		}
	}

	public static float getHp(List<HiddenCoinValue> list) { return sum(list, h => h.mHp); }

	public static float getAtk(List<HiddenCoinValue> list) { return sum(list, h => h.mAtk); }

	public static float getDef(List<HiddenCoinValue> list) { return sum(list, h => h.mDef); }

	public static float getRcv(List<HiddenCoinValue> list) { return sum(list, h => h.mRcv); }

	static float sum(List<HiddenCoinValue> list, System.Func<HiddenCoinValue, float> part)
	{
		float value = 0;
		if (list != null)
		{
			foreach (HiddenCoinValue h in list)
			{
				value += part(h);
			}
		}
		return value;
	}

	/// <summary>One round less for each; the spent ones go.</summary>
	public static List<HiddenCoinValue> onEndRound(List<HiddenCoinValue> list)
	{
		List<HiddenCoinValue> result = new List<HiddenCoinValue>();
		foreach (HiddenCoinValue h in list)
		{
			h.mRemain--;
			if (h.mRemain > 0)
			{
				result.Add(h);
			}
		}
		return result;
	}

	public HiddenCoinValueData save()
	{
		HiddenCoinValueData data = new HiddenCoinValueData();
		data.remain = mRemain;
		data.atk = mAtk;
		data.def = mDef;
		data.rcv = mRcv;
		data.hp = mHp;
		return data;
	}
}
