/*
 * On click, plays the button sound and toggles the map view's language buttons.
 */
using UnityEngine;

public class MainMenuLanguageButtonScript : MonoBehaviour
{
    public void OnClick()
    {
		GameManager.soundManager.GetComponent<SoundManager>().PlayButton();
		
		MapView.ShowHideLanguageButtons();
	}
}
