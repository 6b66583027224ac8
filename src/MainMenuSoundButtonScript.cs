using UnityEngine;

public class MainMenuSoundButtonScript : MonoBehaviour
{
    public void OnClick()
    {
		GameManager.soundManager.GetComponent<SoundManager>().PlayButton();
		
		// soundOn flips between 1 and 0; SoundManager reads it again and fades the music.
		PlayerPrefs.SetInt("soundOn", PlayerPrefs.GetInt("soundOn") == 1 ? 0 : 1);
		GameManager.soundManager.GetComponent<SoundManager>().CheckSoundEnable();
	}
}
