// Stand-in for the Unity engine's services (UnityEngine): Time, Random, Debug, PlayerPrefs,
// Application, Screen and Physics. Prefs are kept in memory for the run; there is no physics
// world, so nothing blocks a line; a URL or a scene load is printed and recorded.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Game time: both follow timeScale.</summary>
		public static float time, deltaTime;
		public static float timeScale = 1f;
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed) { random = new System.Random(seed); }

		/// <summary>An int from min up to max, max left out.</summary>
		public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);

		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

		public static float value => (float)random.NextDouble();
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

		public static void SetInt(string key, int value) { values[key] = value; }

		public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;

		public static void SetFloat(string key, float value) { values[key] = value; }
	}

	public static class Application
	{
		/// <summary>Every address given to OpenURL, in order.</summary>
		public static List<string> openedURLs = new List<string>();
		public static string loadedLevelName;
		public static string persistentDataPath = Directory.CreateTempSubdirectory().FullName;

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
			openedURLs.Add(url);
		}

		/// <summary>Removes the scene's objects but those kept across loads; no scene is built.</summary>
		public static void LoadLevel(string name)
		{
			Debug.Log("LoadLevel " + name);
			loadedLevelName = name;
			Engine.LoadLevel();
		}
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	public struct LayerMask { }

	public static class Physics
	{
		public static bool Linecast(Vector3 start, Vector3 end, LayerMask layerMask) => false;
	}
}
