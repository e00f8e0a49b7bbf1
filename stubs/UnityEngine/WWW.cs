// Stand-in for the engine (Unity 4 API), not the engine: a web request as a real HTTP GET run in the background.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		volatile bool done;
		string body = "";
		string failure;

		public WWW(string url) { Task.Run(() => Fetch(url)); }

		async Task Fetch(string url) {
			try {
				using (HttpResponseMessage r = await client.GetAsync(url)) {
					body = await r.Content.ReadAsStringAsync();
					if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			} catch (Exception e) {
				failure = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		public string text { get { return done ? body : ""; } }
		public string error { get { return done ? failure : null; } }
	}
}
