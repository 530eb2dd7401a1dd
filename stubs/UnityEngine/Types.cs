// Plain stand-in for the Unity engine: vectors, colours, maths, the animator and blank sound and
// art. Nothing sounds or draws.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0, 0, 0);
		public static readonly Vector3 up = new Vector3(0, 1, 0);

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		internal float this[int i] {
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			float distance = (target - current).magnitude;
			return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
		}
	}

	public struct Vector2 {
		public float x, y;
		public static readonly Vector2 zero = new Vector2(0, 0);
		public static readonly Vector2 right = new Vector2(1, 0);
		public static readonly Vector2 up = new Vector2(0, 1);

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}

	/// <summary>
	/// Kept as Euler angles.
	/// </summary>
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static readonly Quaternion identity = new Quaternion();
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1;
		}

		/// <summary>
		/// Gives "r,g,b" without alpha, unlike Unity's RGBA(...) form.
		/// </summary>
		public override string ToString() { return r + "," + g + "," + b; }
	}

	public static class Mathf {
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute {
	}

	/// <summary>
	/// Parameters keep their values; a clip that a trigger starts sends its end method to the
	/// object's scripts after the clip's length.
	/// </summary>
	public class Animator : Component {
		public Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		Dictionary<string, (float length, string method)> clips = new Dictionary<string, (float length, string method)>();

		public void AddClip(string trigger, float length, string method) {
			clips[trigger] = (length, method);
		}

		public void SetTrigger(string name) {
			// The trigger stays true until it is set again, unlike Unity, which resets a trigger
			// when a transition uses it. AddClip has no Unity counterpart.
			parameters[name] = true;
			if (clips.ContainsKey(name)) {
				Engine.timers.Add(new Engine.Timer { target = this, method = clips[name].method, due = Time.time + clips[name].length });
			}
		}

		public void SetBool(string name, bool value) {
			parameters[name] = value;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		/// <summary>
		/// The body is empty, so nothing plays, unlike Unity.
		/// </summary>
		public void PlayOneShot(AudioClip clip) {
		}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class Sprite : Object {
	}
}
