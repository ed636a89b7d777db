// Stand-in for the Unity engine's UI: events, Canvas, CanvasGroup, Text, Image, Button and Slider.
// A button is clicked by the host; it answers only while it and its canvas groups are interactable.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void Invoke(T0 arg0) { foreach (var a in listeners.ToArray()) a(arg0); }
	}

	public class UnityEvent<T0, T1>
	{
		readonly List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();
		public void AddListener(UnityAction<T0, T1> call) => listeners.Add(call);
		public void Invoke(T0 arg0, T1 arg1) { foreach (var a in listeners.ToArray()) a(arg0, arg1); }
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public float scaleFactor = 1f;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public static class UIHost
	{
		/// <summary>Host only: clicks the object's Button. Returns false when it does not answer.</summary>
		public static bool Click(GameObject target)
		{
			Button button = target.GetComponent<Button>();
			if (!button || !target.activeInHierarchy || !button.enabled || !button.interactable)
				return false;
			for (Transform t = target.transform; t != null; t = t.parent)
				foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>())
					if (!g.interactable || !g.blocksRaycasts)
						return false;
			button.onClick.Invoke();
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public class ButtonClickedEvent : Events.UnityEvent { }
	}

	public class Slider : Selectable
	{
		/// <summary>
		/// A plain field here: unlike Unity's Slider, setting it neither clamps it to a range nor
		/// raises a change event.
		/// </summary>
		public float value;
	}
}
