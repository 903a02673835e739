// Stand-in for the Unity engine: UnityWebRequest, its yieldable operation and download handlers.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		readonly WebTransfer m_Transfer = new WebTransfer();
		readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly string m_Method;
		DownloadHandler m_DownloadHandler;

		UnityWebRequest(string url, string method) { this.url = url; m_Method = method; }

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() }; }

		public string url { get; set; }
		public DownloadHandler downloadHandler
		{
			get { return m_DownloadHandler; }
			set { m_DownloadHandler = value; if (value != null) value.m_Transfer = m_Transfer; }
		}

		public void SetRequestHeader(string name, string value)
		{
			if (m_Transfer.started) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot modify headers");
			m_Headers[name] = value;
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (m_Transfer.started) throw new InvalidOperationException("UnityWebRequest has already been sent and its request cannot be changed");
			var op = new UnityWebRequestAsyncOperation { webRequest = this };
			m_Transfer.Start(url, m_Method, null, m_Headers).ContinueWith(t => op.Finish(), System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);
			return op;
		}
		public AsyncOperation Send() { return SendWebRequest(); }

		public bool isDone { get { return m_Transfer.isDone; } }
		/// <summary>A failure of the transfer itself (not an HTTP error status).</summary>
		public bool isError { get { return m_Transfer.isNetworkError; } }
		public long responseCode { get { return isDone ? m_Transfer.m_Code : -1; } }
		public string error
		{
			get
			{
				if (!isDone) return null;
				if (m_Transfer.m_Error != null) return m_Transfer.m_Error;
				if (m_Transfer.m_Code >= 400) return "HTTP/1.1 " + m_Transfer.m_Code + " " + m_Transfer.m_Status;
				return null;
			}
		}
		public float downloadProgress { get { return m_Transfer.started ? m_Transfer.progress : -1f; } }
		public ulong downloadedBytes { get { return (ulong)m_Transfer.received; } }

		public void Abort() { m_Transfer.Abort(); }
		public void Dispose() { m_Transfer.Abort(); m_DownloadHandler?.Dispose(); }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class DownloadHandler : IDisposable
	{
		internal WebTransfer m_Transfer;

		public bool isDone { get { return m_Transfer != null && m_Transfer.isDone; } }
		public byte[] data { get { return isDone ? m_Transfer.m_Data : null; } }
		public string text { get { return isDone ? m_Transfer.Text() : null; } }
		public virtual void Dispose() { }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
	}
}
