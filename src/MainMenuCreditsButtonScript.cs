/*
 * A click plays the button sound, then opens the credits through MapView.
 */
using UnityEngine;

public class MainMenuCreditsButtonScript : MonoBehaviour
{
    public void OnClick()
    {
		GameManager.soundManager.GetComponent<SoundManager>().PlayButton();
		
		MapView.ClickCreditsShow();
	}
}
