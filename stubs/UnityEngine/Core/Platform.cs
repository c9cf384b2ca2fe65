// Part of the stand-in for the Unity engine: Time, Debug, Application, PlayerPrefs, Screen, Input, Handheld, SystemInfo, Animator, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime => EngineHost.Step;
		public static float time => (float)EngineHost.time;
	}

	public static class Debug
	{
		static string S(object m) => m == null ? "Null" : m is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : m.ToString();
		public static void Log(object message) => Console.Out.WriteLine(S(message));
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + S(message));
		public static void LogError(object message) => Console.Out.WriteLine("Error: " + S(message));
		public static void LogException(Exception exception) => Console.Out.WriteLine("Exception: " + exception);
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

	public static class Application
	{
		/// <summary>
		/// Always LinuxPlayer here, whatever the host, and isPlaying is always true; Unity reports
		/// the real platform and gives false for isPlaying in edit mode.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static bool isPlaying => true;
		public static string version => EngineHost.Version;
		public static string persistentDataPath { get { var p = EngineHost.PersistentDataPath; Directory.CreateDirectory(p); return p; } }
		public static void Quit() { Debug.Log("Application.Quit"); EngineHost.QuitRequested = true; }
		/// <summary>
		/// Only logs the URL; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	// Kept as JSON in <persistentDataPath>/PlayerPrefs.json, written on every change.
	public static class PlayerPrefs
	{
		class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
		static Store store;
		static string loadedFrom;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static Store S
		{
			get
			{
				var p = FilePath;
				if (store == null || loadedFrom != p)
				{
					loadedFrom = p;
					try { store = File.Exists(p) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(p)) : new Store(); }
					catch (JsonException) { store = new Store(); }
				}
				return store;
			}
		}
		static void Drop(string key) { S.ints.Remove(key); S.strings.Remove(key); }
		static void Set<T>(Dictionary<string, T> d, string key, T v) { Drop(key); d[key] = v; Save(); }

		public static void SetInt(string key, int value) => Set(S.ints, key, value);
		public static void SetString(string key, string value) => Set(S.strings, key, value ?? "");
		public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
		public static void DeleteKey(string key) { Drop(key); Save(); }
		public static void DeleteAll() { store = new Store(); loadedFrom = FilePath; Save(); }
		public static void Save() { var s = S; File.WriteAllText(loadedFrom, JsonSerializer.Serialize(s)); }
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Screen
	{
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public enum KeyCode
	{
		None = 0, Escape = 27
	}

	// Keys come from EngineHost.PressKey: down during the next frame.
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => EngineHost.keysDown.Contains(key);
	}

	public static class Handheld
	{
		/// <summary>
		/// Only logs; Unity vibrates the device on handheld platforms.
		/// </summary>
		public static void Vibrate() => Debug.Log("Handheld.Vibrate");
	}

	public static class SystemInfo
	{
		// A stable id kept in <persistentDataPath>/device-id (not in PlayerPrefs).
		public static string deviceUniqueIdentifier
		{
			get
			{
				var p = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(p)) File.WriteAllText(p, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(p).Trim();
			}
		}
	}

	public class Animator : Behaviour
	{
		public readonly List<string> Triggers = new List<string>();
		/// <summary>
		/// Triggers are only recorded in this list and no state machine runs, unlike Unity's
		/// Animator.
		/// </summary>
		public void SetTrigger(string name) => Triggers.Add(name);
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
	public sealed class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
