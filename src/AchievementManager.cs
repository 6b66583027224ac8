/*
 * Keeps one persistent object that signs the player in to the social platform, reports achievement
 * progress and opens the achievements screen. The first Awake activates the Google Play Games
 * platform, turns on the completion banner and starts authentication; any later copy destroys
 * itself. The authentication callback sets loggedIn, loads achievements only to log how many were
 * found, and shows the main-menu achievements button. Progress reports are sent only while logged
 * in. Each report's callback stores its id in a shared static field, and a successful submission
 * of a listed id sends one analytics unlock event, guarded by a PlayerPrefs marker.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementManager : MonoBehaviour {

	/// <summary>
	/// Set just before Authenticate and cleared first thing in the callback, so login calls made
	/// while one attempt is pending return without starting another.
	/// </summary>
	private static bool isLoggingIn;

	/// <summary>
	/// Becomes true only in a successful authentication callback; reportProgress and
	/// ShowAchievements both branch on it.
	/// </summary>
	public static bool loggedIn;

	/// <summary>
	/// Static, so it outlives scene loads; only the first instance to wake keeps itself.
	/// </summary>
	private static bool created = false;

	private static string achievement;

	void Awake () {
		if (!created) {
			DontDestroyOnLoad (this.gameObject);
			created = true;
			OnStart ();
		} else {
			Destroy(this.gameObject);
		}

	}

	public static void OnStart () {

		Debug.Log ("Start achiv manager!!!!!!");
		
		// Activated before any Social call, so the Social calls below go through the Play Games
		// platform.
		GooglePlayGames.PlayGamesPlatform.Activate ();

		UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner (true);

		isLoggedIn ();

		login ();

	}



	private static bool isLoggedIn() {

		Debug.Log ("USER : " + Social.localUser);

		return loggedIn;
	}

	private static void login () {

		Debug.Log ("Logging into Gamecenter");

		// Returns early when already signed in or while an attempt is pending, so repeated taps
		// don't stack requests.
		if (loggedIn) { return; }
		if (isLoggingIn) { return; }

		isLoggingIn = true;

		Social.localUser.Authenticate (ProcessAuthentication);
	}

	private static void ProcessAuthentication (bool success) {
		isLoggingIn = false;
		if (success) {
			loggedIn = true;
			Debug.Log ("Authenticated, checking achievements");
			Social.LoadAchievements (LoadedAchievements);

			// The button is revealed here only if the main menu is showing and finished loading;
			// sign-in that completes on another screen leaves it as it was.
			if (MapView.activeScreen == "mainmenu" && MapView.loadingIsFinished) {

				MapView.achievementsButton.SetActive (true);

				if (loggedIn) {

					MapView.achievementsButton.GetComponent<Animator> ().Play ("ShowButton");
				}



			}



		} else {
			Debug.Log ("Failed to authenticate");
			loggedIn = false;
		}

		isLoggedIn ();

	}

	private static void LoadedAchievements (IAchievement[] achievements) {
		if (achievements.Length == 0)
			Debug.Log ("No Achievments found");
		else
			Debug.Log ("Got " + achievements.Length + " achievements");
	}

	public static void reportProgress (string achievementId, double progress) {
		Debug.Log("REPORTING ACHIEVEMENT : " + achievementId);

		// A report made while logged out is dropped, not queued, and it does not start a login.
		if (!loggedIn) {
			return;
		}
		// AchievementSubmitted knows which achievement it belongs to only through this single
		// field, so each report's callback sets it just before the call.
		Social.ReportProgress (achievementId, progress, success => {
			achievement = achievementId;
			AchievementSubmitted (success);
		});
	}

	private static void AchievementSubmitted (bool success) {

		// The banner setting is applied again before each submission result is handled.
		UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner (true);

		if (!success)
			Debug.LogWarning ("Failed to submit achievement");
		else {
			Debug.Log ("Submitted achievement successfull");

			//Achievement analytics
			if (achievement == "YOUR_ACHIEVEMENT_ID_01") {
				// The PlayerPrefs key marks the unlock as already logged, so reporting the same id
				// again, for example at 100 twice, sends the analytics event only once while the
				// key stays stored.
				if (!PlayerPrefs.HasKey ("AchievementYOUR_ACHIEVEMENT_ID_01")) {
					AnalyticsManager.AchievementUnlock ("Good start");
					PlayerPrefs.SetInt ("AchievementYOUR_ACHIEVEMENT_ID_01", 1);
				}
			} else if (achievement == "YOUR_ACHIEVEMENT_ID_02") {
				if (!PlayerPrefs.HasKey ("AchievementYOUR_ACHIEVEMENT_ID_02")) {
					AnalyticsManager.AchievementUnlock ("Let there be more of them!");
					PlayerPrefs.SetInt ("AchievementYOUR_ACHIEVEMENT_ID_02", 1);
				}
			} else if (achievement == "YOUR_ACHIEVEMENT_ID_03") {
				if (!PlayerPrefs.HasKey ("AchievementYOUR_ACHIEVEMENT_ID_03")) {
					AnalyticsManager.AchievementUnlock ("Brrr!");
					PlayerPrefs.SetInt ("AchievementYOUR_ACHIEVEMENT_ID_03", 1);
				}
			} else if (achievement == "YOUR_ACHIEVEMENT_ID_04") {
				if (!PlayerPrefs.HasKey ("AchievementYOUR_ACHIEVEMENT_ID_04")) {
					AnalyticsManager.AchievementUnlock ("Where is my fridge?");
					PlayerPrefs.SetInt ("AchievementYOUR_ACHIEVEMENT_ID_04", 1);
				}
			} else if (achievement == "YOUR_ACHIEVEMENT_ID_05") {
				if (!PlayerPrefs.HasKey ("AchievementYOUR_ACHIEVEMENT_ID_05")) {
					AnalyticsManager.AchievementUnlock ("It was a long and strange journey");
					PlayerPrefs.SetInt ("AchievementYOUR_ACHIEVEMENT_ID_05", 1);
				}
			} else if (achievement == "YOUR_ACHIEVEMENT_ID_06") {
				if (!PlayerPrefs.HasKey ("AchievementYOUR_ACHIEVEMENT_ID_06")) {
					AnalyticsManager.AchievementUnlock ("Make a wish");
					PlayerPrefs.SetInt ("AchievementYOUR_ACHIEVEMENT_ID_06", 1);
				}
			} else if (achievement == "YOUR_ACHIEVEMENT_ID_07") {
				if (!PlayerPrefs.HasKey ("AchievementYOUR_ACHIEVEMENT_ID_07")) {
					AnalyticsManager.AchievementUnlock ("Star shower");
					PlayerPrefs.SetInt ("AchievementYOUR_ACHIEVEMENT_ID_07", 1);
				}
			} else if (achievement == "YOUR_ACHIEVEMENT_ID_08") {
				if (!PlayerPrefs.HasKey ("AchievementYOUR_ACHIEVEMENT_ID_08")) {
					AnalyticsManager.AchievementUnlock ("Shine");
					PlayerPrefs.SetInt ("AchievementYOUR_ACHIEVEMENT_ID_08", 1);
				}
			} else if (achievement == "YOUR_ACHIEVEMENT_ID_09") {
				if (!PlayerPrefs.HasKey ("AchievementYOUR_ACHIEVEMENT_ID_09")) {
					AnalyticsManager.AchievementUnlock ("Switchman");
					PlayerPrefs.SetInt ("AchievementYOUR_ACHIEVEMENT_ID_09", 1);
				}
			} else if (achievement == "YOUR_ACHIEVEMENT_ID_10") {
				if (!PlayerPrefs.HasKey ("AchievementYOUR_ACHIEVEMENT_ID_10")) {
					AnalyticsManager.AchievementUnlock ("Ghostbuster");
					PlayerPrefs.SetInt ("AchievementYOUR_ACHIEVEMENT_ID_10", 1);
				}
			}
		}
	}

	public static void ShowAchievements () {
		if (loggedIn) {
			Social.ShowAchievementsUI ();
			Debug.Log ("Show achiements");
		} else {
			
			// Only starts sign-in; the achievements UI does not open when sign-in succeeds, so the
			// player has to tap again.
			login ();
		}

	}

}
