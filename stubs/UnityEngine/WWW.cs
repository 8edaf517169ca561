// Stand-in for UnityEngine.WWW and WWWForm: real HTTP through HttpClient (POST with a form, else GET), file:// read from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		internal byte[] Encode()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> f in m_fields)
			{
				if (sb.Length > 0) sb.Append('&');
				sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
			}
			return Encoding.UTF8.GetBytes(sb.ToString());
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();
		static int s_inFlight;
		volatile bool m_done;
		byte[] m_bytes;
		string m_error;
		Texture2D m_texture;

		internal static int InFlight { get { return Volatile.Read(ref s_inFlight); } }

		public WWW(string url) : this(url, (WWWForm)null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Interlocked.Increment(ref s_inFlight);
			Task.Run(async () =>
			{
				try { await Fetch(url, form); }
				catch (Exception e) { m_error = e is HttpRequestException || e is IOException ? e.Message : e.GetType().Name + ": " + e.Message; }
				// Done before it stops counting as in flight: the task itself completes a moment later, and a frame run in
				// between would not see the answer that Engine.WaitForRequests waited for.
				finally { m_done = true; Interlocked.Decrement(ref s_inFlight); }
			});
		}

		async Task Fetch(string url, WWWForm form)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				m_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				return;
			}
			HttpResponseMessage resp;
			if (form != null)
			{
				ByteArrayContent content = new ByteArrayContent(form.Encode());
				content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
				resp = await s_client.PostAsync(url, content);
			}
			else resp = await s_client.GetAsync(url);
			using (resp)
			{
				m_bytes = await resp.Content.ReadAsByteArrayAsync();
				if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Jumps straight from 0 to 1 when the request finishes, unlike Unity, which reports how
		/// far the download has got.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone && m_bytes != null ? m_bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				if (m_texture == null) m_texture = new Texture2D(2, 2) { name = url, m_image = bytes };
				return m_texture;
			}
		}

		/// <summary>
		/// Does nothing in this stub, whereas Unity's Dispose releases the request and aborts it if
		/// it is still running.
		/// </summary>
		public void Dispose() { }

		// Unity's escaping: UTF-8 percent-encoding with space as '+'.
		public static string EscapeURL(string s)
		{
			if (s == null) return null;
			return Uri.EscapeDataString(s).Replace("%20", "+");
		}

		public static string UnEscapeURL(string s)
		{
			if (s == null) return null;
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}
	}
}
