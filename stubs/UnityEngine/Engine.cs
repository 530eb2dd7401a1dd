// Plain stand-in for the Unity engine: the frame loop that a host drives, with scenes, time,
// input, saved preferences and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal class Timer {
			public Component target;
			public string method;
			public float due;
			public float repeat;
		}

		/// <summary>
		/// The scenes in build order, as the host registers them.
		/// </summary>
		public static List<(string name, Action build)> scenes = new List<(string name, Action build)>();
		/// <summary>
		/// Every object of the loaded scene, active or not, in the order they were created.
		/// </summary>
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Timer> timers = new List<Timer>();
		internal static int nextLevel = -1;
		static HashSet<Component> started = new HashSet<Component>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// One frame: a level asked for is built, Start then Update go to the active scripts,
		/// physics moves on, timers fire and the frame's input is spent.
		/// </summary>
		public static void Frame(float seconds) {
			if (nextLevel >= 0) {
				objects.Clear();
				timers.Clear();
				started.Clear();
				Physics.contacts.Clear();
				Application.loadedLevel = nextLevel;
				nextLevel = -1;
				Time.levelTime = Time.time;
				scenes[Application.loadedLevel].build();
			}
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Component c in Scripts()) {
				if (started.Add(c)) Call(c, "Start", null);
			}
			foreach (Component c in Scripts()) {
				if (started.Contains(c)) Call(c, "Update", null);
			}
			if (Time.deltaTime > 0) Physics.Step();
			foreach (Timer t in timers.ToArray()) {
				if (!t.target.gameObject.activeInHierarchy) {
					t.due += Time.deltaTime;
				} else if (t.due <= Time.time) {
					if (t.repeat > 0) t.due += t.repeat;
					else timers.Remove(t);
					if (!(t.target is MonoBehaviour)) t.target.gameObject.SendMessage(t.method);
					else if (!Call(t.target, t.method, null)) Debug.Log("Trying to Invoke method: " + t.target.GetType().Name + "." + t.method + " couldn't be called.");
				}
			}
			Input.keys.Clear();
			Input.touches = new Touch[0];
		}

		static List<Component> Scripts() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList<Component>();
		}

		internal static bool Call(Component target, string name, object value) {
			MethodInfo m;
			if (!methods.TryGetValue((target.GetType(), name), out m)) {
				m = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[(target.GetType(), name)] = m;
			}
			if (m == null) return false;
			try {
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
			return true;
		}
	}

	public static class Application {
		public static int loadedLevel;

		public static void LoadLevel(int index) {
			Engine.nextLevel = index;
		}

		public static void LoadLevel(string name) {
			LoadLevel(Engine.scenes.FindIndex(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase)));
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
		internal static float levelTime;

		public static float timeSinceLevelLoad { get { return time - levelTime; } }
	}

	public enum KeyCode { LeftArrow, RightArrow, Space, DownArrow }

	public enum TouchPhase { Began, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>
	/// What the host sets for the next frame: keys pressed and touches.
	/// </summary>
	public static class Input {
		public static List<KeyCode> keys = new List<KeyCode>();
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static bool GetKeyDown(KeyCode key) {
			return keys.Contains(key);
		}
	}

	/// <summary>
	/// Kept in PlayerPrefs.txt in the working folder, so that values outlive the run.
	/// </summary>
	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values() {
			if (values == null) {
				values = new Dictionary<string, int>();
				if (File.Exists(path)) {
					foreach (string line in File.ReadAllLines(path)) values[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
				}
			}
			return values;
		}

		public static int GetInt(string key) {
			int value;
			Values().TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value) {
			Values()[key] = value;
			File.WriteAllLines(path, values.Select(v => v.Key + "=" + v.Value));
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}
	}
}
