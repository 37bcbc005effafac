// Stand-in for the Unity engine: WWW. A real HTTP GET through HttpClient to the base address in the setting
// ALVATIX_WEB (e.g. http://127.0.0.1:8480), keeping the url's own path and query; with no setting it fails as with no network.
// The reply is seen (isDone, text...) from the first frame after it arrived.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly string m_Url;
		readonly Task<Reply> m_Task;
		Reply m_Reply;

		sealed class Reply
		{
			public byte[] bytes = new byte[0];
			public string error;
		}

		public WWW(string url)
		{
			m_Url = url;
			string web = Environment.GetEnvironmentVariable("ALVATIX_WEB");
			m_Task = string.IsNullOrEmpty(web)
				? Task.FromResult(new Reply { error = "Cannot connect to destination host" })
				: Fetch(Target(web, url));
			Runtime.requests.Add(this);
		}

		static string Target(string web, string url)
		{
			string pathAndQuery = url;
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri))
				pathAndQuery = uri.PathAndQuery;
			else if (!pathAndQuery.StartsWith("/"))
				pathAndQuery = "/" + pathAndQuery;
			return web.TrimEnd('/') + pathAndQuery;
		}

		static async Task<Reply> Fetch(string target)
		{
			var reply = new Reply();
			try
			{
				using (HttpResponseMessage response = await s_Client.GetAsync(target).ConfigureAwait(false))
				{
					reply.bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						reply.error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				reply.error = "Cannot connect to destination host (" + e.Message + ")";
			}
			return reply;
		}

		// called by the Runtime at the start of each frame
		internal void Publish()
		{
			if (m_Reply == null && m_Task.IsCompleted)
			{
				m_Reply = m_Task.Result;
				Runtime.requests.Remove(this);
			}
		}

		public string url
		{
			get { return m_Url; }
		}

		public float progress
		{
			get { return m_Reply != null ? 1f : 0f; }
		}

		public override bool keepWaiting
		{
			get { return m_Reply == null; }
		}

		public string error
		{
			get { return m_Reply == null ? null : m_Reply.error; }
		}

		public byte[] bytes
		{
			get { return m_Reply == null ? new byte[0] : m_Reply.bytes; }
		}

		public string text
		{
			get
			{
				if (m_Reply == null)
					return "";
				byte[] b = m_Reply.bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		public void Dispose()
		{
			Runtime.requests.Remove(this);
		}
	}
}
