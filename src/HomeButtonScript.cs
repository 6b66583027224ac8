using UnityEngine;
using System.Collections;

public class HomeButtonScript : MonoBehaviour
{
    public void OnClick()
    {
		GameManager.soundManager.GetComponent<SoundManager>().PlayButton();
		
		StartCoroutine("ToMapCoroutine");
	}
	
	IEnumerator ToMapCoroutine()
	{
		// MapView opens on the map screen, not on the main menu.
		PlayerPrefs.SetInt("ToMapFromGame", 1);
		
		GameManager.loadingScreenshot.GetComponent<Canvas>().enabled = true;
		GameManager.loadingScreenshot.GetComponent<Animator>().Play("LoadingScreenshotShow");
		do
		{
			yield return null;
		} while (!GameManager.loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("LoadingScreenshotShow"));
		
		// Real time, so the wait ends while Time.timeScale is still 0 from the pause menu.
		float time = GameManager.loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time)
		{
			yield return null;
		}
		
		// Time and the pause state are put back only now, since both are static and outlive the scene.
		Time.timeScale = 1;
		PauseButtonScript.state = 1;
		GameManager.gameIsPaused = false;
		PlayerPrefs.SetString("LoadingScene", "MapScene");
		Application.LoadLevel("LoadingScene");
	}
}
