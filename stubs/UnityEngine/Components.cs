// Stand-in for the Unity engine's built-in components: sound, 2D physics, sprites and the immediate GUI.
using System;
using System.Globalization;

namespace UnityEngine {

	/// <summary>
	/// Plays a clip; in place of speakers, a line "sound CLIP" on standard output.
	/// </summary>
	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1;
		public float time;

		public void Play () {
			if (!AudioListener.pause && clip != null) {
				Console.WriteLine("sound " + clip.name + (time == 0 ? "" : " at " + time.ToString("0.##", CultureInfo.InvariantCulture)));
			}
		}
	}

	public static class AudioListener {
		public static bool pause;
	}

	/// <summary>
	/// Moves its object at each fixed step: velocity in units a second, angularVelocity in degrees
	/// a second, counter-clockwise. There is no gravity.
	/// </summary>
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity;
	}

	/// <summary>
	/// A trigger area in world space, through the transform hierarchy.
	/// </summary>
	public class Collider2D : Component {

		/// <summary>
		/// Circle with circle, and circle with box.
		/// </summary>
		internal static bool Overlap (Collider2D first, Collider2D second) {
			CircleCollider2D circle = (first as CircleCollider2D) ?? (second as CircleCollider2D);
			Collider2D other = circle == first ? second : first;
			if (circle == null) {
				return false;
			}
			Vector3 centre = circle.transform.TransformPoint(0, 0);
			float radius = Distance(centre, circle.transform.TransformPoint(circle.radius, 0));
			if (other is CircleCollider2D) {
				CircleCollider2D otherCircle = (CircleCollider2D)other;
				Vector3 otherCentre = otherCircle.transform.TransformPoint(0, 0);
				return Distance(centre, otherCentre) < radius + Distance(otherCentre, otherCircle.transform.TransformPoint(otherCircle.radius, 0));
			}
			Vector2 half = new Vector2(((BoxCollider2D)other).size.x / 2, ((BoxCollider2D)other).size.y / 2);
			Vector3[] corners = {
				other.transform.TransformPoint(-half.x, -half.y), other.transform.TransformPoint(half.x, -half.y),
				other.transform.TransformPoint(half.x, half.y), other.transform.TransformPoint(-half.x, half.y)
			};
			int sides = 0;
			for (int i = 0; i < 4; i++) {
				Vector3 a = corners[i], b = corners[(i + 1) % 4];
				float cross = (b.x - a.x) * (centre.y - a.y) - (b.y - a.y) * (centre.x - a.x);
				sides += Math.Sign(cross);
				float along = Math.Clamp(((centre.x - a.x) * (b.x - a.x) + (centre.y - a.y) * (b.y - a.y)) / ((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y)), 0, 1);
				if (Distance(centre, new Vector3(a.x + along * (b.x - a.x), a.y + along * (b.y - a.y), 0)) < radius) {
					return true;
				}
			}
			return Math.Abs(sides) == 4;
		}

		private static float Distance (Vector3 a, Vector3 b) {
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Camera : Component {
	}

	public static class RectTransformUtility {

		/// <summary>
		/// For an overlay canvas, the world point is the screen point.
		/// </summary>
		public static Vector2 WorldToScreenPoint (Camera camera, Vector3 worldPoint) {
			return new Vector2(worldPoint.x, worldPoint.y);
		}
	}

	public class GUIStyle {
		public int fontSize;
	}

	public class GUISkin : Object {
		public GUIStyle label = new GUIStyle();
	}

	public enum EventType {
		Layout,
		Repaint
	}

	/// <summary>
	/// The GUI event that OnGUI is being called for.
	/// </summary>
	public class Event {
		public static Event current;
		public EventType type;
	}

	/// <summary>
	/// The immediate GUI; in place of a screen, a label whose text differs from the one drawn
	/// before it is a line "label TEXT" on standard output.
	/// </summary>
	public static class GUI {
		private static string lastLabel;
		public static GUISkin skin;
		public static Color color;
		public static int depth;

		public static void Label (Rect position, string text) {
			if (text != lastLabel) {
				Console.WriteLine("label " + text);
			}
			lastLabel = text;
		}

		public static void DrawTexture (Rect position, Texture image) {
		}
	}
}
