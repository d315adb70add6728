// Stand-in for the Unity engine: objects, components, transforms and scripts, run by Host.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// Base of everything the engine holds by name.
	/// </summary>
	public class Object {
		public string name;

		/// <summary>
		/// Makes a live copy of a prefab from Resources.Load, named "NAME(Clone)".
		/// </summary>
		public static Object Instantiate (Object original) {
			Prefab prefab = (Prefab)original;
			GameObject gameObject = prefab.build();
			gameObject.name = prefab.name + "(Clone)";
			return gameObject;
		}

		/// <summary>
		/// Keeps the object, and all below it, through scene loads.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) {
			((GameObject)target).keptOnLoad = true;
		}
	}

	/// <summary>
	/// A named object in the scene, holding a transform and its components.
	/// </summary>
	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		internal bool destroyed;
		private bool active = true;
		public string tag = "Untagged";
		public Transform transform;

		/// <summary>
		/// Adds the object to the scene; typeof(RectTransform) gives it a RectTransform, other types are added as components.
		/// </summary>
		public GameObject (string name, params Type[] componentTypes) {
			this.name = name;
			transform = Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
			foreach (Type type in componentTypes) {
				if (type != typeof(RectTransform)) {
					AddComponent(type);
				}
			}
		}

		public bool activeSelf {
			get { return active; }
		}

		/// <summary>
		/// True while the object and all its parents are active and not destroyed.
		/// </summary>
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public Rigidbody2D rigidbody2D {
			get { return GetComponent<Rigidbody2D>(); }
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent(typeof(T));
		}

		private Component AddComponent (Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy) {
				Host.Awake(this);
			}
			return component;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component component in components) {
				if (component is T) {
					return (T)component;
				}
			}
			return null;
		}

		/// <summary>
		/// Scripts on an object that turns active for the first time get their Awake then.
		/// </summary>
		public void SetActive (bool value) {
			active = value;
			if (activeInHierarchy) {
				Host.Awake(this);
			}
		}

		/// <summary>
		/// The first active object of that name, or null.
		/// </summary>
		public static GameObject Find (string name) {
			return Host.objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindWithTag (string tag) {
			return Host.objects.Find(o => o.tag == tag && o.activeInHierarchy);
		}
	}

	/// <summary>
	/// A part of a game object.
	/// </summary>
	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public AudioSource audio {
			get { return gameObject.audio; }
		}

		public Rigidbody2D rigidbody2D {
			get { return gameObject.rigidbody2D; }
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	/// <summary>
	/// Place, z rotation (degrees, counter-clockwise) and scale, relative to the parent.
	/// </summary>
	public class Transform : Component {
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		internal float angle;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
		}

		public void SetParent (Transform newParent) {
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			newParent.children.Add(this);
		}

		/// <summary>
		/// A direct child by name, active or not; null when there is none.
		/// </summary>
		public Transform FindChild (string name) {
			return children.Find(c => c.gameObject.name == name);
		}

		/// <summary>
		/// A point given in this transform's space, in world space.
		/// </summary>
		internal Vector3 TransformPoint (float x, float y) {
			double radians = angle * Math.PI / 180;
			float scaledX = x * localScale.x, scaledY = y * localScale.y;
			float worldX = (float)(scaledX * Math.Cos(radians) - scaledY * Math.Sin(radians)) + localPosition.x;
			float worldY = (float)(scaledX * Math.Sin(radians) + scaledY * Math.Cos(radians)) + localPosition.y;
			return parentTransform == null ? new Vector3(worldX, worldY, 0) : parentTransform.TransformPoint(worldX, worldY);
		}
	}

	/// <summary>
	/// A transform with a size, centred on its position, for UI objects.
	/// </summary>
	public class RectTransform : Transform {
		public Vector2 sizeDelta;

		/// <summary>
		/// The four corners in world space, clockwise from the bottom left.
		/// </summary>
		public void GetWorldCorners (Vector3[] corners) {
			float halfWidth = sizeDelta.x / 2, halfHeight = sizeDelta.y / 2;
			corners[0] = TransformPoint(-halfWidth, -halfHeight);
			corners[1] = TransformPoint(-halfWidth, halfHeight);
			corners[2] = TransformPoint(halfWidth, halfHeight);
			corners[3] = TransformPoint(halfWidth, -halfHeight);
		}
	}

	/// <summary>
	/// Base of every script. Host finds its message methods by name, private or not.
	/// </summary>
	public class MonoBehaviour : Component {
		internal bool awoken;
		internal bool started;
		public bool useGUILayout = true;

		/// <summary>
		/// Runs the routine at once up to its first yield; it ends when its object is destroyed or turns inactive.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			Host.StartCoroutine(this, routine);
		}

		public void Invoke (string methodName, float time) {
			StartCoroutine(InvokeAfter(methodName, time));
		}

		private IEnumerator InvokeAfter (string methodName, float time) {
			yield return new WaitForSeconds(time);
			Host.Send(this, methodName);
		}
	}

	/// <summary>
	/// Resumes a coroutine once that much game time has passed.
	/// </summary>
	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
}
