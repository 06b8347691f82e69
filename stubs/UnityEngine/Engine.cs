// Stand-in for the Unity engine: the frame loop, scenes, time, application and settings.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Host side of the stand-in: what the Unity player does between the scripts.
	/// </summary>
	public static class Engine {
		/// <summary>
		/// Unity's build list: builder n lays out scene n.
		/// </summary>
		public static List<Action> scenes = new List<Action>();
		/// <summary>
		/// Set by Application.Quit; the host's loop ends on it.
		/// </summary>
		public static bool quit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static int pendingLevel = -1;
		internal static int loadedLevel;
		static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// One frame: Awake, Start, FixedUpdate, the physics step, Update, the destroys, then a
		/// pending level load.
		/// </summary>
		public static void Step(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.frameCount++;
			Input.NextFrame();
			AwakeAll();
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.started && Live(b)) {
					b.started = true;
					Send(b, "Start");
				}
			}
			Broadcast("FixedUpdate");
			Physics.Step(deltaTime);
			Broadcast("Update");
			DestroyPending();
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				LoadNow(level);
			}
		}

		/// <summary>
		/// Drops every object and all engine state, for tests.
		/// </summary>
		public static void Reset() {
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			objects.Clear();
			toDestroy.Clear();
			scenes.Clear();
			pendingLevel = -1;
			loadedLevel = 0;
			quit = false;
			Time.deltaTime = 0;
			Time.frameCount = 0;
			Input.Reset();
			PlayerPrefs.values = null;
			Physics.Reset();
			Screen.width = 1920;
			Screen.height = 1080;
			XR.XRSettings.enabled = false;
			XR.XRSettings.loadedDeviceName = "";
			XR.XRDevice.model = "";
		}

		/// <summary>
		/// Holds an object outside the scene: its scripts never run, and Instantiate makes live
		/// copies of it.
		/// </summary>
		public static GameObject Prefab(GameObject go) {
			objects.Remove(go);
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
			return go;
		}

		static void LoadNow(int level) {
			foreach (GameObject g in objects.ToArray()) {
				if (g.transform.parent == null && !g.keep) DestroyNow(g);
			}
			loadedLevel = level;
			scenes[level]();
			AwakeAll();
			foreach (MonoBehaviour b in Behaviours()) {
				if (Live(b)) Send(b, "OnLevelWasLoaded", level);
			}
		}

		static void AwakeAll() {
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.awoken && b.gameObject.activeInHierarchy && !b.destroyed) {
					b.awoken = true;
					Send(b, "Awake");
				}
			}
		}

		static List<MonoBehaviour> Behaviours() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray()) {
				foreach (Component c in g.components) {
					if (c is MonoBehaviour b) list.Add(b);
				}
			}
			return list;
		}

		internal static bool Live(Behaviour b) {
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void Broadcast(string message) {
			foreach (MonoBehaviour b in Behaviours()) {
				if (Live(b) && b.started) Send(b, message);
			}
		}

		/// <summary>
		/// Calls the named message at any access level; an exception is logged, as Unity does, and
		/// the frame goes on.
		/// </summary>
		internal static void Send(MonoBehaviour b, string message, params object[] args) {
			if (!Live(b)) return;
			Type type = b.GetType();
			if (!_methods.TryGetValue((type, message), out MethodInfo m)) {
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (candidate.Name == message && candidate.GetParameters().Length == args.Length) m = candidate;
					}
				}
				_methods[(type, message)] = m;
			}
			if (m == null) return;
			try {
				m.Invoke(b, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException);
			}
		}

		internal static void DestroyPending() {
			foreach (Object o in toDestroy.ToArray()) {
				if (o is GameObject g) {
					DestroyNow(g);
				} else if (o is Component c && !(c is Transform)) {
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
			}
			toDestroy.Clear();
		}

		static void DestroyNow(GameObject g) {
			foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			foreach (Component c in g.components) c.destroyed = true;
			g.destroyed = true;
			objects.Remove(g);
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Application {
		public static int loadedLevel { get { return Engine.loadedLevel; } }

		/// <summary>
		/// The load happens at the end of the frame.
		/// </summary>
		public static void LoadLevel(int index) {
			Engine.pendingLevel = index;
		}

		public static void Quit() {
			PlayerPrefs.Save();
			Engine.quit = true;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Screen {
		public static int width = 1920, height = 1080;
	}

	public static class ScreenCapture {
		/// <summary>
		/// Nothing is rendered, so the file is a blank placeholder.
		/// </summary>
		public static void CaptureScreenshot(string filename) {
			System.IO.File.WriteAllBytes(filename, new byte[0]);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public int buildIndex;
	}

	public static class SceneManager {
		public static Scene GetActiveScene() {
			return new Scene { buildIndex = Engine.loadedLevel };
		}
	}
}

namespace UnityEngine.XR {
	/// <summary>
	/// Host-side settings of the headset.
	/// </summary>
	public static class XRSettings {
		public static bool enabled;
		public static int eyeTextureWidth = 1440, eyeTextureHeight = 1600;
		public static string loadedDeviceName = "";
	}

	public static class XRDevice {
		public static string model = "";
	}
}
