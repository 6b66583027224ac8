/*
 * Plays the click sound, then opens achievements or starts sign-in.
 */
using UnityEngine;

public class AchievementsButtonScript : MonoBehaviour {

	public void OnClick () {

		GameManager.soundManager.GetComponent<SoundManager> ().PlayButton ();

		AchievementManager.ShowAchievements ();

	}

}
