// Stand-in for the Unity engine's scene list: the host program registers a builder per scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {

	/// <summary>
	/// The scenes in build order, and the one loaded last.
	/// </summary>
	public static class SceneManager {
		internal static readonly List<string> sceneNames = new List<string>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pending;
		public static string activeSceneName;

		/// <summary>
		/// Registers the builder that makes a scene's objects; the order of calls is the build order.
		/// </summary>
		public static void AddScene (string sceneName, Action build) {
			sceneNames.Add(sceneName);
			scenes[sceneName] = build;
		}
	}
}
