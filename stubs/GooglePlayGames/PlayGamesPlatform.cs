// Stand-in for the Google Play Games sign-in service. It signs in the player named by the
// PLAYER_NAME environment variable (the id is made from the name); with none, sign-in fails. It
// keeps the scores and achievement progress reported while signed in; reports fail otherwise.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instance;
		public static bool DebugLogEnabled;
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }
		public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

		public ILocalUser localUser { get { return this; } }
		public string id { get; private set; } = string.Empty;
		public string userName { get; private set; } = string.Empty;
		bool authenticated;

		public void Authenticate(Action<bool> callback)
		{
			string name = Environment.GetEnvironmentVariable("PLAYER_NAME");
			authenticated = !string.IsNullOrEmpty(name);
			if (authenticated)
			{
				userName = name;
				id = "g" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(name)), 0, 8);
			}
			if (DebugLogEnabled) Debug.Log("[play games] sign-in " + (authenticated ? "as " + name : "failed: no PLAYER_NAME"));
			callback(authenticated);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (authenticated) scores[board] = Math.Max(score, scores.TryGetValue(board, out long best) ? best : 0);
			callback(authenticated);
		}

		public void ReportProgress(string achievementID, double value, Action<bool> callback)
		{
			if (authenticated) progress[achievementID] = value;
			callback(authenticated);
		}
	}
}
