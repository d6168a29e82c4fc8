// Stand-in for the Unity engine: values, time, keys, scenes, logging and attributes, with only the
// members that src/, the other stubs and host/ call.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0); }
		public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Vector4 zero { get { return new Vector4(0, 0, 0, 0); } }
		public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", x, y, z, w); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public override string ToString() { return string.Format("RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a); }
	}

	public struct Bounds
	{
		public Vector3 min, max;
		internal bool Overlaps(Bounds o) { return min.x < o.max.x && max.x > o.min.x && min.y < o.max.y && max.y > o.min.y; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Clamp01(float v) { return Math.Clamp(v, 0f, 1f); }
		public static float Floor(float v) { return (float)Math.Floor(v); }
		public static float Sqrt(float v) { return (float)Math.Sqrt(v); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random
	{
		public static float value { get { return (float)Engine.random.NextDouble(); } }
		public static int Range(int min, int max) { return Engine.random.Next(min, max); }
		/// <summary>
		/// max is never returned, because value stays below 1. Unity's float Range can return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	/// <summary>Simulated time: every frame is 1/60 s, the same on every machine.</summary>
	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get { return Engine.frame / 60f; } }
		/// <summary>
		/// Follows the simulated frames here, while in Unity it is wall-clock time.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		public static float timeSinceLevelLoad { get { return (Engine.frame - Engine.levelLoadFrame) / 60f; } }
	}

	public enum KeyCode { None, Space, Tab, Escape, Backspace, LeftArrow, RightArrow, UpArrow, DownArrow, A, B, D, N, W, LeftAlt, RightAlt, LeftControl, RightControl }

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key) && !Engine.lastKeys.Contains(key); }
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.scenes[Engine.loadedLevel].name; } }
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name) { Engine.pendingLevel = Engine.scenes.FindIndex(s => s.name == name); }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Output("Log: " + message); }
		public static void LogError(object message) { Engine.Output("Error: " + message); }
	}

	/// <summary>Editor drawing: nothing is drawn here.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	/// <summary>
	/// Load never returns null here, even for a path with nothing behind it, where Unity's
	/// Resources.Load returns null.
	/// </summary>
	public static class Resources
	{
		/// <summary>The project ships no sound: a silent placeholder named by its path.</summary>
		public static T Load<T>(string path) where T : Object, new() { return new T { name = path }; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	public abstract class PropertyAttribute : Attribute { }
}
