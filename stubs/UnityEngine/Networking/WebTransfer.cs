// Stand-in for the Unity engine: the transfer behind WWW and UnityWebRequest (HTTP through one shared
// HttpClient, file:// URLs and plain paths from the disk). It runs on the thread pool; isDone only reads the task.
// The next frame waits for it (WaitUnderWay), up to a few seconds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	internal sealed class WebTransfer
	{
		static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler
		{
			AutomaticDecompression = DecompressionMethods.All,
			ConnectTimeout = TimeSpan.FromSeconds(30),
		}) { Timeout = Timeout.InfiniteTimeSpan };

		/// <summary>How long (seconds from its start) a frame waits for a transfer under way.</summary>
		internal const double AnswerWait = 5;
		static readonly List<WebTransfer> s_UnderWay = new List<WebTransfer>();

		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		Task m_Task;
		DateTime m_Started;
		long m_Received, m_Total = -1;

		// written by the task before it completes, read once isDone
		public long m_Code;
		public byte[] m_Data = Array.Empty<byte>();
		public string m_Error;
		public string m_Status = "";
		public Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public bool started { get { return m_Task != null; } }
		public bool isDone { get { return m_Task != null && m_Task.IsCompleted; } }
		public bool isNetworkError { get { return isDone && m_Error != null; } }
		public long received { get { return Interlocked.Read(ref m_Received); } }
		public float progress
		{
			get
			{
				if (isDone) return 1f;
				long total = Interlocked.Read(ref m_Total);
				return total > 0 ? Mathf.Clamp01((float)received / total) : 0f;
			}
		}

		public Task Start(string url, string method, byte[] body, IDictionary<string, string> headers)
		{
			var h = headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>(headers);
			m_Started = DateTime.UtcNow;
			m_Task = Task.Run(() => Run(url, method, body, h));
			lock (s_UnderWay) s_UnderWay.Add(this);
			return m_Task;
		}

		/// <summary>
		/// Blocks until the transfers under way are done, each up to AnswerWait seconds from its start: a device's frames
		/// take real time, so an answer that the game waits for comes within a few of its frames, not after hundreds of
		/// simulated ones.
		/// </summary>
		internal static void WaitUnderWay()
		{
			WebTransfer[] underWay;
			lock (s_UnderWay)
			{
				s_UnderWay.RemoveAll(t => t.isDone);
				underWay = s_UnderWay.ToArray();
			}
			foreach (WebTransfer t in underWay)
			{
				double left = (t.m_Started.AddSeconds(AnswerWait) - DateTime.UtcNow).TotalMilliseconds;
				if (left > 0) t.Wait((int)left);
			}
		}

		/// <summary>Blocks until the transfer is done or the time (ms) runs out.</summary>
		public void Wait(int milliseconds) { if (m_Task != null && !m_Task.IsCompleted) m_Task.Wait(milliseconds); }

		public void Abort() { if (m_Task != null && !m_Task.IsCompleted) m_Cancel.Cancel(); }

		/// <summary>The body as text: the charset of the Content-Type, else UTF-8, without a byte order mark.</summary>
		public string Text()
		{
			Encoding enc = Encoding.UTF8;
			if (m_Headers.TryGetValue("Content-Type", out string type))
			{
				int i = type.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
				if (i >= 0)
					try { enc = Encoding.GetEncoding(type.Substring(i + 8).Split(';')[0].Trim().Trim('"')); }
					catch (ArgumentException) { }
			}
			return enc.GetString(m_Data).TrimStart('\uFEFF');
		}

		async Task Run(string url, string method, byte[] body, Dictionary<string, string> headers)
		{
			try
			{
				string file = LocalPath(url);
				if (file != null) await ReadFile(file);
				else if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || (uri.Scheme != "http" && uri.Scheme != "https")) m_Error = "Malformed URL";
				else await Http(uri, method, body, headers);
			}
			catch (OperationCanceledException) when (m_Cancel.IsCancellationRequested) { Fail("Request aborted"); }
			catch (OperationCanceledException) { Fail("Request timeout"); }
			catch (HttpRequestException e) { Fail(Describe(e)); }
			catch (Exception e) { Fail(e.Message); }
		}

		void Fail(string error) { m_Code = 0; m_Data = Array.Empty<byte>(); m_Error = error; }

		static string LocalPath(string url)
		{
			if (string.IsNullOrEmpty(url)) return null;
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				return Uri.TryCreate(url, UriKind.Absolute, out Uri uri) ? uri.LocalPath : url.Substring(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? 7 : 5);
			if (!url.Contains("://") && Path.IsPathRooted(url)) return url;
			return null;
		}

		async Task ReadFile(string path)
		{
			if (!File.Exists(path)) { m_Error = "Cannot connect to destination host"; return; }
			Interlocked.Exchange(ref m_Total, new FileInfo(path).Length);
			byte[] data = await File.ReadAllBytesAsync(path, m_Cancel.Token);
			Interlocked.Exchange(ref m_Received, data.Length);
			m_Data = data;
			m_Code = 200;
			m_Status = "OK";
		}

		async Task Http(Uri uri, string method, byte[] body, Dictionary<string, string> headers)
		{
			using var request = new HttpRequestMessage(new HttpMethod(method), uri);
			if (body != null) request.Content = new ByteArrayContent(body);
			foreach (var p in headers)
			{
				if (p.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
				{
					if (request.Content == null) continue;
					request.Content.Headers.Remove(p.Key);
					request.Content.Headers.TryAddWithoutValidation(p.Key, p.Value);
				}
				else
				{
					request.Headers.Remove(p.Key);
					request.Headers.TryAddWithoutValidation(p.Key, p.Value);
				}
			}
			using HttpResponseMessage response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token);
			var received = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (var h in response.Headers) received[h.Key] = string.Join(", ", h.Value);
			foreach (var h in response.Content.Headers) received[h.Key] = string.Join(", ", h.Value);
			Interlocked.Exchange(ref m_Total, response.Content.Headers.ContentLength ?? -1);
			var buffer = new MemoryStream();
			using (Stream stream = await response.Content.ReadAsStreamAsync(m_Cancel.Token))
			{
				var chunk = new byte[81920];
				int n;
				while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, m_Cancel.Token)) > 0)
				{
					buffer.Write(chunk, 0, n);
					Interlocked.Add(ref m_Received, n);
				}
			}
			m_Headers = received;
			m_Data = buffer.ToArray();
			m_Code = (long)response.StatusCode;
			m_Status = response.ReasonPhrase ?? response.StatusCode.ToString();
		}

		static string Describe(HttpRequestException e)
		{
			switch (e.HttpRequestError)
			{
				case HttpRequestError.NameResolutionError: return "Cannot resolve destination host";
				case HttpRequestError.ConnectionError: return "Cannot connect to destination host";
				case HttpRequestError.SecureConnectionError: return "Unable to complete SSL connection";
				case HttpRequestError.ResponseEnded: return "Received no data in response";
				default: return e.Message;
			}
		}
	}
}
