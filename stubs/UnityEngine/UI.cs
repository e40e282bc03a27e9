// Stand-in for the Unity engine: the UI classes as plain data (nothing is drawn), UnityEvent and
// the EventSystem.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class RectTransform : Component
	{
		public Vector2 offsetMin, offsetMax, anchoredPosition, sizeDelta;
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent<T>
	{
		readonly List<Action<T>> listeners = new List<Action<T>>();
		public void AddListener(Action<T> call) { listeners.Add(call); }
		public void Invoke(T value) { foreach (Action<T> call in listeners.ToArray()) call(value); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	public class ToggleGroup : Behaviour { }

	/// <summary>Switching one toggle of a group on switches the others off; each change calls onValueChanged.</summary>
	public class Toggle : Behaviour
	{
		bool on;
		public ToggleGroup group;
		public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (value && group != null)
					foreach (GameObject g in Scene.all.ToArray())
						foreach (Toggle other in g.GetComponents<Toggle>())
							if (other != this && other.group == group) other.isOn = false;
				onValueChanged.Invoke(value);
			}
		}
	}

	/// <summary>A change of the normalized position calls onValueChanged with it.</summary>
	public class ScrollRect : Behaviour
	{
		Vector2 position = new Vector2(0, 1);
		public RectTransform content;
		public Events.UnityEvent<Vector2> onValueChanged = new Events.UnityEvent<Vector2>();
		public float horizontalNormalizedPosition { get { return position.x; } set { SetPosition(new Vector2(value, position.y)); } }
		public float verticalNormalizedPosition { get { return position.y; } set { SetPosition(new Vector2(position.x, value)); } }

		void SetPosition(Vector2 value)
		{
			if (value.x == position.x && value.y == position.y) return;
			position = value;
			onValueChanged.Invoke(value);
		}
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>No UI is hit: taps reach the canvas, buttons are pressed with `press`.</summary>
	public class EventSystem : Behaviour
	{
		public int pixelDragThreshold = 5;
		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}
