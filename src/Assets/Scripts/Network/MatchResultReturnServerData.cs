using System.Collections.Generic;

/// <summary>
/// A server result that gives the player things (a match, an achievement, a gift): what it gives, read from the result.
/// </summary>
public class MatchResultReturnServerData
{
	public ServerReturnResultData serverReturnResultData { get; private set; }

	public MatchResultReturnServerData(ServerReturnResultData serverReturnResultData)
	{
		this.serverReturnResultData = serverReturnResultData;
	}

	public int status { get { return serverReturnResultData.status; } }
	public long money { get { return serverReturnResultData.money; } }
	public int exp { get { return serverReturnResultData.exp; } }
	public int rating { get { return serverReturnResultData.rating; } }
	public int palGain { get { return serverReturnResultData.palGain; } }
	public ServerUserMatchResultData user { get { return serverReturnResultData.user; } }
	public List<ServerHeroResultData> hero { get { return serverReturnResultData.hero; } }
	public List<CardsResultServerData> cards { get { return serverReturnResultData.cards; } }
	public List<EquipmentResultServerData> equipments { get { return serverReturnResultData.equipments; } }
	public List<BaseData> bases { get { return serverReturnResultData.bases; } }
	public List<TitleData> titles { get { return serverReturnResultData.titles; } }
	public FriendData friend { get { return serverReturnResultData.friend; } }
	public ServerReturnResultData.RankPoint rankPoint { get { return serverReturnResultData.rankPoint; } }

	/// <summary>The stage played: the one the result names, else the current one.</summary>
	public StageStaticInfo stageInfo
	{
		get { return ServerConnection.GetInstance().GetStage(serverReturnResultData.stage != null ? serverReturnResultData.stage.stageID : (int)GlobalData.GetInstance().currentStage); }
	}

	/// <summary>The currencies the result gives, by the wallet that shows them.</summary>
	public Dictionary<MainUIConfig.WalletData, int> wallets
	{
		get
		{
			Dictionary<MainUIConfig.WalletData, int> result = new Dictionary<MainUIConfig.WalletData, int>();
			foreach (MainUIConfig.WalletData wallet in MainUIConfig.GetInstance().walletDatas)
			{
				switch (wallet.userAssetType)
				{
					case UserAsset.Type.COIN: result[wallet] = (int)serverReturnResultData.money; break;
					case UserAsset.Type.DIAMOND: result[wallet] = serverReturnResultData.diamond; break;
					case UserAsset.Type.CANDY: result[wallet] = serverReturnResultData.palGain; break;
				}
			}
			return result;
		}
	}
}
