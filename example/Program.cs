/*
 * Starts the game at the first registered scene, the main menu, then reads standard input line by
 * line until input ends or the engine is quitting. Each line is split into words and turned into
 * held keys, mouse moves, runs of frames, screen dumps or a random seed.
 */
using System;
using System.Globalization;
using UnityEngine;

// The host: loads the main menu, then plays the game from commands on standard input.
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.LevelLoaded = level => Console.WriteLine("Loaded level: " + level);
		Engine.LoadLevel(0);
		string line;
		while (!Engine.Quitting && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines are skipped, and so is any line whose first word starts with #, so an
			// input script can carry comments.
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			string argument = string.Join(" ", words, 1, words.Length - 1);
			switch (words[0])
			{
				case "hold": Input.SetKey(argument, true); break;
				case "release": Input.SetKey(argument, false); break;
				// A tap holds the key for exactly one frame and then releases it.
				case "tap": Input.SetKey(argument, true); Engine.Frame(); Input.SetKey(argument, false); break;
				case "mouse": Input.SetMousePosition(new Vector3(Number(words[1]), Number(words[2]), 0)); break;
				case "wait": Engine.Run(Number(argument)); break;
				case "screen": Console.Write(Engine.Screen()); break;
				case "seed": UnityEngine.Random.seed = int.Parse(argument, CultureInfo.InvariantCulture); break;
				default: Console.WriteLine("Unknown command: " + line); break;
			}
		}
		if (Engine.Quitting) Console.WriteLine("Quit");
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }
}
