/*
 * On click, plays the button sound and hides the credits panel.
 */
using UnityEngine;

public class ButonCloseScript : MonoBehaviour {

	public void OnClick() {
		GameManager.soundManager.GetComponent<SoundManager>().PlayButton();
		MapView.ClickCreditsHide();
	}

}
