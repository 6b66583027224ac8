/*
 * Shows the level-failed menu: Awake caches its child objects in static fields and picks a fail
 * image by level range, and the static ShowMenu, which needs Awake to have run, counts the
 * failure, quiets music, shows the rewarded-ad timer only if one of three ad providers is ready,
 * then enables the canvas and starts the animations.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FailMenu : MonoBehaviour {
	public static FailMenu instance;

	public static Sprite imageSprite = null;

	public static GameObject
		failText, background, image, timer, timerText;

	private static bool adsAvailable;

	// Use this for initialization
	void Awake () {
		instance = this;
		background = transform.Find ("Rectangle").gameObject;
		failText = transform.Find ("FailText").gameObject;
		image = transform.Find ("Image").gameObject;
		timer = transform.Find ("Timer").gameObject;
		timerText = transform.Find ("TimerText").gameObject;

		// Pick the fail image matching the level's setting
		if (int.Parse (GameManager.levelNumber) < BoardManager.firstSnowLevel) {
			// Grass below firstSnowLevel, snow from there up to firstSandLevel, sand beyond;
			// int.Parse throws if levelNumber is not numeric.
			image.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Events/FailedGrass");
		} else if (int.Parse (GameManager.levelNumber) < BoardManager.firstSandLevel) {
			image.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Events/FailedSnow");
		} else {
			image.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Events/FailedSand");
		}
	}
	
	public static void ShowMenu(){
		// Report achievements progress
		if(PlayerPrefs.HasKey("failCount")){
			// The first fail stores 1 and later ones add one, so the achievement is reported on
			// the 30th fail and on every fail after it.
			int failCount = PlayerPrefs.GetInt ("failCount")+1;
			PlayerPrefs.SetInt ("failCount",failCount);
			// Failure achievement
			if(PlayerPrefs.GetInt("failCount") >= 30) AchievementManager.reportProgress ("YOUR_FAIL_30_ACHIEVEMENT_ID", 100.0);
		}else{
			PlayerPrefs.SetInt ("failCount",1);
		}
		Debug.Log ("Fail count: "+PlayerPrefs.GetInt("failCount"));

		GameManager.soundManager.GetComponent<SoundManager>().MusicQuiet ();

		// Check if there is an ad ready to be played
		if (AdManager.AdColonyStatusReward ()) {
			adsAvailable = true;
		}
		if(Vungle.isAdvertAvailable()){
			adsAvailable = true;
		}
		if(AdManager.UnityAdStatusReward()){
			adsAvailable = true;
		}

		//If ad was available, enable the rewarded ad timer
		if (adsAvailable) {
			timer.SetActive(true);
			timerText.SetActive(true);
		}else{
			timer.SetActive(false);
			timerText.SetActive(false);
		}

		instance.GetComponent<Canvas>().enabled = true;
		// The static flag outlives this call, so it is reset for the next one.
		adsAvailable = false;
		instance.StartCoroutine ("ShowMenuCoroutine");
	}

	private IEnumerator ShowMenuCoroutine(){
		background.GetComponent<Animator> ().Play ("BigLogoPanelShow");
		image.GetComponent<Animator> ().Play ("FailMenuImageShow");

		failText.GetComponent<CompleteTextScript> ().ShowText();
		// With no yield, the whole body runs at once when the method is invoked.
		return null;
	}
}
