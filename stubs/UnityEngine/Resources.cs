// Stand-in for the Unity engine's assets: files in the Resources folder beside the program, and prefabs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public class TextAsset : Object {
		public string text;
	}

	public class Sprite : Object {
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public class Font : Object {
	}

	public class AudioClip : Object {
	}

	/// <summary>
	/// A prefab that Object.Instantiate turns into a live copy.
	/// </summary>
	internal class Prefab : Object {
		internal Func<GameObject> build;
	}

	/// <summary>
	/// Loads a prefab registered by the host, or a file of that name, any extension, in the
	/// Resources folder beside the program. Nothing is decoded: an asset is its name, and the text
	/// of an .xml or .txt file.
	/// </summary>
	public static class Resources {
		private static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

		/// <summary>
		/// Registers the builder that makes a live copy of a prefab.
		/// </summary>
		public static void AddPrefab (string name, Func<GameObject> build) {
			prefabs[name] = build;
		}

		public static Object Load (string path) {
			return Load(path, null);
		}

		public static T Load<T> (string path) where T : Object {
			return (T)Load(path, typeof(T));
		}

		private static Object Load (string path, Type type) {
			if (type == null && prefabs.ContainsKey(path)) {
				return new Prefab { name = path, build = prefabs[path] };
			}
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*") : new string[0];
			if (files.Length == 0) {
				return null;
			}
			string extension = Path.GetExtension(files[0]);
			if (type == null) {
				type = extension == ".xml" || extension == ".txt" ? typeof(TextAsset)
					: extension == ".ttf" ? typeof(Font)
					: extension == ".wav" || extension == ".ogg" || extension == ".mp3" ? typeof(AudioClip)
					: typeof(Sprite);
			}
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = path;
			if (asset is TextAsset) {
				((TextAsset)asset).text = File.ReadAllText(files[0]);
			}
			return asset;
		}
	}
}
