// Stands in for small parts of the Unity engine: Debug, Random, Application, Resources, SystemLanguage, Android bridge.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		static void write(string s) => Console.Out.WriteLine(s);
		public static void Log(object message) => write(message == null ? "Null" : message.ToString());
		public static void LogWarning(object message) => write("Warning: " + message);
		public static void LogError(object message) => write("Error: " + message);
		public static void LogException(Exception e) => write("Exception: " + e);
	}

	public static class Random
	{
		/// <summary>
		/// Fixed seed 0, so runs repeat unless InitState is called; Unity does not start from a
		/// fixed seed.
		/// </summary>
		static System.Random rng = new System.Random(0);
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static float value => (float)rng.Next(0, 16777217) / 16777216f;
		public static float Range(float min, float max) => min + (max - min) * value;
		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}

	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
		Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
		Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25,
		Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
		Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40,
		ChineseTraditional = 41, Unknown = 42
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always English here, whatever the machine; Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static void Quit() { EngineHost.QuitRequested = true; }
		/// <summary>
		/// Logs the address and sets a host flag instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); EngineHost.UrlOpened = true; }
		/// <summary>
		/// Logs only; unlike Unity, writes no image.
		/// </summary>
		public static void CaptureScreenshot(string filename, int superSize) => Debug.Log("CaptureScreenshot: " + filename);
		internal static void reset() { targetFrameRate = -1; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
		public static void Register(string path, Object obj) { registry[path] = obj; }
		internal static void reset() => registry.Clear();
		public static Object Load(string path) => registry.TryGetValue(path, out Object o) && o ? o : null;
		public static Object Load(string path, Type type) { Object o = Load(path); return o != null && type.IsInstanceOfType(o) ? o : null; }
	}

	// inert: no Java VM here, so every call answers an empty object, zero or null
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		static T answer<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(null) : default;
		public T Call<T>(string methodName, params object[] args) => answer<T>();
		public T Get<T>(string fieldName) => answer<T>();
		public T GetStatic<T>(string fieldName) => answer<T>();
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}
}
