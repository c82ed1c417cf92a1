// Stand-in for Unity's UI package (UnityEngine.UI): the widgets hold their values; nothing is drawn.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		public float value, maxValue = 1;
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
		public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			event Action listeners;
			public void AddListener(Action call) { listeners += call; }
			public void Invoke() { if (listeners != null) listeners(); }
		}
	}
}
