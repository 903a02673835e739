/// <summary>Battle constants: coin sizes and the result of a battle or an objective.</summary>
public class BattleDefine
{
	public enum CoinSize
	{
		S,
		M,
		L,
	}

	public enum BattleResultType
	{
		LOSE,
		WIN,
	}

	/// <summary>The coin's diameter in quarter units: the collider's radius is a quarter of it.</summary>
	public static float GetCoinSizeFactor(CoinSize size)
	{
		switch (size)
		{
			case CoinSize.M: return 6f;
			case CoinSize.L: return 8f;
			default: return 4f;
		}
	}

	/// <summary>Bigger coins drag more on the ground.</summary>
	public static float GetCoinSizeFriction(CoinSize size)
	{
		switch (size)
		{
			case CoinSize.M: return 1.25f;
			case CoinSize.L: return 1.5f;
			default: return 1f;
		}
	}
}
