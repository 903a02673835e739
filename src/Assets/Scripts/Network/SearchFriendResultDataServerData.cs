/// <summary>
/// The user found by a friend search, with the hero they show, and who they are to the player.
/// </summary>
public class SearchFriendResultDataServerData
{
	public enum FriendType
	{
		NotFound,
		NoThisUser,
		Myself,
		AlreadyFriend,
		HeRequestedMe,
		MeRequestedHim
	}

	public UserReturnData user;
	public BagHeroes card;
	public FriendType type = FriendType.NotFound;

	/// <summary>The hero shown, as the older search page names it.</summary>
	public BagHeroes hero
	{
		get { return card; }
	}

	public SearchFriendResultDataServerData(UserReturnData user, BagHeroes card)
	{
		this.user = user;
		this.card = card;
	}
}
