// Runs each test in a fresh load of the game, the stand-ins and the example, so that their statics start anew.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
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
		UnityEngine.PlayerPrefs.SetString("language", "english");
		foreach (var (key, value) in prefs)
		{
			if (value is int i) UnityEngine.PlayerPrefs.SetInt(key, i);
			else UnityEngine.PlayerPrefs.SetString(key, (string)value);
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

	public static System.Collections.Generic.List<string> Hits
	{
		get { return Host.Find("AnalyticsManager").GetComponent<GoogleAnalyticsV3>().hits; }
	}

	// Opens the level's game scene straight away, as the loading scene would.
	public static void OpenLevel(string level)
	{
		UnityEngine.PlayerPrefs.SetString("level", level);
		UnityEngine.Application.LoadLevel("GameScene");
		Host.Wait(1);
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
