using System;

/// <summary>A hero's part of a stage result: its level and experience before and after.</summary>
[Serializable]
public class ServerHeroResultData
{
	public int cardID;
	public int fromLevel;
	public int toLevel;
	public int fromExp;
	public int toExp;
}
