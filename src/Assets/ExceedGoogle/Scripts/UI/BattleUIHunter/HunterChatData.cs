/// <summary>A line of the co-op chat log: who said it (player index, name, hero) and the text or emoji.</summary>
public class HunterChatData
{
	public int i;
	public bool isEmoji;
	public string userName;
	public int heroNo;
	public int heroRarity;
	public string text;
	public int emoji;
}
