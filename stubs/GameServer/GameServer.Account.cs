// The account's actions (acc): the player's name and title, the coin base the heroes stand on, and the binding of
// the game to an e-mail account.
using System;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

public partial class GameServer
{
	partial void AddAccountActions()
	{
		actions["acc rename"] = Rename;
		actions["acc base"] = ChangeBase;
		actions["acc link"] = Link;
	}

	/// <summary>
	/// The player takes this name (the rule of a new name: 1 to 20 bytes, letters, digits and spaces, else 3006) and
	/// this title (0: the title stays; else one of the player's titles, shown as the title's text).
	/// </summary>
	JsonObject Rename(JsonObject body)
	{
		string name = ((string)body["name"])?.Trim() ?? "";
		int titleID = Int(body["titleID"]);
		if (name.Length == 0 || Encoding.UTF8.GetByteCount(name) > 20 || !name.All(c => char.IsLetterOrDigit(c) || c == ' '))
			return Error(3006, "wrong name");
		if (titleID != 0 && !Table("userTitle").Any(t => Int(t["titleID"]) == titleID))
			return Error(1003, "no such title");
		user["name"] = name;
		Player["name"] = name;
		if (titleID != 0)
		{
			JsonNode text = Table("text").FirstOrDefault(t => (string)t["name"] == "TITLE_" + titleID);
			Player["nickname"] = text == null ? "TITLE_" + titleID : Uri.UnescapeDataString((string)text["value"]);
		}
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["code"] = 1 } }, "user");
	}

	/// <summary>The heroes stand on this coin base: the plain one (0) or one the player holds.</summary>
	JsonObject ChangeBase(JsonObject body)
	{
		int baseID = Int(body["baseID"]);
		if (baseID != 0 && Row("userBase", baseID) == null) return Error(1003, "no such base");
		Player["ingameBase"] = baseID;
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["code"] = 1 } }, "user");
	}

	/// <summary>
	/// Binds the game to an e-mail account with its password: an e-mail another player's game is bound to is refused
	/// (3003), and so is an empty password or a game already bound to an e-mail (3001, the binding failed).
	/// </summary>
	JsonObject Link(JsonObject body)
	{
		const int email = 1; // UserAccountData.UserAccountType.EMAIL
		string address = ((string)body["userEmail"])?.Trim() ?? "";
		string password = (string)body["userPass"] ?? "";
		if (Table("account").Any(a => Int(a["type"]) == email && string.Equals((string)a["accountID"], address, StringComparison.OrdinalIgnoreCase) && Int(a["userID"]) != Int(user["userID"])))
			return Error(3003, "account used");
		if (address.Length == 0 || password.Length == 0 || Table("userAccount").Any(a => Int(a["type"]) == email))
			return Error(3001, "link failed");
		Table("account").Add(new JsonObject { ["userID"] = Int(user["userID"]), ["type"] = email, ["accountID"] = address, ["password"] = password });
		Table("userAccount").Add(new JsonObject { ["type"] = email, ["accountID"] = address });
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["code"] = 1 } }, "userAccount");
	}
}
