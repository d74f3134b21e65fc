// Stand-in for UnityEngine.WWW: a GET (or, with post data, a form POST) over HTTP(S) with System.Net.Http, or a
// file:// read, running in the background; a coroutine can yield it until it is done.
// - Every URL first goes through the setting UNITY_URL_MAP = "from=to;from=to": the longest matching `from`
//   prefix is replaced by its `to`. An http(s) URL that no entry maps and whose host is not this machine fails
//   with "Cannot resolve destination host", so no run reaches an address the code names.
// - text is the UTF-8 decoding of the bytes with a byte-order mark kept; error is null on success, else like
//   Unity's ("404 Not Found", "Couldn't connect to server" ...); url is the URL as given.
// - texture: a blank Texture2D of the image's size (PNG/JPEG header), 8x8 when the bytes are not an image.
// - Reading text, bytes or texture before the request is done waits for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable, IEngineWait
	{
		static readonly HttpClient s_Http = new HttpClient(new SocketsHttpHandler
		{
			UseProxy = false,
			AutomaticDecompression = DecompressionMethods.All
		}) { Timeout = TimeSpan.FromSeconds(60) };

		static readonly List<WWW> s_Pending = new List<WWW>();

		readonly string m_Url;
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		readonly Task m_Task;
		byte[] m_Bytes;
		string m_Error;
		volatile bool m_Done;
		Texture2D m_Texture;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, byte[] postData)
		{
			m_Url = url;
			bool mapped;
			string target = MapUrl(url, out mapped);
			lock (s_Pending) s_Pending.Add(this);
			m_Task = Task.Run(() => Fetch(target, mapped, postData));
		}

		public string url { get { return m_Url; } }

		public bool isDone { get { return m_Done; } }

		public float progress { get { return m_Done ? 1f : 0f; } }

		public string error { get { return m_Done ? m_Error : null; } }

		public byte[] bytes
		{
			get
			{
				Wait();
				return m_Bytes ?? new byte[0];
			}
		}

		public string text
		{
			get
			{
				Wait();
				return m_Bytes == null ? "" : Encoding.UTF8.GetString(m_Bytes);
			}
		}

		public Texture2D texture
		{
			get
			{
				Wait();
				if (m_Texture == null)
				{
					m_Texture = new Texture2D(8, 8);
					if (m_Bytes != null) m_Texture.LoadImage(m_Bytes);
				}
				return m_Texture;
			}
		}

		bool IEngineWait.IsReady { get { return m_Done; } }

		public void Dispose()
		{
			if (!m_Done) m_Cancel.Cancel();
		}

		public static string EscapeURL(string s) { return UrlEscaping.Escape(s); }

		public static string UnEscapeURL(string s) { return UrlEscaping.Unescape(s); }

		void Wait()
		{
			if (!m_Done)
			{
				try { m_Task.Wait(); }
				catch (AggregateException) { }
			}
		}

		// Engine.Frame(dt): lets every request in flight finish (up to the limit) so tests do not race the network.
		internal static void WaitForPending(double seconds)
		{
			Task[] tasks;
			lock (s_Pending)
			{
				if (s_Pending.Count == 0) return;
				tasks = s_Pending.ConvertAll(w => w.m_Task).ToArray();
			}
			try { Task.WaitAll(tasks, TimeSpan.FromSeconds(seconds)); }
			catch (AggregateException) { }
		}

		static string MapUrl(string url, out bool mapped)
		{
			mapped = false;
			if (url == null) return null;
			string setting = Environment.GetEnvironmentVariable("UNITY_URL_MAP");
			if (string.IsNullOrEmpty(setting)) return url;
			string bestFrom = null, bestTo = null;
			foreach (string entry in setting.Split(';'))
			{
				int eq = entry.IndexOf('=');
				if (eq <= 0) continue;
				string from = entry.Substring(0, eq).Trim();
				if (url.StartsWith(from, StringComparison.Ordinal) && (bestFrom == null || from.Length > bestFrom.Length))
				{
					bestFrom = from;
					bestTo = entry.Substring(eq + 1).Trim();
				}
			}
			if (bestFrom == null) return url;
			mapped = true;
			return bestTo + url.Substring(bestFrom.Length);
		}

		async Task Fetch(string target, bool mapped, byte[] postData)
		{
			try
			{
				if (target == null)
					m_Error = "Malformed URL";
				else if (target.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
					ReadFile(target.Substring("file://".Length));
				else
					await Request(target, mapped, postData);
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
			finally
			{
				m_Done = true;
				lock (s_Pending) s_Pending.Remove(this);
			}
		}

		void ReadFile(string path)
		{
			// "file:///C:/x" on Windows
			if (path.Length > 3 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
			if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
			else m_Error = "Couldn't open file " + path;
		}

		async Task Request(string target, bool mapped, byte[] postData)
		{
			Uri uri;
			if (!Uri.TryCreate(target, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
			{
				m_Error = "Malformed URL";
				return;
			}
			if (!mapped && !uri.IsLoopback)
			{
				m_Error = "Cannot resolve destination host";
				Debug.LogWarning("WWW: " + m_Url + " is not mapped by UNITY_URL_MAP; not requested.");
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			try
			{
				using (HttpResponseMessage response = await s_Http.SendAsync(request, m_Cancel.Token))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (HttpRequestException e)
			{
				SocketException se = e.InnerException as SocketException;
				if (se != null && se.SocketErrorCode == SocketError.HostNotFound) m_Error = "Cannot resolve destination host";
				else m_Error = "Couldn't connect to server";
			}
			catch (TaskCanceledException)
			{
				m_Error = m_Cancel.IsCancellationRequested ? "Aborted" : "Request timeout";
			}
		}
	}
}
