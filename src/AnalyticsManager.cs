/*
 * Keeps one persistent object whose GoogleAnalyticsV3 component is stored in a static field, so
 * the static methods can send events from any scene. Awake also registers OnLog, which forwards
 * Unity errors and exceptions, prefixed with the loaded level name, as analytics exceptions. Level
 * methods parse the level string as an integer and zero-pad it below 10: "7" becomes "Level 07",
 * while "12" stays "Level 12". A non-numeric level string makes int.Parse throw. Every static
 * method assumes Awake has already set the component.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour {

	private static bool created = false;

	/// <summary>
	/// Stays null until the first instance wakes; the static event methods dereference it directly.
	/// </summary>
	private static GoogleAnalyticsV3 googleAnalytics = null;

	// Use this for initialization
	void Start () {
		
	}

	void Awake () {
		if(!created) {
			DontDestroyOnLoad(this.gameObject);
			googleAnalytics = this.GetComponent<GoogleAnalyticsV3>();
			// Registered once by the surviving instance, so each log message is forwarded once.
			Application.RegisterLogCallback(OnLog);
			created = true;
		} else {
			Destroy(this.gameObject);
		}
	}

	/**
	 * Log any Unity error to this GoogleAnalytics so 
	 * we can be sure to see the errors in production builds.
	 * We log the errors as "Exception"s.
	 * 
	 * Getting the app version right isn't really necessary. 
	 * It just makes it easier to see that the crashes 
	 * are from the latest build.
	 */
	void OnLog(string condition, string stackTrace, LogType type) {
		// Only Error and Exception are sent, with different second arguments; plain logs, asserts
		// and warnings are ignored.
		switch (type) {
		case LogType.Log:
			break;
		case LogType.Error:
			googleAnalytics.LogException(Application.loadedLevelName+" | "+condition+" | "+stackTrace,true);
			break;
		case LogType.Exception:
			googleAnalytics.LogException(Application.loadedLevelName+" | "+condition+" | "+stackTrace,false);
			break;
		case LogType.Assert:
			break;
		case LogType.Warning:
			break;
		}
	} 

	public static void LevelComplete(string level, int percent) {

		if (int.Parse (level) < 10) {
			googleAnalytics.LogEvent("Level complete", "Level 0" + level, "Time spent percent", percent);
		} else {
			googleAnalytics.LogEvent("Level complete", "Level " + level, "Time spent percent", percent);
		}

	}

	public static void LevelRestart(string level, int percent) {

		if (int.Parse (level) < 10) {
			googleAnalytics.LogEvent("Level restart", "Level 0" + level, "Time spent percent", percent);
		} else {
			googleAnalytics.LogEvent("Level restart", "Level " + level, "Time spent percent", percent);
		}

	}

	public static void LevelFail(string level) {

		if (int.Parse (level) < 10) {
			googleAnalytics.LogEvent (new EventHitBuilder()
				.SetEventCategory("Level fail")
				.SetEventAction("Level 0" + level));
		} else {
			googleAnalytics.LogEvent (new EventHitBuilder()
				.SetEventCategory("Level fail")
				.SetEventAction("Level " + level));
		}
			

	}
		
	public static void BlockProgress(string type, int stars) {

		// The stars count is sent as the event value under the label "Stars lacks".
		googleAnalytics.LogEvent("Block progress", type, "Stars lacks", stars);

	}

	//Reward
	public static void RewardVideoView() {

		googleAnalytics.LogEvent (new EventHitBuilder()
			.SetEventCategory("Reward video")
			.SetEventAction("Viewed"));

	}

	//Language
	public static void ChangeLanguage(string language) {

		googleAnalytics.LogEvent (new EventHitBuilder()
			.SetEventCategory("Language change")
			.SetEventAction(language));

	}

	//Achievement
	public static void AchievementUnlock(string achievement) {

		googleAnalytics.LogEvent (new EventHitBuilder()
			.SetEventCategory("Achievement unlock")
			.SetEventAction(achievement));

	}
		
	//Soical rate
	public static void LikeGame(string voice) {

		googleAnalytics.LogEvent (new EventHitBuilder()
			.SetEventCategory("Like the game?")
			.SetEventAction(voice));

	}

	//Camera zoom
	public static void CameraZoom() {

		googleAnalytics.LogEvent (new EventHitBuilder()
			.SetEventCategory("Camera zoom")
			.SetEventAction("Zoom"));

	}

}
