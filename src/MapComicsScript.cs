/*
 * Makes a map sprite act as a button for one comic. Comics whose shown key exists in PlayerPrefs
 * respond to input; the rest are dimmed and ignore it. A press tints the sprite. A release on the
 * map, with no drag and not over UI, stops the music, plays a sound and starts a coroutine that
 * fades to black and loads the comics scene. Leaving the sprite cancels the press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class MapComicsScript : MonoBehaviour
{
	
	public int comicsInt;
	private bool clicked;
	private bool activeComics;
	
	void Awake()
	{
		if(PlayerPrefs.HasKey("comics"+comicsInt+"shown"))
		{
			activeComics = true;
			Debug.Log("Comics "+comicsInt+"active");
		}else{
			activeComics = false;
			GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,0.4f);
			Debug.Log("Comics "+comicsInt+"inactive");
		}
	}
	
	
	IEnumerator LoadComicsScene () {
		// The comics scene can read this key to learn which comic to show.
		PlayerPrefs.SetInt("ShowComicsFromMap", comicsInt);
		
		MapView.blackFullscreen.GetComponent<Canvas>().enabled = true;
		MapView.blackFullscreen.GetComponent<Animator>().Play("BlackFullscreenHide");
		
		// Waits frame by frame until the animator reports the hide state, then waits one clip
		// length so the screen is fully black before the scene loads.
		do
        {
            yield return null;
        } while (!MapView.blackFullscreen.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName ("BlackFullscreenHide"));
		
		yield return new WaitForSeconds(MapView.blackFullscreen.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
		
		clicked = false;
		
		Application.LoadLevel ("ComicsScene"); 
		
	}
	
	void OnMouseDown()
	{
		if(activeComics)
		{
			if(!clicked && MapView.activeScreen=="map")
			{
				clicked = true;
				
				GetComponent<SpriteRenderer>().color = new Color(0.75f,0.75f,0.75f,1.0f);
			}
		}
	}
	
	void OnMouseUp()
	{
		if(activeComics)
		{
			if(MapView.activeScreen=="map" && !MapView.drag)
			{
				// With a touch, the check uses the first finger's id; with no touches, -1 selects
				// the mouse pointer.
				if (!EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
				{
					//Not over a UI object
				    GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,1.0f);
					
					if(clicked)
					{
						GameManager.soundManager.GetComponent<SoundManager>().MusicOffFast();
						GameManager.soundManager.GetComponent<SoundManager>().PlayButton();
						StartCoroutine("LoadComicsScene");
					}else{
						GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,1.0f);
					}
				}
			}
		}
	}
	
	void OnMouseExit()
	{
		if(activeComics)
		{
			if(MapView.activeScreen=="map")
			{
				GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,1.0f);
				
				clicked = false;
			}
		}
	}
	
}
