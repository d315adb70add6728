// Stand-in for the Unity engine's plain values and static settings.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 vector) {
			return new Vector3(vector.x, vector.y, 0);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white {
			get { return new Color(1, 1, 1, 1); }
		}

		public static Color black {
			get { return new Color(0, 0, 0, 1); }
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf {
		public static float Sqrt (float f) {
			return (float)Math.Sqrt(f);
		}

		public static float Round (float f) {
			return (float)Math.Round(f);
		}

		public static int RoundToInt (float f) {
			return (int)Math.Round(f);
		}

		public static int FloorToInt (float f) {
			return (int)Math.Floor(f);
		}
	}

	public static class Random {
		private static readonly System.Random random = new System.Random();

		/// <summary>
		/// A whole number from min up to, but not including, max.
		/// </summary>
		public static int Range (int min, int max) {
			return random.Next(min, max);
		}
	}

	/// <summary>
	/// The screen's size and density, set by the host program.
	/// </summary>
	public static class Screen {
		public static int width;
		public static int height;
		public static float dpi;
	}

	/// <summary>
	/// Game time, moved only by Host.Frame.
	/// </summary>
	public static class Time {
		public static float time;
		public static float deltaTime;
		public static int frameCount;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Application {
		public static int targetFrameRate = -1;

		/// <summary>
		/// Loads the scene at the end of the frame.
		/// </summary>
		public static void LoadLevel (string name) {
			SceneManager.pending = name;
		}
	}

	public enum KeyCode {
		None = 0,
		RightArrow = 275,
		LeftArrow = 276
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>
	/// The keys held and the touches on the screen, set by the host program.
	/// </summary>
	public static class Input {
		public static readonly List<KeyCode> keys = new List<KeyCode>();
		public static readonly List<Touch> touches = new List<Touch>();

		public static bool GetKey (KeyCode key) {
			return keys.Contains(key);
		}

		public static int touchCount {
			get { return touches.Count; }
		}

		public static Touch GetTouch (int index) {
			return touches[index];
		}
	}

	public enum TextAnchor {
		MiddleCenter
	}

	public class UnityException : Exception {
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine(message);
		}
	}
}
