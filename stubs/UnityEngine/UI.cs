// Stand-in for Unity's UI: Image, Text and Button keep their state; a button's onClick can be
// invoked by whoever presses it.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic { public Sprite sprite; }

	public class Text : Graphic
	{
		public string text = string.Empty;
		public Font font;
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action>();
			public void AddListener(Action call) { listeners.Add(call); }
			public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public Image image { get { return GetComponent<Image>(); } }
	}
}
