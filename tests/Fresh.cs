// Runs each test in a fresh load of the game, the stand-ins and the example, so that their statics start anew.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Fresh
{
	static readonly string[] own = { "Game", "Stubs", "Example", "Tests" };

	// In the default context: runs the calling test again in a new context and returns true.
	public static bool Run(object test, object[] arguments = null, [CallerMemberName] string method = null)
	{
		if (AssemblyLoadContext.GetLoadContext(typeof(Fresh).Assembly) != AssemblyLoadContext.Default) return false;
		Assembly tests = new Context().LoadFromAssemblyName(new AssemblyName("Tests"));
		Type type = tests.GetType(test.GetType().FullName);
		TextWriter output = Console.Out;
		try
		{
			type.GetMethod(method).Invoke(Activator.CreateInstance(type), arguments);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		finally
		{
			Console.SetOut(output);
		}
		return true;
	}

	// Starts the game with these saved values and keeps what it prints.
	public static StringWriter Start(params (string key, object value)[] prefs)
	{
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		PlayerPrefs.SetString("language", "english");
		foreach (var (key, value) in prefs)
		{
			if (value is int i) PlayerPrefs.SetInt(key, i);
			else PlayerPrefs.SetString(key, (string)value);
		}
		Host.Start(null);
		return printed;
	}

	// Waits for the main menu and opens the map, as Play does.
	public static void OpenMap()
	{
		Host.Wait(3);
		Host.Click("MapView/MainMenu/PlayButton");
		Host.Wait(1);
	}

	public static List<string> Hits
	{
		get { return Host.Find("AnalyticsManager").GetComponent<GoogleAnalyticsV3>().hits; }
	}

	// Opens the level's game scene straight away, as the loading scene would.
	public static void OpenLevel(string level)
	{
		PlayerPrefs.SetString("level", level);
		Application.LoadLevel("GameScene");
		Host.Wait(1);
	}

	// Starts the game with these saved values and opens the level.
	public static StringWriter StartLevel(string level, params (string key, object value)[] prefs)
	{
		StringWriter printed = Start(prefs);
		Host.Wait(1);
		OpenLevel(level);
		return printed;
	}

	// Each level's solution: swipes "x y direction" at a chipmunk's cell, each with the cell "x y"
	// where a chipmunk then stands, and "waits" when it waits there.
	public static readonly Dictionary<string, string> Moves = new Dictionary<string, string>
	{
		{ "1", "3 4 right 8 4; 8 4 down 8 2; 8 2 right 12 2" },
		{ "2", "3 2 up 3 7; 3 7 right 10 2" },
		{ "3", "2 7 down 2 2; 2 2 right 12 6" },
		{ "4", "2 2 up 2 7; 2 7 right 12 7" },
		{ "5", "2 5 right 10 4; 10 4 up 4 2" },
		{ "6", "2 7 down 2 2; 2 2 up 2 7; 2 7 right 12 7" },
		{ "7", "2 2 up 2 7; 2 7 right 8 7" },
		{ "8", "2 4 right 6 4 waits; 6 5 right 7 4" },
		{ "30", "3 5 right 8 5; 8 5 up 8 6; 8 6 right 10 6; 9 4 left 2 4; 2 4 up 2 5; 2 5 right 8 2" },
	};

	public static SwipeManagerMouse ChipmunkAt(Vector3 cell)
	{
		for (int i = 0; i < BoardManager.boardHolder.childCount; i++)
		{
			SwipeManagerMouse chipmunk = BoardManager.boardHolder.GetChild(i).GetComponent<SwipeManagerMouse>();
			if (chipmunk != null && chipmunk.transform.position == cell) return chipmunk;
		}
		return null;
	}

	public static void Play(string moves)
	{
		foreach (string move in moves.Split(';'))
		{
			string[] m = move.Trim().Split(' ');
			Host.Swipe(int.Parse(m[0]), int.Parse(m[1]), m[2]);
			Host.Wait(2);
			Vector3 end = new Vector3(int.Parse(m[3]), int.Parse(m[4]), 0);
			SwipeManagerMouse chipmunk = ChipmunkAt(end);
			Assert.True(chipmunk != null, "no chipmunk at " + end + " after " + move);
			Assert.Equal(m.Length > 5, chipmunk.isWaiting);
		}
	}

	class Context : AssemblyLoadContext
	{
		public Context() : base(isCollectible: true) { }

		protected override Assembly Load(AssemblyName name)
		{
			if (Array.IndexOf(own, name.Name) < 0) return null;
			return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
		}
	}
}
