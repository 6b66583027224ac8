using UnityEngine;
using System.Collections;

public class CompleteMenu : MonoBehaviour {
	public static CompleteMenu instance;

	public static GameObject blackFullscreen;

	public static GameObject
		completeText, star1, star2, star3, timer, timerText;

	public static int levelResult = 0;

	private static bool adsAvailable;

	// Use this for initialization
	void Awake () {
		// ShowMenu relies on this object having woken first, since every static reference is set
		// here.
		instance = this;
		blackFullscreen = GameObject.Find ("BlackFullscreen");
		completeText = transform.Find ("CompleteText").gameObject;
		star1 = transform.Find ("Star1").gameObject;
		star2 = transform.Find ("Star2").gameObject;
		star3 = transform.Find ("Star3").gameObject;
		timer = transform.Find ("Timer").gameObject;
		timerText = transform.Find ("TimerText").gameObject;
	}

	public static void ShowMenu(){
		// Stars by the time left: gold time or more gives 3, bronze time or more 2, else 1
		if (GameManager.myTimer >= BoardManager.levelGoldTime) {
			levelResult = 3;
		} else if (GameManager.myTimer >= BoardManager.levelBronzeTime) {
			levelResult = 2;
		} else {
			levelResult = 1;
		}
		GameManager.levelResult = levelResult;

		// levelNumber has already moved on to the next level, so the result belongs to the one before it.
		string finishedLevel = (int.Parse (GameManager.levelNumber) - 1).ToString ();
		if (PlayerPrefs.GetInt ("level" + finishedLevel + "result") < levelResult) {
			PlayerPrefs.SetInt ("level" + finishedLevel + "result", levelResult);
		}

		// Check if there is an ad ready to be played
		if (PlayerPrefs.GetInt ("timeFactor") == 1) {
			if (AdManager.AdColonyStatusReward ()) {
				adsAvailable = true;
			}
			if (Vungle.isAdvertAvailable ()) {
				adsAvailable = true;
			}
			if (AdManager.UnityAdStatusReward ()) {
				adsAvailable = true;
			}
		}

		//If ad was available, enable the rewarded ad timer
		timer.SetActive (adsAvailable);
		timerText.SetActive (adsAvailable);

		instance.GetComponent<Canvas>().enabled = true;
		adsAvailable = false;
		instance.StartCoroutine ("ShowMenuCoroutine");
	}

	private IEnumerator ShowMenuCoroutine(){
		completeText.GetComponent<CompleteTextScript> ().ShowText ();

		// The stars light up one after another
		GameObject[] stars = { star1, star2, star3 };
		for (int i = 0; i < levelResult; i++) {
			stars [i].GetComponent<Animator> ().Play ("CompleteStarOn");
			if (i == 0) {
				GameManager.soundManager.GetComponent<SoundManager> ().PlayStar1 ();
			} else if (i == 1) {
				GameManager.soundManager.GetComponent<SoundManager> ().PlayStar2 ();
			} else {
				GameManager.soundManager.GetComponent<SoundManager> ().PlayStar3 ();
			}
			do {
				yield return null;
			} while (!stars [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("CompleteStarOn"));
			yield return new WaitForSeconds (stars [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length);
		}
	}
}
