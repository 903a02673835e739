/// <summary>
/// The user found by a friend search, with the hero they show, and who they are to the player.
/// </summary>
public class SearchFriendResultDataServerData
{
	public enum FriendType
	{
		//a player found who is none of the below: the page offers to send a request
		Other,
		//no player has the id: the search names it NoThisUser, the page NotFound
		NotFound,
		NoThisUser = NotFound,
		Myself,
		AlreadyFriend,
		HeRequestedMe,
		MeRequestedHim
	}

	public UserReturnData user;
	public BagHeroes card;
	public FriendType type;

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
