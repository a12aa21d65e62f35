// Plays the game through the host as a player would: new installs, restarts, waiting on the
// frame loop, a server started for the test, and a driver that steers like a player.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	// A new install: an empty data folder, no signed-in player, no network unless asked.
	public static void NewInstall(bool online = false, string player = null)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
		Environment.SetEnvironmentVariable("PLAYER_NAME", player);
		Application.forceOffline = !online;
		UnityEngine.Random.InitState(7);
		Restart();
	}

	// A new start of the game process: its static state as at start-up, then the brand logo.
	public static void Restart()
	{
		Global._gameType = GameType.Ready;
		Global.ScrollSpeed = Global.OriginalSpeed;
		Global._currentScore = Global._bestScore = Global._getCoin = Global._playCount = 0;
		Global._continueTime = Global._currentPass = Global._currentCarNum = Global._tutorialCarCount = 0;
		Global._isNewRecord = Global._isTutorialPanelOn = false;
		Global._userId = Global._userName = string.Empty;
		UserStatic.userData = null;
		UserStatic.resultData = null;
		UserStatic.scoreList = null;
		UserStatic._isNotFirstTime = UserStatic._isRated = UserStatic._isWatchedAd = false;
		Host.Start();
	}

	// A launch after the first one, up to the ready screen.
	public static void ToReadyScreen(bool online = false, string player = null)
	{
		NewInstall(online, player);
		UserStatic._isNotFirstTime = true;
		Scene("GamePlayScene");
		Host.Run(0.1f);
	}

	// Online, frames go at about a millisecond each, so the server's answers come in game time.
	public static void Until(Func<bool> done, float seconds = 30)
	{
		for (float t = 0; !done(); t += Host.FrameTime)
		{
			Assert.True(t < seconds, "waited " + seconds + " s of game time");
			Host.Step();
			if (!Application.forceOffline) System.Threading.Thread.Sleep(1);
		}
	}

	public static void Scene(string name, float seconds = 30) { Until(() => Application.loadedLevelName == name, seconds); }

	// What the game prints (Debug.Log goes to the console) while it plays the given part.
	public static string Printed(Action play)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { play(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	public static void Press(KeyCode key, float thenSeconds = 0.05f)
	{
		Host.Press(key);
		Host.Run(thenSeconds);
	}

	public static MyCarScript Car { get { return MyCarScript.Instance; } }

	// Starts the game server stand-in on a free port and points the game at it.
	public static Server.GameServer StartServer(int tournamentSeconds = 604800, int breakSeconds = 3600)
	{
		Server.GameServer server = new Server.GameServer(FreePort(), tournamentSeconds, breakSeconds, new[] { 300, 200, 100 });
		server.Start();
		return server;
	}

	// A server that gives every request the same answer: for answers the server stand-in never gives.
	public static HttpListener AnswerWith(string json)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://localhost:" + FreePort() + "/");
		listener.Start();
		byte[] answer = Encoding.UTF8.GetBytes(json);
		new Thread(() =>
		{
			try
			{
				while (true)
				{
					HttpListenerContext context = listener.GetContext();
					context.Response.OutputStream.Write(answer, 0, answer.Length);
					context.Response.Close();
				}
			}
			catch (Exception) { }
		}) { IsBackground = true }.Start();
		return listener;
	}

	// A free port on this machine, and the game pointed at it.
	static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Define.ServerUrl = "http://localhost:" + port;
		return port;
	}

	// One frame of a player's steering: onto a cube ahead, out of a car's lane, over a full road,
	// never into a lane where a car is beside ours.
	public static void Drive()
	{
		bool[] beside = new bool[3];
		foreach (MoveObject segment in Global._visibleObjs)
		{
			float ahead = segment.transform.position.z - Car.transform.position.z;
			if (ahead < -5 || ahead > 30) continue;
			int lane = (int)Car._currentPos, target = lane, cube = -1, free = -1;
			bool[] blocked = new bool[3];
			for (int i = 0; i < 3; i++)
			{
				int carNum = segment._enemies[i].GetComponent<Enemy>()._carNum;
				blocked[i] = segment._enemies[i].activeSelf && (carNum < 10 || carNum == 100);
				if (segment._cubes[i].activeSelf) cube = i;
			}
			if (ahead < 3)
			{
				for (int i = 0; i < 3; i++) beside[i] |= blocked[i];
				continue;
			}
			for (int i = 0; i < 3; i++)
				if (!blocked[i] && !beside[i] && (free < 0 || Math.Abs(i - lane) < Math.Abs(free - lane))) free = i;
			if (cube >= 0 && !beside[cube]) target = cube;
			else if (free < 0 && ahead < 9) Host.Press(KeyCode.UpArrow);
			else if (blocked[lane] && free >= 0) target = free;
			if (target != lane && !beside[lane + Math.Sign(target - lane)]) Host.Press(target < lane ? KeyCode.LeftArrow : KeyCode.RightArrow);
			return;
		}
	}

	// Starts a run and steers until the condition holds.
	public static void DriveUntil(Func<bool> done, float seconds = 60)
	{
		Until(() => { Drive(); return done(); }, seconds);
	}
}
