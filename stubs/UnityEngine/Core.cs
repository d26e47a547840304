// Stand-in for the Unity engine's static services: Time, Input, Screen, SystemInfo, Application,
// QualitySettings, AudioListener and PlayerPrefs. The host sets what a device would report.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>1/60 of a second times timeScale, set at the start of each frame.</summary>
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		/// <summary>Game time: the sum of deltaTime.</summary>
		public static float time { get; internal set; }
	}

	public enum KeyCode { A, D, Escape, LeftArrow, RightArrow }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool mouseHeld, mouseDown;
		public static Vector3 mousePosition { get; private set; }

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;

		/// <summary>"Horizontal": -1, 0 or 1 from the held A/D or arrow keys.</summary>
		public static float GetAxis(string axisName)
		{
			if (axisName != "Horizontal") return 0;
			int right = held.Contains(KeyCode.D) || held.Contains(KeyCode.RightArrow) ? 1 : 0;
			int left = held.Contains(KeyCode.A) || held.Contains(KeyCode.LeftArrow) ? 1 : 0;
			return right - left;
		}

		/// <summary>The host's key: down on the next frame when pressed, up when released.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}

		/// <summary>The host's mouse button 0 (a touch), held at screen x.</summary>
		public static void SetMouse(bool pressed, float x)
		{
			mouseDown = pressed && !mouseHeld;
			mouseHeld = pressed;
			mousePosition = new Vector3(x, Screen.height / 2, 0);
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			mouseDown = false;
		}

		internal static void Reset()
		{
			held.Clear();
			EndFrame();
			mouseHeld = false;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}

	public enum DeviceType { Handheld, Desktop }

	public static class SystemInfo
	{
		public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public enum SystemLanguage { Arabic, English }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		/// <summary>Set by Quit; the host ends when it sees it.</summary>
		public static bool quitRequested { get; private set; }

		public static void Quit() => quitRequested = true;

		/// <summary>Prints the address; nothing is opened.</summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

		internal static void Reset()
		{
			quitRequested = false;
			platform = RuntimePlatform.LinuxPlayer;
			systemLanguage = SystemLanguage.English;
			SystemInfo.deviceType = DeviceType.Desktop;
			Screen.width = 720;
			Screen.height = 1280;
			AudioListener.pause = false;
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }
	}

	/// <summary>Int and string values in memory; Save writes them to the file the host names.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() => values.Clear();

		public static void Save()
		{
			if (file == null) return;
			var lines = new List<string>();
			foreach (var pair in values)
				lines.Add((pair.Value is int ? "i\t" : "s\t") + pair.Key + "\t" + pair.Value);
			File.WriteAllLines(file, lines);
		}

		/// <summary>The host's file: loaded now, written by Save.</summary>
		public static void UseFile(string path)
		{
			file = path;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t', 3);
				if (parts.Length < 3) continue;
				values[parts[1]] = parts[0] == "i" ? int.Parse(parts[2]) : (object)parts[2];
			}
		}
	}
}
