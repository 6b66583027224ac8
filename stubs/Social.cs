// Stand-in for the sign-in and achievements services (Unity's Social API, Game Center, Google Play Games): a local player who signs in at once.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		private static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public static ILocalUser localUser = new LocalUser();

		// Keeps the progress per id and answers true.
		public static void ReportProgress(string achievementID, double progressValue, Action<bool> callback)
		{
			progress[achievementID] = progressValue;
			Engine.Callback(() => callback(true));
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			List<IAchievement> list = new List<IAchievement>();
			foreach (KeyValuePair<string, double> p in progress) list.Add(new Achievement { id = p.Key, percentCompleted = p.Value });
			Engine.Callback(() => callback(list.ToArray()));
		}

		public static void ShowAchievementsUI()
		{
			Console.WriteLine("[achievements] " + progress.Count + " reported");
			foreach (KeyValuePair<string, double> p in progress) Console.WriteLine("[achievements] " + p.Key + " " + p.Value + "%");
		}

		private class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				Engine.Callback(() => callback(true));
			}

			public override string ToString() { return "local player"; }
		}

		private class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		/// <summary>
		/// Empty here; Game Center's version sets whether its completion banner appears.
		/// </summary>
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		/// <summary>
		/// Only returns a new instance; the plugin's Activate also makes Play Games the active
		/// Social platform.
		/// </summary>
		public static PlayGamesPlatform Activate() { return new PlayGamesPlatform(); }
	}
}
