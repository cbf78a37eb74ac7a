/*
 * Test helpers that reset the engine, load a named scene with chosen saved options, then feed
 * mouse and key input, run time, find components and capture console text. Start must come first
 * in each test, since the other helpers act on the scene it loads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program's scenes afresh and plays them as a player would.
public static class Play
{
	public static void Start(string level, params string[] prefs)
	{
		Engine.Reset();
		// A new temp file on each call keeps one test's saved options out of the next.
		PlayerPrefs.Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".txt");
		// Prefs come as name/value pairs with int values, so ("Bloom", "0") saves Bloom as 0.
		for (int i = 0; i < prefs.Length; i += 2) PlayerPrefs.SetInt(prefs[i], int.Parse(prefs[i + 1]));
		UnityEngine.Random.seed = 7;
		Mouse(400, 300);
		Engine.Frame();
		Scenes.Register();
		// The name's place in this list is its level index, so "Main Scene" loads level 2.
		Engine.LoadLevel(new[] { "Main Menu", "Loading", "Main Scene", "Win" }.ToList().IndexOf(level));
		Engine.Frame();
	}

	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	public static void Mouse(float x, float y) { Input.SetMousePosition(new Vector3(x, y, 0)); }
	public static void Hold(string key) { Input.SetKey(key, true); }
	public static void Release(string key) { Input.SetKey(key, false); }
	/// <summary>
	/// The key is down for one frame and up for the next, so both the press and the release are
	/// seen.
	/// </summary>
	public static void Tap(string key) { Input.SetKey(key, true); Engine.Frame(); Input.SetKey(key, false); Engine.Frame(); }
	public static void Wait(float seconds) { Engine.Run(seconds); }

	// What the program prints while it plays: its output, or its log.
	public static string Output(bool log, System.Action play)
	{
		System.IO.TextWriter kept = log ? System.Console.Error : System.Console.Out;
		System.IO.StringWriter output = new System.IO.StringWriter();
		if (log) System.Console.SetError(output); else System.Console.SetOut(output);
		try { play(); }
		finally { if (log) System.Console.SetError(kept); else System.Console.SetOut(kept); }
		return output.ToString().Replace("\r", "");
	}

	public static GameObject Player { get { return GameObject.Find("First Person Controller"); } }
	public static T Of<T>() where T : Component { return Player.GetComponent<T>(); }
	public static void Teleport(float x, float y, float z, float yaw)
	{
		Player.transform.position = new Vector3(x, y, z);
		Player.transform.rotation = Quaternion.Euler(0, yaw, 0);
		// Zeroing velocity stops earlier motion from carrying the player past the new spot.
		Player.GetComponent<Rigidbody>().velocity = Vector3.zero;
	}
}
