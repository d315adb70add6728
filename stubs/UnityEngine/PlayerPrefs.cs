// Stand-in for the Unity engine's saved preferences, kept in a file in the working folder.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	/// <summary>
	/// Saved values by key, read back at the next start. A missing key gives 0, 0 or "".
	/// </summary>
	public static class PlayerPrefs {
		private const string fileName = "PlayerPrefs.txt";
		private static readonly Dictionary<string, string> values = File.Exists(fileName)
			? File.ReadAllLines(fileName).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static int GetInt (string key) {
			return values.ContainsKey(key) ? int.Parse(values[key], CultureInfo.InvariantCulture) : 0;
		}

		public static float GetFloat (string key) {
			return values.ContainsKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : 0;
		}

		public static string GetString (string key) {
			return values.ContainsKey(key) ? values[key] : "";
		}

		public static void SetInt (string key, int value) {
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat (string key, float value) {
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetString (string key, string value) {
			Set(key, value);
		}

		public static void DeleteAll () {
			values.Clear();
			File.Delete(fileName);
		}

		private static void Set (string key, string value) {
			values[key] = value;
			File.WriteAllLines(fileName, values.Select(p => p.Key + "\t" + p.Value));
		}
	}
}
