/*
 * Back button handler that, only while the map screen is active, plays the click sound and tells
 * the map view to go back.
 */
using UnityEngine;

public class MainMenuBackButtonScript : MonoBehaviour
{
	
    public void OnClick()
    {
		if(MapView.activeScreen=="map")
		{
		GameManager.soundManager.GetComponent<SoundManager>().PlayButton();
		
		MapView.ClickBack();
		}
	}
	
	
	void Start()
	{
		
	} 
	
	void Update()
	{
		
	}
	
}
