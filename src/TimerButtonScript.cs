using UnityEngine;

public class TimerButtonScript : MonoBehaviour
{
	/// <summary>
	/// The lock screen stays up until an ad callback in AdManager hides it.
	/// </summary>
    public void OnClick()
    {
		GameManager.soundManager.GetComponent<SoundManager>().PlayButton();
		
		GameObject.Find("LockScreen").GetComponent<Canvas>().enabled = true;
		AdManager.ShowRewardAd();
	}
}
