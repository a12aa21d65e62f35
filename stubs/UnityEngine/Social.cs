// Stand-in for Unity's Social API. Until a platform is activated, the local platform is never
// signed in and every report fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}

	class LocalPlatform : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser { get { return this; } }
		public string id { get { return string.Empty; } }
		public string userName { get { return string.Empty; } }
		public void Authenticate(Action<bool> callback) { callback(false); }
		public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new LocalPlatform();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
	}
}
