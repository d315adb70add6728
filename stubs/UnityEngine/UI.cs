// Stand-in for the Unity engine's UI components and events.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {

	public delegate void UnityAction ();

	/// <summary>
	/// Calls its listeners in the order they were added.
	/// </summary>
	public class UnityEvent {
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener (UnityAction call) {
			listeners.Add(call);
		}

		public void Invoke () {
			foreach (UnityAction call in listeners.ToArray()) {
				call();
			}
		}
	}
}

namespace UnityEngine.UI {

	public class Text : MonoBehaviour {
		public string text = "";
		public int fontSize;
		public Font font;
		public Color color = Color.white;
		public TextAnchor alignment;
	}

	public class Image : MonoBehaviour {
		/// <summary>
		/// Only Sliced exists here, so a new Image starts as Sliced; Unity's Image.Type also has
		/// Simple, its default.
		/// </summary>
		public enum Type {
			Sliced
		}

		public Sprite sprite;
		public Type type;
		public Color color = Color.white;
	}

	public class Selectable : MonoBehaviour {
		public enum Transition {
			SpriteSwap
		}

		public Transition transition;
	}

	public class Button : Selectable {
		public UnityEvent onClick = new UnityEvent();
	}

	public class CanvasRenderer : Component {
	}
}
