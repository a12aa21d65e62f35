// The game server stand-in: answers the game's HTTP requests (login, scores, rewards, tokens) from memory.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Server
{
	public class GameServer
	{
		class User { public int Id; public string SupportId, DeviceId, AccountId, Name = ""; }
		class Entry { public User User; public long Score, Seq; }

		readonly int port, tournamentSeconds, breakSeconds;
		readonly int[] rewards;
		readonly object gate = new object();
		readonly List<User> users = new List<User>();
		readonly Dictionary<long, List<Entry>> scores = new Dictionary<long, List<Entry>>();
		readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
		readonly Random random = new Random();
		readonly Stopwatch clock = new Stopwatch();
		HttpListener listener;
		long seq;
		double skipped;

		public GameServer(int port, int tournamentSeconds, int breakSeconds, int[] rewards)
		{
			this.port = port;
			this.tournamentSeconds = tournamentSeconds;
			this.breakSeconds = breakSeconds;
			this.rewards = rewards;
		}

		public void Start()
		{
			listener = new HttpListener();
			listener.Prefixes.Add("http://localhost:" + port + "/");
			listener.Start();
			clock.Start();
			Thread thread = new Thread(Loop);
			thread.IsBackground = true;
			thread.Start();
		}

		// Moves the tournament clock on, as if that many seconds had passed: a test's way to a
		// tournament's end without waiting for it.
		public void Skip(double seconds) { lock (gate) skipped += seconds; }

		public void Stop()
		{
			listener.Stop();
			listener.Close();
		}

		void Loop()
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				try { Handle(context); }
				catch (Exception e) { Console.WriteLine("[server] error: " + e.Message); }
			}
		}

		void Handle(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath;
			string body;
			using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			string field = path == "/user/login" ? "login_packet"
				: path == "/user/register_remote_notification_token" ? "noti_packet" : "score_packet";
			string answer;
			string json = null;
			try { json = Encoding.UTF8.GetString(Convert.FromBase64String(System.Web.HttpUtility.ParseQueryString(body)[field])); }
			catch (Exception) { }
			Console.WriteLine("[server] " + path + " " + (json ?? "(no packet)"));
			lock (gate)
			{
				try
				{
					if (Array.IndexOf(Paths, path) < 0) throw new Exception("unknown path");
					if (json == null) throw new Exception("broken packet");
					using (JsonDocument doc = JsonDocument.Parse(json))
						answer = Answer(path, doc.RootElement);
				}
				catch (Exception e) { answer = "{\"result_packet\":{\"status\":1,\"message\":" + Q(e.Message) + "}}"; }
			}
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.OutputStream.Close();
		}

		static readonly string[] Paths = { "/user/login", "/user/register_remote_notification_token",
			"/tournament/set_score", "/tournament/load_scores", "/tournament/get_reward" };
		const string Ok = "{\"result_packet\":{\"status\":0}";

		string Answer(string path, JsonElement p)
		{
			string device = Need(p, "device_id");
			string account = Get(p, "account_id") ?? "";
			if (path == "/user/register_remote_notification_token")
			{
				tokens[device] = Need(p, "token");
				return Ok + "}";
			}
			User user = users.Find(u => account != "" ? u.AccountId == account : u.DeviceId == device);
			if (path == "/user/login")
			{
				if (user == null)
				{
					user = new User { Id = users.Count + 1, DeviceId = device, AccountId = account, SupportId = random.Next().ToString("X8") };
					users.Add(user);
				}
				return Ok + ",\"user_packet\":{\"user_id\":" + user.Id + ",\"support_id\":" + Q(user.SupportId) + "}}";
			}
			if (user == null) throw new Exception("unknown user");

			double elapsed = clock.Elapsed.TotalSeconds + skipped;
			long period = tournamentSeconds + breakSeconds;
			long k = (long)Math.Floor(elapsed / period);
			double within = elapsed - k * period;
			bool running = within < tournamentSeconds;
			string time = running ? ",\"remaining_time\":" + Q(Math.Ceiling(tournamentSeconds - within).ToString())
				: ",\"remaining_time\":\"0\",\"start_time\":" + Q(Math.Ceiling(period - within).ToString());

			if (path == "/tournament/get_reward")
			{
				long last = running ? k - 1 : k;
				if (last < 0) throw new Exception("no tournament has finished yet");
				int rank = Ranked(last).FindIndex(e => e.User == user) + 1;
				if (rank == 0) throw new Exception("no score in the last tournament");
				return Ok + ",\"rank\":" + Q(rank.ToString()) + ",\"reward\":" + Q((rank <= 3 ? Reward(rank) : 0).ToString()) + "}";
			}
			if (path == "/tournament/set_score")
			{
				JsonElement s;
				if (!p.TryGetProperty("score", out s)) throw new Exception("missing score");
				long score = s.ValueKind == JsonValueKind.String ? long.Parse(s.GetString()) : (long)s.GetDouble();
				user.Name = Get(p, "user_name") ?? user.Name;
				if (!running) return Ok + time + "}";
				List<Entry> list = Ranked(k);
				Entry mine = list.Find(e => e.User == user);
				if (mine == null) scores[k].Add(mine = new Entry { User = user, Score = score, Seq = ++seq });
				else if (score > mine.Score) { mine.Score = score; mine.Seq = ++seq; }
				list = Ranked(k);
				StringBuilder names = new StringBuilder(), top = new StringBuilder();
				for (int i = 0; i < list.Count && i < 3; i++)
				{
					string c = i > 0 ? "," : "";
					names.Append(c + Q(list[i].User.Name));
					top.Append(c + list[i].Score);
				}
				return Ok + time + ",\"score_packet\":{\"top3_names\":[" + names + "],\"top3_scores\":[" + top
					+ "],\"user_rank\":" + (list.IndexOf(mine) + 1) + ",\"user_score\":" + mine.Score + "}}";
			}
			StringBuilder sb = new StringBuilder(Ok + ",\"top_rewards\":{\"top1\":\"1st\",\"top2\":\"2nd\",\"top3\":\"3rd\"");
			for (int r = 1; r <= 3; r++) sb.Append(",\"reward" + r + "\":" + Q(Reward(r).ToString()));
			sb.Append("}" + time);
			if (running)
			{
				List<Entry> list = Ranked(k);
				sb.Append(",\"top_list\":[");
				for (int i = 0; i < list.Count; i++)
					sb.Append((i > 0 ? "," : "") + "{\"rank\":" + (i + 1) + ",\"name\":" + Q(list[i].User.Name) + ",\"score\":" + list[i].Score + "}");
				sb.Append("]");
			}
			return sb.Append("}").ToString();
		}

		int Reward(int rank) { return rank <= rewards.Length ? rewards[rank - 1] : 0; }

		List<Entry> Ranked(long k)
		{
			if (!scores.ContainsKey(k)) scores[k] = new List<Entry>();
			List<Entry> list = new List<Entry>(scores[k]);
			list.Sort((a, b) => a.Score != b.Score ? b.Score.CompareTo(a.Score) : a.Seq.CompareTo(b.Seq));
			return list;
		}

		static string Get(JsonElement p, string name)
		{
			JsonElement v;
			return p.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
		}

		static string Need(JsonElement p, string name)
		{
			return Get(p, name) ?? throw new Exception("missing " + name);
		}

		// A JSON string: quotes, backslashes and control characters escaped, non-ASCII as \uXXXX (lowercase hex).
		static string Q(string s)
		{
			StringBuilder sb = new StringBuilder("\"");
			foreach (char c in s)
			{
				if (c == '"' || c == '\\') sb.Append('\\').Append(c);
				else if (c < 32 || c > 127) sb.Append("\\u" + ((int)c).ToString("x4"));
				else sb.Append(c);
			}
			return sb.Append('"').ToString();
		}
	}
}
