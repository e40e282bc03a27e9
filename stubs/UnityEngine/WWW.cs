// Stand-in for the Unity engine: WWW as a real HTTP GET; UNITY_URL_MAP rewrites URL prefixes
// ("from=to", several joined by ';') so that runs and tests only reach this machine.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> request;
		byte[] data = new byte[0];
		bool finished;

		public string url { get; private set; }
		public string error { get; private set; }

		public WWW(string url)
		{
			foreach (string rule in Settings.Get("UNITY_URL_MAP", "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] pair = rule.Split(new[] { '=' }, 2);
				if (pair.Length == 2 && url.StartsWith(pair[0])) { url = pair[1] + url.Substring(pair[0].Length); break; }
			}
			this.url = url;
			request = client.GetByteArrayAsync(url);
		}

		public bool isDone { get { return request.IsCompleted; } }
		public byte[] bytes { get { WaitDone(); return data; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		/// <summary>Blocks until the answer is in, so that runs are the same every time.</summary>
		internal void WaitDone()
		{
			if (finished) return;
			finished = true;
			try { data = request.GetAwaiter().GetResult(); }
			catch (Exception e) { error = e.Message; }
		}

		public void Dispose() { }
	}
}
