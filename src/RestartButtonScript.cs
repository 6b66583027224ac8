using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RestartButtonScript : MonoBehaviour {

	//This script restart the game level

	public void RestartLevel() {

		StartCoroutine ("RestartLevelCoroutine");

	}

	//Level restart animations are playing, restart script executes after that
	IEnumerator RestartLevelCoroutine() {

		// A restart from the fail menu is not counted for analytics or the ad counter.
		if (!BoardManager.failMenu.GetComponent<Canvas> ().enabled) { //If the level wasn't failed before

			// The counter only grows once some other code has created the key.
			if (PlayerPrefs.HasKey ("adcounter")) {
				PlayerPrefs.SetInt ("adcounter", PlayerPrefs.GetInt ("adcounter") + 1);
			}

			// This is the percent of level time used, in integer division. Example:
			// levelCommonTime 60 and myTimer 45 give (60-45)*100/60 = 25. A levelCommonTime of 0
			// throws DivideByZeroException.
			AnalyticsManager.LevelRestart (GameManager.levelNumber, (BoardManager.levelCommonTime - (int)GameManager.myTimer) * 100 / BoardManager.levelCommonTime);
			Debug.Log ("ANALYTICS TIME:   " + ((BoardManager.levelCommonTime - (int)GameManager.myTimer) * 100 / BoardManager.levelCommonTime));

		}
			
		//Play sound
		GameManager.soundManager.GetComponent<SoundManager>().PlayButton();

		//Get menu holders that will be destroyed after run this script
		GameObject oldPauseMenu = BoardManager.pauseMenu.gameObject;
		GameObject oldCompleteMenu = BoardManager.completeMenu.gameObject;
		GameObject oldFailMenu = BoardManager.failMenu.gameObject;

		//Play loading animation
		GameManager.loadingScreenshot.GetComponent<Canvas>().enabled = true;

		GameManager.loadingScreenshot.GetComponent<Animator> ().Play ("LoadingScreenshotBackgroundOnlyShow");
		do {
			yield return null;
		} while (!GameManager.loadingScreenshot.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("LoadingScreenshotBackgroundOnlyShow"));

		//Wait for animation
		float time = GameManager.loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
		// Waiting on real time instead of WaitForSeconds still works while Time.timeScale is 0
		// from pause, because it is reset to 1 only below.
		float start = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup<start+time) {
			yield return null;
		}

		
		//Destroy old boardholder and time
		Destroy (BoardManager.boardHolder.gameObject);
		Destroy (BoardManager.timeLine.gameObject);

		//Destroy old level setup
		BoardManager.pauseMenu.GetComponent<Canvas>().enabled = false;
		oldFailMenu.GetComponent<Canvas>().enabled = false;
		BoardManager.failMenu.GetComponent<Canvas>().enabled = false;

		//If the game died on the last board of the level, we need decrement level number to do the correct restart
		if (BoardManager.completeMenu.GetComponent<Canvas> ().enabled) {
			Debug.Log ("FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF");
			GameManager.levelNumber = (int.Parse(GameManager.levelNumber) - 1).ToString();
		}
		oldCompleteMenu.GetComponent<Canvas>().enabled = false;


		//Do restart
		GameManager.RestartLevel();

		//Restore time
		Time.timeScale = 1;
		// Time and the pause state are restored only after the new level is built, so nothing
		// moves during the fade.
		PauseButtonScript.state = 1;


		//Play ending loading animation
		GameManager.loadingScreenshot.GetComponent<Animator> ().Play ("LoadingScreenshotBackgroundOnlyHide");
		do {
			yield return null;
		} while (!GameManager.loadingScreenshot.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("LoadingScreenshotBackgroundOnlyHide"));

		//Wait for it
		float time2 = GameManager.loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
		float start2 = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup<start2+time2) {
			yield return null;
		}

		GameManager.loadingScreenshot.GetComponent<Canvas>().enabled = false;

		GameManager.gameIsPaused = false;
		BoardManager.swipeEnable = true;

		//Play sound
		GameManager.soundManager.GetComponent<SoundManager>().MusicOn();


		//Destroy old menu holders
		Destroy (oldPauseMenu);
		// These destroy the holders captured before GameManager.RestartLevel, after the fade has
		// hidden them.
		Destroy (oldCompleteMenu);
		Destroy (oldFailMenu);

	}

}
