using UnityEngine;
using System.Collections;

/// <summary>
/// Comics scene: shows the comic asked for from the map, or else the one due before the level,
/// frame by frame, and marks it seen.
/// </summary>
public class ComicsScript : MonoBehaviour {

	private int comicsNumber;
	private bool fromMap;
	private GameObject comics;

	void Start () {
		// The key is one-shot, so a later comic before a level is not taken for a replay.
		if (PlayerPrefs.HasKey ("ShowComicsFromMap")) {
			comicsNumber = PlayerPrefs.GetInt ("ShowComicsFromMap");
			PlayerPrefs.DeleteKey ("ShowComicsFromMap");
			fromMap = true;
		} else {
			int level = int.Parse (GameManager.levelNumber);
			if (level == GameManager.comics1Level) {
				comicsNumber = 1;
			} else if (level == GameManager.comics2Level) {
				comicsNumber = 2;
			} else if (level == GameManager.comics3Level) {
				comicsNumber = 3;
			} else if (level == GameManager.comics4Level) {
				comicsNumber = 4;
			} else if (level == GameManager.comics5Level) {
				comicsNumber = 5;
			}
		}

		PlayerPrefs.SetInt ("comics" + comicsNumber + "shown", 1);
		comics = transform.Find ("Comics" + comicsNumber).gameObject;
		comics.SetActive (true);
		BlackBackgroundScript.instance.Show ();
		StartCoroutine ("ShowFrames");
	}

	IEnumerator ShowFrames () {
		for (int i = 0; i < comics.transform.childCount; i++) {
			comics.transform.GetChild (i).gameObject.SetActive (true);
			GameManager.soundManager.GetComponent<SoundManager> ().PlayComicsFrame ();
			yield return new WaitForSeconds (1);
		}
	}

	// A tap while frames remain plays the rest fivefold fast.
	void OnMouseUp () {
		if (!comics.transform.GetChild (comics.transform.childCount - 1).gameObject.activeSelf) {
			SkipAnimationScript.SkipAnimation ();
		}
	}

	public void ClickContinue () {
		GameManager.soundManager.GetComponent<SoundManager> ().PlayButton ();
		BlackBackgroundScript.instance.Hide ();
		// A skip leaves timeScale at 5, and it outlives the scene.
		Time.timeScale = 1;

		if (fromMap) {
			PlayerPrefs.SetInt ("ToMapFromGame", 1);
			PlayerPrefs.SetString ("LoadingScene", "MapScene");
		} else {
			PlayerPrefs.SetString ("LoadingScene", "GameScene");
		}
		Application.LoadLevel ("LoadingScene");
	}

}
