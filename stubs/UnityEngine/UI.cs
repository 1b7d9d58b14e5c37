// Stand-in for Unity's UI (UnityEngine.UI, not available here): Text, Image, Button, Slider and
// RectTransform, with the events the scene wires to the scripts' handlers.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class RectTransform : Transform {
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	public class UnityEvent {
		[NonSerialized] List<UnityAction> calls = new List<UnityAction> ();
		public void AddListener (UnityAction call) { calls.Add (call); }
		public void Invoke () { foreach (UnityAction a in calls.ToArray ()) { a (); } }
	}

	public class UnityEvent<T0> {
		[NonSerialized] List<UnityAction<T0>> calls = new List<UnityAction<T0>> ();
		public void AddListener (UnityAction<T0> call) { calls.Add (call); }
		public void Invoke (T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray ()) { a (arg0); } }
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Selectable : Behaviour {
		public bool interactable = true;
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent {
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}

	public class Slider : Selectable {
		public class SliderEvent : UnityEvent<float> {
		}

		/// <summary>
		/// Plain fields: changing a bound does not re-clamp the value or fire onValueChanged, while
		/// Unity's slider re-clamps through its setters.
		/// </summary>
		public float minValue = 0f;
		public float maxValue = 1f;
		float current;
		public SliderEvent onValueChanged = new SliderEvent ();

		/// <summary>Setting a new value fires onValueChanged, as Unity's slider does.</summary>
		public float value {
			get { return current; }
			set {
				float v = Mathf.Clamp (value, minValue, maxValue);
				if (v == current) { return; }
				current = v;
				onValueChanged.Invoke (v);
			}
		}
	}
}
