using System;
using System.Collections.Generic;

/// <summary>
/// One request to the server: what was sent (kept to send it again) and the answer handed to its handler.
/// </summary>
public class ServerRequest
{
	public Action<ServerRequest> handler;
	public string name;

	public string endpoint;
	public Dictionary<string, object> body;
	public bool hideLoading = true;
	public bool keepForRetry = true;

	public ServerReturnData jsonObj;
	/// <summary>The answer as the server wrote it.</summary>
	public string text;

	public static ServerRequest Create(Action<ServerRequest> handler, string name = "request")
	{
		ServerRequest request = new ServerRequest();
		request.handler = handler;
		request.name = name;
		return request;
	}
}
