/*
 * Opens the device's mail client with a bug-report draft addressed to the receiver constant. The
 * subject and body carry the player's user id, device model and OS, and an attachment parameter is
 * added when a path is given.
 */
using UnityEngine;

public class SendMail
{
	#region Constants & Readonly
	
	public const string receiver ="testing@gamestudio.example";
	#endregion
	
	#region Public Methods
	public static void EmailUs(string message, string attachmentPath)
	{
		string userId = GlobalData.GetInstance().playerProfile.userId.ToString();
		var subject = MyEscapeURL("[Bug Report] from " + userId);
		var body = MyEscapeURL("Your Message Here" + "\n\n\n\n________" + "\n\nPlease Do Not Modify This\n\n"+
		                       "Model: "+SystemInfo.deviceModel+"\n\nOS: "+SystemInfo.operatingSystem + 
		                       "\n\nuserID: "+userId+ 
		                       "\n\n\n________");
		// Only an exactly empty path skips the attachment parameter; any other value is escaped
		// and appended.
		var attach = (attachmentPath == string.Empty)?string.Empty:("&Attachment=" + MyEscapeURL(attachmentPath));
		Debug.Log(attach);
		Application.OpenURL("mailto:"+receiver+"?subject=" +subject + "&body=" +body + attach);
	}
	#endregion
	
	#region Private Methods
	private static string MyEscapeURL(string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}
	#endregion
}
