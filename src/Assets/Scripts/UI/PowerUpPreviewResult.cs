/// <summary>
/// What a hero would become if fed this much experience: its level, its total experience, and the total
/// experience its level and the next level need.
/// </summary>
public class PowerUpPreviewResult
{
	public int targetLevel;
	public int targetFeedExp;
	public int targetBaseExp;
	public int targetNextExp;
}
