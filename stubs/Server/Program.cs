// The game server stand-in: starts a GameServer from the command line and runs until killed.
using System;
using System.Threading;

namespace Server
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = 8080, tournament = 604800, pause = 3600;
			int[] rewards = { 300, 200, 100 };
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				string v = args[i + 1];
				switch (args[i])
				{
					case "--port": port = int.Parse(v); break;
					case "--tournament": tournament = int.Parse(v); break;
					case "--break": pause = int.Parse(v); break;
					case "--rewards": rewards = Array.ConvertAll(v.Split(','), int.Parse); break;
				}
			}
			GameServer server = new GameServer(port, tournament, pause, rewards);
			server.Start();
			Console.WriteLine("[server] listening on http://localhost:" + port + "/");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
