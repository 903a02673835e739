/*
 * Carries an error message to error event handlers.
 */
using System;
using WebSocketSharp;

namespace WebSocketSharp
{
	public class ErrorEventArgs : EventArgs
	{
		private string _message;
		
		internal ErrorEventArgs(string message)
		{
			_message = message;
		}

		public string Message
		{
			get
			{
				return _message;
			}
		}
	}
}
