// Starts the game in the console: 60 frames a second, keys as input, the screen as text twice a
// second when it changed.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Console.WriteLine("Keys: arrows move and jump, Enter is OK, a/d swipe left/right, w taps, p pauses and resumes, q quits.");
			Host.Start();
			Stopwatch clock = Stopwatch.StartNew();
			string shown = null;
			// A quarter second in, so the logo shows halfway through its fades.
			float nextScreen = 0.25f;
			for (long frame = 1; ; frame++)
			{
				while (!Console.IsInputRedirected && Console.KeyAvailable)
					if (!Host.Key(Console.ReadKey(true).Key)) return;
				Host.Step();
				if (Time.time >= nextScreen)
				{
					nextScreen = Time.time + 0.5f;
					string screen = Host.Draw();
					if (screen != shown) Console.Write(shown = screen);
				}
				int wait = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
				if (wait > 0) Thread.Sleep(wait);
			}
		}
	}
}
