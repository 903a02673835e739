/// <summary>
/// Turns an error code (the server's, or the client's own 1xxx/2xxx codes) into an error the screens handle.
/// </summary>
public class ErrorHandler
{
	/// <summary>The server's error codes a screen handles itself.</summary>
	public enum ErrorCode
	{
		FRIEND_LIST_FULL = 3004
	}

	public enum ErrorHandle
	{
		HANDLE_BY_YOURSELF,
		RETRY,
		RETRY_LATER,
		RESET,
		OTHERS,
		APPSTORE,
		RETRY_DOWNLOAD
	}

	public static SCServer.ServerError ErrorHandling(int code)
	{
		SCServer.ServerError error = new SCServer.ServerError();
		error.errorCode = code;

		if (code == 996 || code == 999 || code == 3001)
		{
			// the game cannot go on: restart
			error.errorHandleCode = ErrorHandle.OTHERS;
		}
		else if (code >= 1000 && code < 2000)
		{
			// session errors: token expired, bad answer, no answer, logged in elsewhere
			error.errorHandleCode = ErrorHandle.RESET;
		}
		else if (code >= 2000 && code < 3000)
		{
			// connection errors
			error.errorHandleCode = ErrorHandle.RETRY;
		}
		else if (code == 7994)
		{
			// missing downloaded content
			error.errorHandleCode = ErrorHandle.RETRY_DOWNLOAD;
		}
		else
		{
			// the game's own errors, handled by the screen that asked
			error.errorHandleCode = ErrorHandle.HANDLE_BY_YOURSELF;
		}

		return error;
	}
}
