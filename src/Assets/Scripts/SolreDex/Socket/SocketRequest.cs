/// <summary>The names of the requests the co-op socket sends.</summary>
public static class SocketRequest
{
	public const string init = "init";
	public const string getDistrict = "getDistrict";
	public const string getLobby = "getLobby";
	public const string newRoom = "newRoom";
	public const string joinRoom = "joinRoom";
	public const string quitRoom = "quitRoom";
	public const string changeTeam = "changeTeam";
	public const string invite = "invite";
	public const string getInvite = "getInvite";
	public const string kickPlayer = "kickPlayer";
	public const string ready = "ready";
	public const string startBattle = "startBattle";
	public const string action = "action";
	public const string move = "move";
	public const string monster = "monster";
	public const string changeMap = "changeMap";
	public const string changeHero = "changeHero";
	public const string heroSkill = "heroSkill";
	public const string useItem = "useItem";
	public const string pass = "pass";
	public const string mark = "mark";
	public const string msg = "msg";
	public const string emoji = "emoji";
	public const string checkSync = "checkSync";
	public const string getSave = "getSave";
	public const string @continue = "continue";
	public const string endBattle = "endBattle";
}
