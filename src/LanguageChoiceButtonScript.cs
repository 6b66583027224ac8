/*
 * A click plays the button sound, applies this button's language through MapView, then logs it to
 * analytics.
 */
using UnityEngine;

public class LanguageChoiceButtonScript : MonoBehaviour
{
	public string language;
	
    public void OnClick()
    {
		GameManager.soundManager.GetComponent<SoundManager>().PlayButton();
		
		MapView.SetLanguage(language);
		AnalyticsManager.ChangeLanguage(language);
	}
}
