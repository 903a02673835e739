/// <summary>
/// Which board the co-op leaderboard shows: every player's rank, or the player's friends'
/// </summary>
public enum CoopLeaderboardMode
{
	WORLD_RANK,
	FRIEND_RANK
}
