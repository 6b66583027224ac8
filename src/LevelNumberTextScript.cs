/*
 * On start, sets the attached Text to the localized word for Level, a space, then the current
 * level number.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNumberTextScript : MonoBehaviour
{
	string levelNumber;
	
	void Start()
	{
		levelNumber = GameManager.levelNumber;
		
		string level = GameManager.loadLanguageString("Level");
		
		GetComponent<Text>().text = level+" "+levelNumber;
	}
}
