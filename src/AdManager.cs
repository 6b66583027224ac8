/*
 * Keeps one persistent object that sets up three video ad networks and shows a rewarded ad from
 * whichever is ready. ShowRewardAd collects the ready networks, picks one by a fixed priority,
 * turns the music off and logs the view. Each network's finish callback hides the "LockScreen"
 * canvas and, on a completed view, calls GetReward. GetReward stores a time factor, sets the
 * static flags and plays the reward animation on the open menu. Initialize has to run first,
 * because the static show methods use the zone ID and show options it fills in.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour {

	private string vungleAndroidID = "VUNGLE_ANDROID_APP_ID";
	private string vungleIosID = "VUNGLE_IOS_APP_ID";
	private string vungleWindowsID = "VUNGLE_WINDOWS_APP_ID";
	private static string adColonyZoneID;
	private static string unityAdGameId;
	private static ShowOptions optionsUnityAds;
	public static bool rewarded;
	public static bool setDoubleTime;
	int showedAd = 1;

    /// <summary>
    /// Seeds "adcounter" with 0 only on first launch. The first instance survives scene loads and
    /// any later copy destroys itself, so the ad callbacks are registered once.
    /// </summary>
    void Awake() {
        if(!PlayerPrefs.HasKey("adcounter")) {
            PlayerPrefs.SetInt("adcounter", 0);
        }
        if (!created) {
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }
        else {
            Destroy(this.gameObject);
        }
    }
    static bool created = false;
    
	// Use this for initialization
	void Start () {
		
		Initialize();
	
	}
	
	public void Initialize () {
	
		optionsUnityAds = new ShowOptions();
		optionsUnityAds.resultCallback = UnityAdsCallbackHandler;
		Vungle.init(vungleAndroidID, vungleIosID, vungleWindowsID);
		unityAdGameId = "UNITY_ADS_GAME_ID";
		adColonyZoneID = "ADCOLONY_ZONE_ID";
		AdColony.Configure("version:1.0,store:google", "ADCOLONY_APP_ID", new string[] { adColonyZoneID });
		
		Advertisement.Initialize(unityAdGameId);
		
        // Only a completed Vungle view earns the reward. A partial view just unlocks the screen.
        Vungle.onAdFinishedEvent += (args) => {
            if (args.IsCompletedView) {
                VungleCallbackHandler();
            } else {
                VungleCallbackHandlerWithoutReward();
            }
        };
		
		AdColony.OnVideoFinished = AdColonyCallbackHandler;
	}

	public static void ShowRewardAd () {

		// These are priority codes, and the lowest number in the list wins after sorting, whatever
		// order the checks run in. For example, if AdColony (3) and Vungle (2) are ready, [3, 2]
		// sorts to [2, 3] and Vungle plays.
		int unity = 1;
		int vungle = 2;
		int adColony = 3;

		List <int> readyAds = new List <int> ();
	 
		if(AdColony.IsVideoAvailable(adColonyZoneID)) {
			readyAds.Add (adColony);
		}
	 
		if(Advertisement.IsReady()) {
			readyAds.Add (unity);
		}
			
		if(Vungle.isAdvertAvailable()) {
			readyAds.Add (vungle);
		}

		// When no network is ready, nothing happens: the music stays on and no view is logged.
		if(readyAds.Count > 0){
			
			GameManager.soundManager.GetComponent<SoundManager>().MusicOff();
			
			readyAds.Sort();
			int priority = readyAds[0];
			
			if(priority == adColony) {
				AdColonyShowReward();
			} else if (priority == vungle){
				VungleShowReward();
			} else if (priority == unity){
				Advertisement.Show(optionsUnityAds);
			}
			
			AnalyticsManager.RewardVideoView();
			
			readyAds.Clear();
		}
	}
	
	public static bool UnityAdStatusReward () {
		if (Advertisement.IsReady()) {
			return true;
		}
		return false;
	}
	
	public static void UnityAdShow () {
		if (Advertisement.IsReady()) {
			Advertisement.Show();
		}
	}

	public static void VungleShow () {
		if(Vungle.isAdvertAvailable()) {
			Vungle.playAd(false, string.Empty, 6);
		}
	}
	
	public static void VungleShowReward () {
		if(Vungle.isAdvertAvailable()) {
			// Passes "incentivized" as an option so this play is treated as a rewarded view.
			Dictionary<string, object> options = new Dictionary<string, object>();
			options.Add("incentivized", true);
			Vungle.playAdWithOptions(options);
		}
	}
	
	public static bool AdColonyStatusReward () {
		if(AdColony.IsVideoAvailable(adColonyZoneID)) {
			return true;
		}
		return false;
	}
	
	public static void AdColonyShowReward () {
		if(AdColony.IsVideoAvailable(adColonyZoneID)) {
			Debug.Log("Play AdColony Video");
			AdColony.ShowVideoAd(adColonyZoneID);
		}
		else {
			Debug.Log("Video Not Available");
		}
	}
	
	/// <summary>
	/// Every result unlocks the screen, but only Finished grants the reward. This needs a
	/// "LockScreen" object with a Canvas in the active scene.
	/// </summary>
	void UnityAdsCallbackHandler(ShowResult result) {
		switch(result)
		{
			case ShowResult.Finished:
				GameObject.Find("LockScreen").GetComponent<Canvas>().enabled = false;
				GetReward();
				break;
			case ShowResult.Skipped:
				GameObject.Find("LockScreen").GetComponent<Canvas>().enabled = false;
				break;
			case ShowResult.Failed:
			 GameObject.Find("LockScreen").GetComponent<Canvas>().enabled = false;
				break;
		}
	}
	
	void VungleCallbackHandler () {
		GameObject.Find("LockScreen").GetComponent<Canvas>().enabled = false;
		GetReward();
	}
	
	void VungleCallbackHandlerWithoutReward () {
		GameObject.Find("LockScreen").GetComponent<Canvas>().enabled = false;
	}
	
	void AdColonyCallbackHandler (bool ad_was_shown) {
		GameObject.Find("LockScreen").GetComponent<Canvas>().enabled = false;
		if (ad_was_shown) {
			GetReward();
		}
	}
	
	/// <summary>
	/// Saves timeFactor 2 and raises both static flags for other code to read. Menus are checked in
	/// the order fail, pause, complete, and only the first enabled one swaps its timer text for the
	/// "Rewarded" animation. If none is enabled, only the flags and the saved value change.
	/// </summary>
	public static void GetReward () {
		PlayerPrefs.SetInt("timeFactor", 2);
		rewarded = true;
		setDoubleTime = true;
		
		if (BoardManager.failMenu.GetComponent<Canvas>().enabled) {
			FailMenu.timerText.SetActive(false);
			FailMenu.timer.GetComponent<Animator>().Play("Rewarded");
		}
		else if (BoardManager.pauseMenu.GetComponent<Canvas>().enabled) {
			BoardManager.pauseMenu.transform.Find("TimerText").gameObject.SetActive(false);
			BoardManager.pauseMenu.transform.Find("Timer").gameObject.GetComponent<Animator>().Play("Rewarded");
		}
		else if (BoardManager.completeMenu.GetComponent<Canvas>().enabled) {
			BoardManager.completeMenu.transform.Find("TimerText").gameObject.SetActive(false);
			BoardManager.completeMenu.transform.Find("Timer").gameObject.GetComponent<Animator>().Play("Rewarded");
		}
	}

}
