// Stand-in for the Unity engine (UnityEngine): input, time, screen, levels, saved preferences and
// the log, written from how the game's scripts use them. The host sets the input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { internal bool done; }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = Engine.FrameTime;
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static Vector3 position, moved;
		public static Vector3 mousePosition { get { return position; } }

		internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); position = moved = Vector3.zero; }

		// The host's side: keys by Unity's names, mouse buttons as "mouse0" and "mouse1".
		public static void SetKey(string key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}
		public static void SetMousePosition(Vector3 p) { moved += p - position; position = p; }
		internal static void EndFrame() { down.Clear(); up.Clear(); moved = Vector3.zero; }

		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyUp(string name) { return up.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString().ToLowerInvariant()); }
		public static bool GetMouseButton(int button) { return held.Contains("mouse" + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse" + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains("mouse" + button); }
		// The mouse's movement in the frame, a tenth of a unit a pixel.
		public static float GetAxis(string axisName)
		{
			// Only the two mouse axes move. Any other axis name gives 0, where Unity reads the
			// axis from its input settings or throws for a name that is not set up.
			if (axisName == "Mouse X") return moved.x * 0.1f;
			if (axisName == "Mouse Y") return moved.y * 0.1f;
			return 0;
		}
	}

	public struct Resolution { public int width, height; }

	public static class Screen
	{
		public static int width = 800, height = 600;
		public static bool lockCursor, showCursor = true, fullScreen;
		public static Resolution[] resolutions = new Resolution[] { new Resolution { width = 800, height = 600 }, new Resolution { width = 1024, height = 768 } };
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name)); }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static bool CanStreamedLevelBeLoaded(string name) { return Engine.SceneIndex(name) >= 0; }
		public static bool CanStreamedLevelBeLoaded(int index) { return Engine.HasScene(index); }
		public static void Quit() { Engine.Quitting = true; }
	}

	// Kept in a file between runs; the host may point it elsewhere.
	public static class PlayerPrefs
	{
		static string file = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.txt");
		static Dictionary<string, int> values;

		public static string Path { get { return file; } set { file = value; values = null; } }

		static Dictionary<string, int> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, int>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					int cut = line.LastIndexOf('=');
					if (cut > 0) values[line.Substring(0, cut)] = int.Parse(line.Substring(cut + 1));
				}
			return values;
		}

		public static bool HasKey(string key) { return Values().ContainsKey(key); }
		public static int GetInt(string key) { int v; return Values().TryGetValue(key, out v) ? v : 0; }
		/// <summary>
		/// Each set rewrites the whole file at once, and only ints are kept. Unity also stores
		/// floats and strings and writes to disk on Save or on quitting.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Values()[key] = value;
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(file)));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(file, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}
}
