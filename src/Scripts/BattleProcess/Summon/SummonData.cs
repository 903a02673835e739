using System;


// 存在 BattleStat，存在檔案
// USE replay 用這個
[Serializable]
public class SummonData
{
	//召喚
	public int summonHeroId;
	public string param3;
	public int summonCd;
	public int masterID;
	public int hunterPlayerHeroIndex;
	public int hunterPlayerIndex;
}
