/// <summary>
/// Server-side definitions shared by the client.
/// </summary>
public class SCServer
{
	/// <summary>
	/// An error of a server request: its code, how the client handles it and the server's message.
	/// </summary>
	public class ServerError
	{
		public int errorCode;
		public ErrorHandler.ErrorHandle errorHandleCode;
		public string message;
	}
}
