// The host's part: starts the game and reads one command a line from standard input.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int prefs = Array.IndexOf(args, "--prefs");
		Host.Start(prefs >= 0 && prefs + 1 < args.Length ? args[prefs + 1] : null);
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null)
		{
			Host.Run(line);
		}
		PlayerPrefs.Save();
	}
}
