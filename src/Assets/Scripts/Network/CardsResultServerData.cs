using System;

/// <summary>A hero card a result gives.</summary>
[Serializable]
public class CardsResultServerData
{
	public int cardID;
	public int level;
}
