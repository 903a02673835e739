// Stand-in for the Unity engine: the old WWW download (a yieldable wrapper of a web transfer) and URL escaping.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly WebTransfer m_Transfer = new WebTransfer();
		readonly string m_Url;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			m_Transfer.Start(url, postData == null ? "GET" : "POST", postData, headers);
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_Transfer.isDone; } }
		public float progress { get { return m_Transfer.progress; } }
		/// <summary>A coroutine waiting on the download: the frame lasts, in real time, up to a frame's time (1/30 s) for it.</summary>
		public override bool keepWaiting { get { m_Transfer.Wait(33); return !isDone; } }

		/// <summary>Null on success; the transfer's failure, or "404 Not Found" and the like for an HTTP error.</summary>
		public string error
		{
			get
			{
				if (!isDone) return null;
				if (m_Transfer.m_Error != null) return m_Transfer.m_Error;
				if (m_Transfer.m_Code >= 400) return m_Transfer.m_Code + " " + m_Transfer.m_Status;
				return null;
			}
		}

		public byte[] bytes { get { return isDone ? m_Transfer.m_Data : Array.Empty<byte>(); } }
		public string text { get { return isDone ? m_Transfer.Text() : ""; } }


		public void Dispose() { m_Transfer.Abort(); }

		public static string EscapeURL(string s) { return s == null ? null : WWWTranscoder.Encode(Encoding.UTF8.GetBytes(s)); }
		public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
		public static string UnEscapeURL(string s, Encoding e)
		{
			if (s == null || e == null) return null;
			if (s.IndexOf('%') < 0 && s.IndexOf('+') < 0) return s;
			return e.GetString(WWWTranscoder.Decode(e.GetBytes(s)));
		}
	}

	/// <summary>Unity's URL escaping: space as '+', lower-case hex, and its own set of reserved characters.</summary>
	internal static class WWWTranscoder
	{
		const string k_Forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
		const string k_Hex = "0123456789abcdef";

		public static string Encode(byte[] input)
		{
			var sb = new StringBuilder(input.Length * 2);
			foreach (byte b in input)
			{
				if (b == ' ') sb.Append('+');
				else if (b < 32 || b > 126 || k_Forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(k_Hex[b >> 4]).Append(k_Hex[b & 15]);
				else sb.Append((char)b);
			}
			return sb.ToString();
		}

		public static byte[] Decode(byte[] input)
		{
			var ms = new MemoryStream(input.Length);
			for (int i = 0; i < input.Length; i++)
			{
				int hi, lo;
				if (input[i] == '+') ms.WriteByte((byte)' ');
				else if (input[i] == '%' && i + 2 < input.Length && (hi = Hex(input[i + 1])) >= 0 && (lo = Hex(input[i + 2])) >= 0) { ms.WriteByte((byte)(hi * 16 + lo)); i += 2; }
				else ms.WriteByte(input[i]);
			}
			return ms.ToArray();
		}

		static int Hex(byte c)
		{
			if (c >= '0' && c <= '9') return c - '0';
			if (c >= 'a' && c <= 'f') return c - 'a' + 10;
			if (c >= 'A' && c <= 'F') return c - 'A' + 10;
			return -1;
		}
	}
}
