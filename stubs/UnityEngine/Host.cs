// Stand-in for the Unity engine's player loop and 2D physics, driven by the host program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	/// <summary>
	/// Runs frames as Unity's player loop does: Start, fixed steps with physics, Update, coroutines,
	/// OnGUI for a layout and a repaint event, then a scene load asked for during the frame.
	/// </summary>
	public static class Host {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();
		private static float fixedTime;

		private class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float resumeAt;
			public int frame;
		}

		/// <summary>
		/// Every object in the scene, active or not.
		/// </summary>
		public static List<GameObject> Objects {
			get { return objects; }
		}

		/// <summary>
		/// Runs frames until that much game time has passed.
		/// </summary>
		public static void RunFrames (float seconds) {
			float end = Time.time + seconds;
			while (Time.time + FrameLength() / 2 < end) {
				Frame();
			}
		}

		private static float FrameLength () {
			return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
		}

		/// <summary>
		/// One frame of game time, 1/Application.targetFrameRate seconds long.
		/// </summary>
		public static void Frame () {
			Time.deltaTime = FrameLength();
			Time.time += Time.deltaTime;
			Time.frameCount++;
			StartScripts();
			while (fixedTime + Time.fixedDeltaTime <= Time.time) {
				fixedTime += Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				StepPhysics(Time.fixedDeltaTime);
			}
			Broadcast("Update");
			RunRoutines();
			foreach (EventType type in new[] { EventType.Layout, EventType.Repaint }) {
				Event.current = new Event { type = type };
				Broadcast("OnGUI");
			}
			if (SceneManager.pending != null) {
				LoadScene(SceneManager.pending);
			}
		}

		private static void LoadScene (string sceneName) {
			SceneManager.pending = null;
			foreach (GameObject gameObject in objects) {
				gameObject.destroyed |= !Root(gameObject.transform).gameObject.keptOnLoad;
			}
			objects.RemoveAll(o => o.destroyed);
			Console.WriteLine("scene " + sceneName);
			SceneManager.activeSceneName = sceneName;
			SceneManager.scenes[sceneName]();
			int level = SceneManager.sceneNames.IndexOf(sceneName);
			foreach (MonoBehaviour script in Scripts()) {
				Send(script, "OnLevelWasLoaded", level);
			}
		}

		private static Transform Root (Transform transform) {
			return transform.parent == null ? transform : Root(transform.parent);
		}

		/// <summary>
		/// The scripts on active objects, as they stand now.
		/// </summary>
		private static List<MonoBehaviour> Scripts () {
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject gameObject in objects.ToArray()) {
				if (gameObject.activeInHierarchy) {
					foreach (Component component in gameObject.components) {
						if (component is MonoBehaviour) {
							scripts.Add((MonoBehaviour)component);
						}
					}
				}
			}
			return scripts;
		}

		private static void StartScripts () {
			List<MonoBehaviour> waiting;
			while ((waiting = Scripts().FindAll(s => !s.started)).Count > 0) {
				foreach (MonoBehaviour script in waiting) {
					script.started = true;
					Send(script, "Start");
				}
			}
		}

		private static void Broadcast (string message) {
			foreach (MonoBehaviour script in Scripts()) {
				if (script.started && script.gameObject.activeInHierarchy) {
					Send(script, message);
				}
			}
		}

		/// <summary>
		/// Awake for the scripts on the object and below it that have not had it.
		/// </summary>
		internal static void Awake (GameObject gameObject) {
			foreach (Component component in gameObject.components.ToArray()) {
				MonoBehaviour script = component as MonoBehaviour;
				if (script != null && !script.awoken) {
					script.awoken = true;
					Send(script, "Awake");
				}
			}
			foreach (Transform child in gameObject.transform.children.ToArray()) {
				if (child.gameObject.activeSelf) {
					Awake(child.gameObject);
				}
			}
		}

		/// <summary>
		/// Calls the script's method of that name, if it has one; an exception is logged, as Unity does.
		/// </summary>
		internal static void Send (MonoBehaviour script, string methodName, params object[] args) {
			MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) {
				return;
			}
			try {
				method.Invoke(script, method.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException exception) {
				Console.WriteLine(exception.InnerException);
			}
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator body) {
			Routine routine = new Routine { owner = owner, body = body };
			if (Resume(routine)) {
				routines.Add(routine);
			}
		}

		/// <summary>
		/// Runs the routine to its next yield; false when it has ended.
		/// </summary>
		private static bool Resume (Routine routine) {
			try {
				if (!routine.body.MoveNext()) {
					return false;
				}
			} catch (Exception exception) {
				Console.WriteLine(exception);
				return false;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
			routine.frame = Time.frameCount;
			return true;
		}

		private static void RunRoutines () {
			foreach (Routine routine in routines.ToArray()) {
				if (!routine.owner.gameObject.activeInHierarchy) {
					routines.Remove(routine);
				} else if (routine.frame < Time.frameCount && routine.resumeAt <= Time.time + 0.0001f && !Resume(routine)) {
					routines.Remove(routine);
				}
			}
		}

		/// <summary>
		/// Moves each rigidbody, then sends OnTriggerEnter2D for each pair of colliders under two
		/// roots that has started to overlap.
		/// </summary>
		private static void StepPhysics (float step) {
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject gameObject in objects) {
				if (!gameObject.activeInHierarchy) {
					continue;
				}
				Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>();
				if (body != null) {
					gameObject.transform.localPosition.x += body.velocity.x * step;
					gameObject.transform.localPosition.y += body.velocity.y * step;
					gameObject.transform.angle += body.angularVelocity * step;
				}
				colliders.AddRange(gameObject.components.FindAll(c => c is Collider2D).ConvertAll(c => (Collider2D)c));
			}
			HashSet<Tuple<Collider2D, Collider2D>> nowTouching = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D first = colliders[i], second = colliders[j];
					if (Root(first.transform) == Root(second.transform) || !Collider2D.Overlap(first, second)) {
						continue;
					}
					Tuple<Collider2D, Collider2D> pair = Tuple.Create(first, second);
					nowTouching.Add(pair);
					if (!touching.Contains(pair) && first.gameObject.activeInHierarchy && second.gameObject.activeInHierarchy) {
						SendTrigger(first, second);
						SendTrigger(second, first);
					}
				}
			}
			touching = nowTouching;
		}

		private static void SendTrigger (Collider2D collider, Collider2D other) {
			foreach (Component component in collider.gameObject.components.ToArray()) {
				if (component is MonoBehaviour) {
					Send((MonoBehaviour)component, "OnTriggerEnter2D", other);
				}
			}
		}
	}
}
