using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PointScript : MonoBehaviour {

	//This script provides level selection implementation through map points

	private Animator animatorController;

	public string levelNumber; //Level number displayed on the point
	public bool isActivePoint; //Is point clickable

	/// <summary>
	/// This default is kept when no progress is saved, so level 1 is open on a fresh start.
	/// </summary>
	private string playerProgress = "1"; //Player reached level (actually index at game) store
	private bool activeTouch = true;

	private bool clicked;

	//Log level launch event
	public void LoadLevel() {
		Debug.Log("POINT CLICK");
	}

	//Check if point is active, if it's above player progress then close it
	void Awake () {

		animatorController = GetComponent<Animator> ();

		if (PlayerPrefs.HasKey ("playerProgress")) {
			playerProgress = PlayerPrefs.GetString ("playerProgress");
			Debug.Log ("playerProgress: " + playerProgress);
		}

		// levelNumber must be an integer string set on the object, otherwise int.Parse throws here
		// and later in OnMouseUp.
		if (int.Parse (levelNumber) <= int.Parse(playerProgress)) { //When level is below progress
			isActivePoint = true;
			gameObject.SetActive (true);
		} else { //When level is above progress
			isActivePoint = false;
			gameObject.SetActive (false);
		}

		//When blocked by stars count
		if (int.Parse (playerProgress) == PlayerPrefs.GetInt ("blockProgress1level") && int.Parse (playerProgress) == int.Parse (levelNumber) &&
			PlayerPrefs.GetInt ("playerStars") < PlayerPrefs.GetInt ("blockProgress1stars")) {
			// Only the point exactly at the current progress is hidden, and only while the
			// player's stars are below the stored threshold. Missing keys read as 0.
			isActivePoint = false;
			gameObject.SetActive (false);
		}

		if (int.Parse (playerProgress) == PlayerPrefs.GetInt ("blockProgress2level") && int.Parse (playerProgress) == int.Parse (levelNumber) &&
			PlayerPrefs.GetInt ("playerStars") < PlayerPrefs.GetInt ("blockProgress2stars")) {
			isActivePoint = false;
			gameObject.SetActive (false);
		}

	}

	void Update () {

	}
		
	//On point down
	void OnMouseDown () {

		// The clicked flag pairs this press with the release on the same point. A release that
		// started elsewhere launches nothing.
		if (MapView.activeScreen == "map" && isActivePoint) {

			MapView.pointClicked = true;

			clicked = true;

			// The animator is paused while the grey press tint shows. Release or exit turns it
			// back on and resets the colour.
			GetComponent<Animator> ().enabled = false;
			GetComponent<SpriteRenderer> ().color = new Color (0.75f, 0.75f, 0.75f);

		}

	}

	//On point up
	void OnMouseUp () {

		// Releasing at the end of a map drag resets the tint but does not launch the level.
		if (isActivePoint && MapView.activeScreen == "map" && !MapView.drag) {

			GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f);
			GetComponent<Animator> ().enabled = true;

			if (clicked && activeTouch) {

				// activeTouch is never set back to true in this script, so a point starts at most
				// one scene load. This stops a double tap from running two loaders.
				activeTouch = false;

				MapView.pointClicked = false;

				//Play Sound
				GameManager.soundManager.GetComponent<SoundManager>().PlayButton();
				GameManager.soundManager.GetComponent<SoundManager>().MusicOffFast ();

				// A comic is played only for the configured levels whose "shown" key is still
				// missing. That key is not set here.
				if ((int.Parse(levelNumber) == GameManager.comics1Level && !PlayerPrefs.HasKey("comics1shown")) ||
					(int.Parse(levelNumber) == GameManager.comics2Level && !PlayerPrefs.HasKey("comics2shown")) ||
				 	(int.Parse(levelNumber) == GameManager.comics3Level && !PlayerPrefs.HasKey("comics3shown")) ||
				 	(int.Parse (levelNumber) == GameManager.comics4Level && !PlayerPrefs.HasKey ("comics4shown")) ||
				 	(int.Parse (levelNumber) == GameManager.comics5Level && !PlayerPrefs.HasKey ("comics5shown"))    ) {
					StartCoroutine ("LoadComicsScene");
				} else {
					StartCoroutine ("LoadGameScene");
				}
			
			}

			clicked = false;

			GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f);
			GetComponent<Animator> ().enabled = true;

		}

	}
		
	IEnumerator LoadComicsScene() {

		MapView.blackFullscreen.GetComponent<Canvas>().enabled = true;

		MapView.blackFullscreen.GetComponent<Animator> ().Play ("BlackFullscreenHide"); //Play fadeout animation

		// Play takes effect on a later frame, so the loop waits until the state is current before
		// reading its length.
		do {
			yield return null;
		} while (!MapView.blackFullscreen.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("BlackFullscreenHide"));

		//Wait to animation complete
		yield return new WaitForSeconds (MapView.blackFullscreen.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length);

		// Zoom and level are saved before the scene change so the next scene can read them.
		PlayerPrefs.SetFloat ("camerazoom", Camera.main.orthographicSize);
		PlayerPrefs.SetString ("level", levelNumber); //Save level name
		Application.LoadLevel("ComicsScene"); //Load comics scene
	}

	IEnumerator LoadGameScene() {

		MapView.loadingScreenshot.GetComponent<Canvas>().enabled = true;

		MapView.loadingScreenshot.GetComponent<Animator> ().Play ("LoadingScreenshotShow"); //Play fadeout animation

		do {
			yield return null;
		} while (!MapView.loadingScreenshot.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("LoadingScreenshotShow"));

		//Wait to animation complete
		yield return new WaitForSeconds (MapView.loadingScreenshot.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length);

		PlayerPrefs.SetFloat ("camerazoom", Camera.main.orthographicSize);
		PlayerPrefs.SetString ("level", levelNumber); //Save level name
		PlayerPrefs.SetString ("LoadingScene", "GameScene");
		Application.LoadLevel("LoadingScene");
	}

	//Cancel level launch event
	void OnMouseExit () {

		// Sliding off the point cancels the press, so a later release on it cannot launch.
		if (isActivePoint && MapView.activeScreen == "map") {

			MapView.pointClicked = false;

			GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f);
			GetComponent<Animator> ().enabled = true;

			clicked = false;

		}

	}

}
