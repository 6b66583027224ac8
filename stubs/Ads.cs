// Stand-in for the ad networks (Unity Ads, Vungle, AdColony). Unity Ads is ready once initialized and
// its Show answers Finished at once; Vungle and AdColony have an ad only when a test gives them one.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		private static bool initialized;

		/// <summary>
		/// The game id is ignored here; Unity Ads uses it to reach that game's ads.
		/// </summary>
		public static void Initialize(string gameId) { initialized = true; }

		public static bool IsReady() { return initialized; }

		public static void Show() { Show(null); }

		public static void Show(ShowOptions options)
		{
			Console.WriteLine("[ad] unity ads video");
			if (options != null && options.resultCallback != null) Engine.Callback(() => options.resultCallback(ShowResult.Finished));
		}
	}
}

public class AdFinishedEventArgs
{
	public bool IsCompletedView;
}

public static class Vungle
{
	public static bool adAvailable;

	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

	public static void init(string androidAppId, string iosAppId, string windowsAppId) { }

	public static bool isAdvertAvailable() { return adAvailable; }

	public static void playAd(bool incentivized, string user, int orientation) { Play(); }

	public static void playAdWithOptions(Dictionary<string, object> options) { Play(); }

	private static void Play()
	{
		Console.WriteLine("[ad] vungle video");
		adAvailable = false;
		if (onAdFinishedEvent != null) Engine.Callback(() => onAdFinishedEvent(new AdFinishedEventArgs { IsCompletedView = true }));
	}
}

public static class AdColony
{
	public delegate void VideoFinishedDelegate(bool ad_was_shown);

	public static bool videoAvailable;
	public static VideoFinishedDelegate OnVideoFinished;

	public static void Configure(string appVersion, string appId, string[] zoneIds) { }

	/// <summary>
	/// The zone id is ignored here: one flag answers for every zone, while AdColony reports
	/// availability per zone.
	/// </summary>
	public static bool IsVideoAvailable(string zoneId) { return videoAvailable; }

	public static void ShowVideoAd(string zoneId)
	{
		Console.WriteLine("[ad] adcolony video");
		videoAvailable = false;
		if (OnVideoFinished != null) Engine.Callback(() => OnVideoFinished(true));
	}
}
