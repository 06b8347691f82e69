// Stand-in for the Unity engine: input set host-side, and PlayerPrefs kept in a text file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	/// <summary>
	/// Only two keys exist in this stub, while Unity's KeyCode has a value for every key, mouse
	/// button and joystick button.
	/// </summary>
	public enum KeyCode {
		M,
		S
	}

	public class Compass {
		public Vector3 rawVector;
	}

	/// <summary>
	/// A key, mouse button or joystick button set before a frame is Down or Up in that frame only.
	/// </summary>
	public static class Input {
		public static Vector3 acceleration;
		public static Compass compass = new Compass();
		static HashSet<string> _held = new HashSet<string>(), _last = new HashSet<string>();
		static HashSet<string> _down = new HashSet<string>(), _up = new HashSet<string>();
		static Dictionary<string, float> _axes = new Dictionary<string, float>();

		public static void SetKey(string name, bool pressed) {
			if (pressed) _held.Add(name); else _held.Remove(name);
		}

		public static void SetKey(KeyCode key, bool pressed) {
			SetKey(Name(key), pressed);
		}

		public static void SetMouseButton(int button, bool pressed) {
			SetKey("mouse " + button, pressed);
		}

		public static void SetAxis(string axisName, float value) {
			_axes[axisName] = value;
		}

		internal static void NextFrame() {
			_down = new HashSet<string>(_held);
			_down.ExceptWith(_last);
			_up = new HashSet<string>(_last);
			_up.ExceptWith(_held);
			_last = new HashSet<string>(_held);
		}

		internal static void Reset() {
			_held.Clear();
			_last.Clear();
			_down.Clear();
			_up.Clear();
			_axes.Clear();
			acceleration = Vector3.zero;
			compass = new Compass();
		}

		static string Name(KeyCode key) {
			return key.ToString().ToLowerInvariant();
		}

		/// <summary>
		/// An unknown key name gives false here, while Unity throws an ArgumentException for a name
		/// it does not know.
		/// </summary>
		public static bool GetKey(string name) { return _held.Contains(name); }
		public static bool GetKeyDown(string name) { return _down.Contains(name); }
		public static bool GetKeyUp(string name) { return _up.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
		public static bool GetMouseButton(int button) { return GetKey("mouse " + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse " + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp("mouse " + button); }

		/// <summary>
		/// An axis that was never set gives 0 here, while Unity throws an ArgumentException for an
		/// axis not set up in its input settings.
		/// </summary>
		public static float GetAxisRaw(string axisName) {
			return _axes.TryGetValue(axisName, out float v) ? v : 0;
		}
	}

	/// <summary>
	/// Kept in memory; read from playerprefs.txt in the working directory at first use, written by
	/// Save.
	/// </summary>
	public static class PlayerPrefs {
		const string FileName = "playerprefs.txt";
		internal static Dictionary<string, object> values;

		static Dictionary<string, object> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, object>();
					if (File.Exists(FileName)) {
						foreach (string line in File.ReadAllLines(FileName)) {
							string[] p = line.Split('\t');
							if (p.Length != 3) continue;
							if (p[1] == "int") values[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
							else if (p[1] == "float") values[p[0]] = float.Parse(p[2], CultureInfo.InvariantCulture);
							else values[p[0]] = p[2];
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static void DeleteAll() {
			Values.Clear();
		}

		public static void Save() {
			var lines = new List<string>();
			foreach (var pair in Values) {
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				lines.Add(pair.Key + "\t" + type + "\t" + string.Format(CultureInfo.InvariantCulture, "{0}", pair.Value));
			}
			File.WriteAllLines(FileName, lines);
		}
	}
}
