// The downloadable content (DLC) of the game server stand-in: the files of the dlc folder beside it, served over HTTP
// at <address>/resource/<platform>/<file> (the client's ServerConnection.resourcePath follows the server address), and
// the index of them the client syncs (the dlContent table: each file, its platform folder and pack; its size and
// hash are those of the folder's file). A text file (.json, .txt) the folder lacks is answered 404 (the client's
// download error); any other file it lacks is art (a hero's picture, a map's asset bundle: the battle asks for each of
// its heroes' and monsters'), answered with a blank placeholder picture, as the engine's missing art is.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

public partial class GameServer
{
	/// <summary>The folder whose files the server hands out as DLC (default: dlc/ beside the server).</summary>
	public string DlcFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "dlc");

	/// <summary>A blank picture of 1 x 1 pixel (PNG): the art that the DLC folder does not hold.</summary>
	static readonly byte[] BlankPicture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=");

	partial void AddDlcActions()
	{
		actions["dlc all"] = body => WithSync(new JsonObject { ["result"] = new JsonObject { ["code"] = 0 } }, "dlContent");
		// the index tells the size and hash of each file as the folder holds it
		foreach (JsonObject row in DlcIndex())
		{
			string path = DlcPath(DlcName(row));
			byte[] bytes = path != null && File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
			row["size"] = bytes.Length;
			row["hash"] = Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant();
		}
	}

	JsonObject[] DlcIndex()
	{
		return tables.ContainsKey("dlContent") ? Table("dlContent").Select(r => r.AsObject()).ToArray() : new JsonObject[0];
	}

	/// <summary>The packs of the DLC index (and their platform), which a login tells the client to hold.</summary>
	JsonArray DlcPacks()
	{
		var packs = new JsonArray();
		foreach (var pack in DlcIndex().GroupBy(r => Int(r["packID"])))
			packs.Add(new JsonObject { ["packID"] = pack.Key, ["platform"] = (string)pack.First()["platform"] });
		return packs;
	}

	/// <summary>A file's place under the DLC folder as the client asks for it: platform/file (or dlFile), or file alone.</summary>
	static string DlcName(JsonObject row)
	{
		string file = string.IsNullOrEmpty((string)row["dlFile"]) ? (string)row["file"] : (string)row["dlFile"];
		return string.IsNullOrEmpty((string)row["platform"]) ? file : (string)row["platform"] + "/" + file;
	}

	/// <summary>The full path of a name under the DLC folder (null: outside it).</summary>
	string DlcPath(string name)
	{
		string folder = Path.GetFullPath(DlcFolder), path = Path.GetFullPath(Path.Combine(folder, name));
		return path.StartsWith(folder + Path.DirectorySeparatorChar) ? path : null;
	}

	/// <summary>Answers a GET of resource/NAME with the DLC folder's file; false for any other request.</summary>
	bool ServeDlc(HttpListenerContext context)
	{
		string endpoint = context.Request.Url.AbsolutePath.Trim('/');
		if (context.Request.HttpMethod != "GET" || !endpoint.StartsWith("resource/")) return false;
		string name = Uri.UnescapeDataString(endpoint.Substring("resource/".Length));
		lock (gate) received.Add(new Request { endpoint = endpoint, body = new JsonObject() });

		string path = DlcPath(name);
		byte[] bytes = path != null && File.Exists(path) ? File.ReadAllBytes(path) : null;
		string extension = Path.GetExtension(name).ToLowerInvariant();
		if (bytes == null && extension != ".json" && extension != ".txt") bytes = BlankPicture;
		context.Response.StatusCode = bytes == null ? 404 : 200;
		context.Response.ContentType = "application/octet-stream";
		bytes = bytes ?? new byte[0];
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
		return true;
	}
}
