/*
 * Holds the details of a WebSocket close frame: a status code, a UTF-8 reason and a flag set by
 * library code for a clean close.
 */
using System;
using System.Text;
using WebSocketSharp;

namespace WebSocketSharp
{
	public class CloseEventArgs : EventArgs
	{
		private bool _clean;
		private ushort _code;
		private string _reason;
		
		internal CloseEventArgs(PayloadData payload)
		{
			var data = payload.ApplicationData;
			var len = data.Length;
			// Payload 0x03 0xE8 followed by "bye" gives code 1000 and reason "bye"; fewer than two
			// bytes gives 1005, the standard "no status received" code.
			_code = len > 1 ? data.SubArray(0, 2).ToUInt16(ByteOrder.Big) : (ushort)1005;
			_reason = len > 2
						? Encoding.UTF8.GetString(data.SubArray(2, len - 2))
						: String.Empty;
		}
		
		public ushort Code
		{
			get
			{
				return _code;
			}
		}
		

		public string Reason
		{
			get
			{
				return _reason;
			}
		}
		

		public bool WasClean
		{
			get
			{
				return _clean;
			}
			
			internal set
			{
				_clean = value;
			}
		}
	}
}
