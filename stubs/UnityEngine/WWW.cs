// Stand-in for Unity's WWW/WWWForm: a real HTTP GET (or form POST) via System.Net.Http on a background task.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		internal HttpContent Content() { return new FormUrlEncodedContent(m_Fields); }
	}

	// Yielding it from a coroutine waits until the request is done (it is an IEnumerator that runs while not done).
	public class WWW : IEnumerator
	{
		private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		private volatile bool m_Done;
		private byte[] m_Bytes = new byte[0];
		private string m_Error;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					using HttpResponseMessage r = form == null ? await s_Client.GetAsync(url) : await s_Client.PostAsync(url, form.Content());
					m_Bytes = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { m_Error = e.InnerException?.Message ?? e.Message; }
				finally { m_Done = true; }
			});
		}

		public string url { get; }
		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		object IEnumerator.Current { get { return null; } }
		bool IEnumerator.MoveNext() { return !m_Done; }
		void IEnumerator.Reset() { }
	}
}
