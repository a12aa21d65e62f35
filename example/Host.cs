// The host that plays Unity's part: it registers the scenes, steps the frame loop, turns keys into
// the game's input (touch gestures take a few frames) and draws the screen as text.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class Host
	{
		public const float FrameTime = 1f / 60f;
		// Input that takes more than one frame waits here, one action a frame.
		static readonly Queue<Action> actions = new Queue<Action>();

		// A new start of the game at the brand logo.
		public static void Start()
		{
			actions.Clear();
			Engine.Reset();
			Scenes.Register();
			Engine.Load("BrirarenIntro");
		}

		public static void Step()
		{
			if (actions.Count > 0) actions.Dequeue()();
			Engine.Step(FrameTime);
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Step();
		}

		public static void Press(KeyCode key) { Engine.Press(key); }

		// A finger held for a frame, then lifted where it went down.
		public static void Tap()
		{
			Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
			actions.Enqueue(() => Engine.TouchDown(centre));
			actions.Enqueue(() => { });
			actions.Enqueue(Engine.TouchUp);
		}

		// A finger that moves 300 pixels left (-1) or right (1) across the screen.
		public static void Swipe(int direction)
		{
			Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
			actions.Enqueue(() => Engine.TouchDown(centre));
			actions.Enqueue(() => Engine.TouchMove(centre + new Vector2(300 * direction, 0)));
			actions.Enqueue(Engine.TouchUp);
		}

		// The app goes to the background and comes back.
		public static void PauseAndResume()
		{
			actions.Enqueue(() => Engine.Pause(true));
			actions.Enqueue(() => Engine.Pause(false));
		}

		// Returns false for the key that quits.
		public static bool Key(ConsoleKey key)
		{
			switch (key)
			{
				case ConsoleKey.LeftArrow: Press(KeyCode.LeftArrow); break;
				case ConsoleKey.RightArrow: Press(KeyCode.RightArrow); break;
				case ConsoleKey.UpArrow: Press(KeyCode.UpArrow); break;
				case ConsoleKey.DownArrow: Press(KeyCode.DownArrow); break;
				case ConsoleKey.Enter: Press(KeyCode.JoystickButton0); break;
				case ConsoleKey.A: Swipe(-1); break;
				case ConsoleKey.D: Swipe(1); break;
				case ConsoleKey.W: Tap(); break;
				case ConsoleKey.P: PauseAndResume(); break;
				case ConsoleKey.Q: return false;
			}
			return true;
		}

		public static string Draw()
		{
			StringBuilder s = new StringBuilder();
			s.AppendFormat("== {0} | {1} | speed {2:0.#}", Application.loadedLevelName, Global._gameType, Global.ScrollSpeed);
			if (Scenes.logo) s.AppendFormat(" | logo alpha {0:0.00}", Scenes.logo.color.a);
			if (Scenes.loading && Scenes.loading.activeInHierarchy) s.Append(" | loading...");
			s.AppendLine();
			MyCarScript car = UnityEngine.Object.FindObjectOfType(typeof(MyCarScript)) as MyCarScript;
			if (car)
			{
				s.AppendFormat("car: lane {0}, x {1:0.0}, height {2:0.0}", car._currentPos, car.transform.position.x, car.transform.position.y);
				// The road ahead, nearest first: E a car, o a parked car (passes), P police, C a cube.
				List<MoveObject> road = new List<MoveObject>(Global._visibleObjs);
				road.Sort((a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
				foreach (MoveObject segment in road)
				{
					if (segment.transform.position.z < -4 || segment.transform.position.z > 60) continue;
					s.AppendFormat(" | z{0:0} [", segment.transform.position.z);
					for (int lane = 0; lane < 3; lane++)
					{
						Enemy enemy = segment._enemies[lane].GetComponent<Enemy>();
						if (segment._enemies[lane].activeSelf) s.Append(enemy._carNum == 100 ? 'P' : enemy._carNum > 9 ? 'o' : 'E');
						else s.Append(Array.Exists(segment._cubes, c => c.activeSelf && Math.Round(c.transform.position.x / 3.9f) == lane - 1) ? 'C' : '.');
					}
					s.Append(']');
				}
				s.AppendLine();
			}
			List<string> shown = new List<string>();
			foreach (GameObject panel in Scenes.panels) if (panel && panel.activeInHierarchy) shown.Add(panel.name);
			if (shown.Count > 0) s.AppendLine("panels: " + string.Join(", ", shown));
			shown.Clear();
			foreach (Text text in Scenes.texts) if (text && text.gameObject.activeInHierarchy) shown.Add(text.name + ": " + text.text.Replace("\n", " "));
			if (shown.Count > 0) s.AppendLine("texts: " + string.Join(" | ", shown));
			shown.Clear();
			UITabNavigator navigator = UnityEngine.Object.FindObjectOfType(typeof(UITabNavigator)) as UITabNavigator;
			foreach (Button button in Scenes.buttons)
				if (button && button.gameObject.activeInHierarchy)
					shown.Add(navigator && navigator.Selected == button ? "[" + button.name + "]" : button.name);
			if (shown.Count > 0) s.AppendLine("buttons: " + string.Join(" ", shown));
			return s.ToString();
		}
	}
}
