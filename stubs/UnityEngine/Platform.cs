// Stand-in for Unity's view of the device: Application, SystemInfo, PlayerPrefs (kept in a file in
// the data folder) and Input (keys and touch as the host reports them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { English, Korean, Unknown }

	public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, JoystickButton0 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static string bundleIdentifier = "com.runner.game";
		public static string version = "1.0";
		// Set by the host or a test to play as a device with no network.
		public static bool forceOffline;

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "RunnerGame");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static NetworkReachability internetReachability
		{
			get { return !forceOffline && NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				while (!c.IsNeutralCulture && c != CultureInfo.InvariantCulture) c = c.Parent;
				return Enum.TryParse(c.EnglishName.Split(' ')[0], out SystemLanguage l) ? l : SystemLanguage.Unknown;
			}
		}
	}

	public static class SystemInfo
	{
		// Made once and kept in the data folder.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "device_id");
				if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString());
				return File.ReadAllText(file).Trim();
			}
		}
		public static string deviceModel { get { return "PC " + RuntimeInformation.OSArchitecture; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		// Read again whenever the data folder changes, as a new start of the game would.
		static Dictionary<string, string> Values
		{
			get
			{
				if (loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) { Values[key] = value; }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
		internal static void Reload() { loadedFrom = null; }
	}

	public static class Input
	{
		internal static HashSet<KeyCode> nextDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool mouseUp;
		public static Vector3 mousePosition { get; internal set; }
		// The console host has no touch screen.
		public static bool touchSupported;

		// A key the host pressed is down for one frame and up the next.
		internal static void BeginFrame(bool mouseReleased)
		{
			up = down;
			down = nextDown;
			nextDown = new HashSet<KeyCode>();
			mouseUp = mouseReleased;
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButtonUp(int button) { return mouseUp; }
	}
}
