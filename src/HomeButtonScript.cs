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
		// Time and the pause state are put back, since both are static and outlive the scene.
		Time.timeScale = 1;
		PauseButtonScript.state = 1;
		GameManager.gameIsPaused = false;
		// MapView opens on the map screen, not on the main menu.
		PlayerPrefs.SetInt("ToMapFromGame", 1);
		
		GameManager.loadingScreenshot.GetComponent<Canvas>().enabled = true;
		GameManager.loadingScreenshot.GetComponent<Animator>().Play("LoadingScreenshotShow");
		do
		{
			yield return null;
		} while (!GameManager.loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("LoadingScreenshotShow"));
		
		yield return new WaitForSeconds(GameManager.loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
		
		PlayerPrefs.SetString("LoadingScene", "MapScene");
		Application.LoadLevel("LoadingScene");
	}
}
