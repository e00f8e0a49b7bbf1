// Stand-in for the game's online score server, not the server itself: a plain HTTP server on 127.0.0.1 that keeps runs in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class ScoreServer : IDisposable {
	class Run {
		public string uid, name, whathappen, level;
		public int gold;
	}

	readonly HttpListener listener = new HttpListener ();
	readonly List<Run> runs = new List<Run> ();
	readonly Thread thread;

	/// <summary>Same path as ScoreBoard's default address, on loopback.</summary>
	public string BaseUrl { get; }

	public ScoreServer (int port) {
		BaseUrl = "http://127.0.0.1:" + port + "/LoD/score/";
		listener.Prefixes.Add (BaseUrl);
		listener.Start ();
		thread = new Thread (Serve) { IsBackground = true };
		thread.Start ();
	}

	/// <summary>A loopback port that is free right now.</summary>
	public static int FreePort () {
		TcpListener l = new TcpListener (IPAddress.Loopback, 0);
		l.Start ();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop ();
		return port;
	}

	void Serve () {
		while (true) {
			HttpListenerContext ctx;
			try {
				ctx = listener.GetContext ();
			} catch (Exception) {
				return; // listener closed by Dispose
			}
			string path = ctx.Request.Url.AbsolutePath;
			string answer;
			if (path.EndsWith ("/alphascore.php")) {
				Store (ctx.Request.RawUrl);
				answer = "ok";
			} else if (path.EndsWith ("/alphagetscore.php")) {
				answer = Ranking ();
			} else {
				ctx.Response.StatusCode = 404;
				answer = "not found";
			}
			byte[] body = Encoding.UTF8.GetBytes (answer);
			ctx.Response.ContentType = "text/plain; charset=utf-8";
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write (body, 0, body.Length);
			ctx.Response.Close ();
		}
	}

	// The query is id=..&name=..&whathappen=..&level=..&gold=.., URL-decoded here.
	void Store (string rawUrl) {
		int q = rawUrl.IndexOf ('?');
		Dictionary<string, string> args = new Dictionary<string, string> ();
		if (q >= 0) {
			foreach (string pair in rawUrl.Substring (q + 1).Split ('&')) {
				int eq = pair.IndexOf ('=');
				if (eq > 0) {
					args[pair.Substring (0, eq)] = Uri.UnescapeDataString (pair.Substring (eq + 1));
				}
			}
		}
		Run run = new Run ();
		args.TryGetValue ("id", out run.uid);
		args.TryGetValue ("name", out run.name);
		args.TryGetValue ("whathappen", out run.whathappen);
		args.TryGetValue ("level", out run.level);
		string gold;
		args.TryGetValue ("gold", out gold);
		int.TryParse (gold, out run.gold);
		lock (runs) {
			runs.Add (run);
		}
	}

	// Records "uid|name|whathappen|level|gold(", highest gold first, at most 1000.
	string Ranking () {
		StringBuilder sb = new StringBuilder ();
		lock (runs) {
			foreach (Run r in runs.OrderByDescending (r => r.gold).Take (1000)) {
				sb.Append (r.uid).Append ('|').Append (r.name).Append ('|').Append (r.whathappen)
					.Append ('|').Append (r.level).Append ('|').Append (r.gold).Append ('(');
			}
		}
		return sb.ToString ();
	}

	public void Dispose () {
		listener.Close ();
		thread.Join ();
	}
}
