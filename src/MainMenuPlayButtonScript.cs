/*
 * Play button handler that, only while the main menu screen is active, plays the click sound and
 * asks the map view to start play.
 */
using UnityEngine;

public class MainMenuPlayButtonScript : MonoBehaviour
{
	
	public static GameObject bigLogo;
	public static GameObject playButton;
	public static GameObject achievementsButton;
	public static GameObject creditsButton;
	
	
    public void OnClick()
    {
		if(MapView.activeScreen=="mainmenu")
		{
		GameManager.soundManager.GetComponent<SoundManager>().PlayButton();
		
		MapView.ClickPlay();
		
		}
	}
	
	
	void Start()
	{
		
	} 
	
	void Update()
	{
		
	}
	
}
