using UnityEngine;
using UnityEngine.UI;

public class TextGetLocalizationString : MonoBehaviour {

	public string id;

	void Start () {
		Reload ();
	}

	/// <summary>
	/// Sets the text again in GameManager.currentLanguage.
	/// </summary>
	public void Reload () {
		GetComponent<Text> ().text = GameManager.loadLanguageString (id);
	}

}
