/*
 * After a 0.01-second wait, reads and deletes the one-shot LoadingScene preference (falling back
 * to MapScene), unloads unused assets, then loads that scene asynchronously.
 */
using UnityEngine;
using System.Collections;

public class LoadScene : MonoBehaviour {

	private bool startedLoading;
	private string loadingScene;

	// Use this for initialization
	void Start () {
		StartCoroutine ("LoadingScene");
	}

	IEnumerator LoadingScene() {
		yield return new WaitForSeconds(0.01f);
		if (PlayerPrefs.HasKey ("LoadingScene")) {
			loadingScene = PlayerPrefs.GetString ("LoadingScene");
			PlayerPrefs.DeleteKey ("LoadingScene");
		} else {
			loadingScene = "MapScene";
		}
		Resources.UnloadUnusedAssets ();
		AsyncOperation async = Application.LoadLevelAsync (loadingScene);

	}
}
