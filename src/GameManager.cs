/*
 * Runs the game and map scenes. Awake picks the UI language, restores saved level progress and the
 * star total from PlayerPrefs, and finds the shared loading-screen and sound objects. When isGame
 * is set, it has the BoardManager on the same object load the level and its menus, then starts the
 * countdown. Each frame Update handles Escape (pause or resume in a level; back or quit on the
 * map) and counts the timer down to a level fail. It also turns a mouse press-and-release into a
 * move for the chipmunk nearest the press point. Static fields carry level, progress, pause and
 * tutorial state for other scripts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Xml.Linq;

public class GameManager : MonoBehaviour {

	public static int comics1Level = 1;
	public static int comics2Level = 8;
	public static int comics3Level = 31;
	public static int comics4Level = 66;
	public static int comics5Level = 101;

	/// <summary>
	/// Level and progress are numeric strings that go through int.Parse wherever they are compared,
	/// so they must stay digit-only.
	/// </summary>
	public static string levelNumber = "1";
	public static string playerProgress = "1";
	public static int playerStars;
	public static int tutorialStage = 1;

	public static BoardManager boardScript;
	public static GameObject soundManager;
	public SwipeManagerMouse swipeManager;
	public string levelLabel;
	/// <summary>
	/// Seconds left in the current level; Update subtracts each frame's delta and fails the level
	/// at zero.
	/// </summary>
	public static float myTimer;
	public static int levelResult = 0;
	public static bool gameIsPaused = false;
	public static string currentLanguage;
	public bool isGame;

	public static GameObject loadingScreenshot;
	private bool loadingScreenshotHide;
	public static bool tutorial;
	public static bool tutorial2;

	private Vector2 firstPressPos;
	private Vector2 secondPressPos;
	private Vector2 currentSwipe;

	private GameObject activeChipmunk;

	/// <summary>
	/// Smoothed frame time, kept as a running average in Update.
	/// </summary>
	private float deltaTime = 0.0f;

	/// <summary>
	/// Only game scenes run the loading-screen reveal; Awake has already disabled the canvas, so
	/// other scenes keep it hidden.
	/// </summary>
	void Start() {
		if (isGame) {
			StartCoroutine("OnStartCoroutine");
		}
	}

	/// <summary>
	/// Shows the loading canvas again and waits for the level load to finish. It then plays the
	/// hide animation and disables the canvas once that clip has had time to run.
	/// </summary>
	IEnumerator OnStartCoroutine() {
		loadingScreenshot.GetComponent<Canvas> ().enabled = true;
		do {
			yield return null;
		} while (Application.isLoadingLevel);
		loadingScreenshot.GetComponent<Animator> ().Play ("LoadingScreenshotHide");
		// The animator enters the played state only on a later frame, so the clip length is read
		// after the state name matches; read earlier it would be the previous state's length.
		do {
			yield return null;
		} while (loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("LoadingScreenshotHide") == false);
		// WaitForSeconds uses scaled time, so this wait stalls while timeScale is 0.
		yield return new WaitForSeconds (loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
		loadingScreenshot.GetComponent<Canvas> ().enabled = false;
	}
	/// <summary>
	/// Rebuilds the current level in place without reloading the scene. Arrays are reset before
	/// BoardSetup, then the camera, timeline and three menus are redrawn and the timer is refilled.
	/// </summary>
	public static void RestartLevel() {
		// timeFactor is reset to 1 unless AdManager.rewarded is set, in which case the stored
		// value is kept.
		if (!AdManager.rewarded) {
			PlayerPrefs.SetInt ("timeFactor", 1);
		}
		CompleteMenu.levelResult = 0;
		boardScript.InitArrays ();
		boardScript.BoardSetup (levelNumber);
		boardScript.CameraSetup ();
		boardScript.DrawTimeLine ();
		boardScript.DrawCompleteMenu ();
		boardScript.DrawPauseMenu ();
		boardScript.DrawFailMenu ();
		myTimer = BoardManager.levelCommonTime;
	}

	/// <summary>
	/// Loads and parses the Languages text asset on every call and finds the string element with a
	/// matching id. It returns that element's text for currentLanguage, or an empty string when
	/// there is no such text.
	/// </summary>
	public static string loadLanguageString(string id) {
		string result = string.Empty;
		TextAsset langData = (TextAsset)Resources.Load("Languages", typeof(TextAsset));
		XDocument doc = XDocument.Parse(langData.text);
		XElement stringElement = doc.Descendants("string").FirstOrDefault (el => el.Attribute ("id") != null && el.Attribute ("id").Value == id).Descendants ("text").FirstOrDefault (el => el.Attribute ("lang") != null && el.Attribute ("lang").Value == currentLanguage);
		Debug.Log ("LOAD LANGUAGE STRING");
		if (stringElement != null) {
			result = stringElement.Value; 
			Debug.Log ("LANGUAGE VALUE:   " + result);
		}
		return result;
	}

	/// <summary>
	/// Runs before Start, so in game scenes the board is built before OnStartCoroutine fades the
	/// loading screen out.
	/// </summary>
	void Awake() {
		Application.targetFrameRate = 60;
		
		// A saved language choice wins; otherwise the system language maps to one of ten names,
		// and any other language falls back to english.
		if (PlayerPrefs.HasKey ("language")) {
			currentLanguage = PlayerPrefs.GetString ("language");
		} else {
			if (Application.systemLanguage == SystemLanguage.Russian) {
				currentLanguage = "russian";
			} else if (Application.systemLanguage == SystemLanguage.Arabic) {
				currentLanguage = "arabic";
			} else if (Application.systemLanguage == SystemLanguage.Chinese) {
				currentLanguage = "chinese";
			} else if (Application.systemLanguage == SystemLanguage.French) {
				currentLanguage = "french";
			} else if (Application.systemLanguage == SystemLanguage.German) {
				currentLanguage = "german";
			} else if (Application.systemLanguage == SystemLanguage.Italian) {
				currentLanguage = "italian";
			} else if (Application.systemLanguage == SystemLanguage.Japanese) {
				currentLanguage = "japanese";
			} else if (Application.systemLanguage == SystemLanguage.Korean) {
				currentLanguage = "korean";
			} else if (Application.systemLanguage == SystemLanguage.Portuguese) {
				currentLanguage = "portuguese";
			} else if (Application.systemLanguage == SystemLanguage.Spanish) {
				currentLanguage = "spanish";
			} else {
				currentLanguage = "english";
			}
		}

		// Must run before the game-scene branch below, which builds the level from levelNumber.
		LoadPlayerLevel ();

		// Mounting global objects
		loadingScreenshot = GameObject.Find ("LoadingScreenshot");
		loadingScreenshot.GetComponent<Canvas> ().enabled = false;

		soundManager = GameObject.Find("SoundManager");

		if (!PlayerPrefs.HasKey ("blockProgress1")) {
			PlayerPrefs.SetInt ("blockProgress1level", BoardManager.firstSnowLevel);
			PlayerPrefs.SetInt ("blockProgress1stars", 75);
		}

		if (!PlayerPrefs.HasKey ("blockProgress2")) {
			PlayerPrefs.SetInt ("blockProgress2level", BoardManager.firstSandLevel);
			PlayerPrefs.SetInt ("blockProgress2stars", 170);
		}

		// timeFactor is forced back to 1 on every Awake.
		PlayerPrefs.SetInt ("timeFactor", 1);

		if (isGame) {
			// Mounting Game scene objects
			activeChipmunk = null;

			levelLabel = "Level: " + levelNumber;
			// BoardManager must sit on this same object. myTimer is read from
			// BoardManager.levelCommonTime only after the load calls.
			boardScript = GetComponent<BoardManager> ();
			boardScript.LoadAllResources (levelNumber);
			boardScript.CameraSetup ();
			boardScript.LoadTimeLine (levelNumber);
			boardScript.LoadPauseMenu ();
			boardScript.LoadFailMenu ();
			boardScript.LoadCompleteMenu ();
			myTimer = BoardManager.levelCommonTime;
		}
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) && isGame) {
			// PauseButtonScript.state 1 means running and 2 paused. Pausing zeroes timeScale,
			// shows the pause canvas and fades the music out; resuming reverses each step.
			if (!gameIsPaused && PauseButtonScript.state == 1) {
				PauseButtonScript.state = 2;
				gameIsPaused = true;
				Time.timeScale = 0;
				BoardManager.pauseMenu.GetComponent<Canvas>().enabled = true;
				soundManager.GetComponent<SoundManager>().PlayButton();
				soundManager.GetComponent<SoundManager>().MusicOff();
			} else if (PauseButtonScript.state == 2) {
				PauseButtonScript.state = 1;
				gameIsPaused = false;	
				Time.timeScale = 1;
				BoardManager.pauseMenu.GetComponent<Canvas>().enabled = false;
				soundManager.GetComponent<SoundManager>().PlayButton();
				soundManager.GetComponent<SoundManager>().MusicOn();
			}
		} else if (Input.GetKeyDown(KeyCode.Escape) && Application.loadedLevelName == "MapScene") {
			if (MapView.activeScreen == "map" && !MapView.bigLogoPanel.active) {
				soundManager.GetComponent<SoundManager>().PlayButton();
				MapView.ClickBack();
			} else if (MapView.activeScreen == "mainmenu") {
				Application.Quit();
			}
		}

		// Game time
		if (!gameIsPaused && isGame) {
			// Each frame moves the average a tenth of the way toward the latest delta: from 0.016,
			// a 0.026 frame gives 0.017.
			deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

			// Time.deltaTime is scaled, so the countdown freezes at timeScale 0 and runs five
			// times faster after SkipAnimation.
			myTimer = myTimer - Time.deltaTime;

			// Level Fail
			if (myTimer <= 0) {
				// Parking the timer at a large value keeps this branch from firing again on later
				// frames.
				myTimer = 100000;
				levelResult = 0;
				Time.timeScale = 0;
				// The ad counter grows by 2 on a fail, but only once the key exists.
				if (PlayerPrefs.HasKey("adcounter")) {
					PlayerPrefs.SetInt("adcounter", PlayerPrefs.GetInt("adcounter") + 2);
				}
				gameIsPaused = true;
				BoardManager.swipeEnable = false;
				BoardManager.failMenu.SetActive(true);
				soundManager.GetComponent<SoundManager>().PlayLevelFail();
				PlayerPrefs.SetInt("timeFactor", 1);
				FailMenu.ShowMenu();
        AnalyticsManager.LevelFail(levelNumber);
			}

			// Input is read only while the board allows swipes; a fail turns this off above.
			if (BoardManager.swipeEnable) {
				if (Input.GetMouseButtonDown(0)) {
					// The press point is kept in world space so the release handler can compare it
					// with chipmunk transforms.
					firstPressPos = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
					Debug.Log("X:   " + firstPressPos.x + "       Y:   " + firstPressPos.y);
				} 
				if (Input.GetMouseButtonUp(0)) {
					// Picks the nearest chipmunk within 1.5 world units of the press point. If
					// none is in range, activeChipmunk stays null.
					float distanceBetween = 9000000000;
					for (int i = 0; i < BoardManager.arrayChipmunksList.Count; i++) {
						Vector2 chipmunkPosition = new Vector2(BoardManager.arrayChipmunksList[i].transform.position.x, BoardManager.arrayChipmunksList[i].transform.position.y);
						float currentDistance = Vector2.Distance(chipmunkPosition, firstPressPos);
						if (currentDistance < 1.5f && currentDistance < distanceBetween) {
							distanceBetween = currentDistance;
							activeChipmunk = BoardManager.arrayChipmunksList[i];
						}
					}

					// Nothing moves when no chipmunk was near the press or the chosen one is
					// waiting. The direction is the release point minus the press point.
					if (activeChipmunk != null && !activeChipmunk.GetComponent<SwipeManagerMouse>().isWaiting) {
						secondPressPos = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
						currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
						// After normalising, a swipe is vertical only when |x| < 0.5 and
						// horizontal only when |y| < 0.5. For example, (0.3, 0.95) is up, (-0.9,
						// 0.2) is left, and the diagonal (0.71, 0.71) moves nothing.
						currentSwipe.Normalize();

						// During the tutorial, up and left swipes are ignored entirely.
						if (currentSwipe.y > 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f && !tutorial) {
							activeChipmunk.GetComponent<SwipeManagerMouse>().isSwipe = true;
							activeChipmunk.GetComponent<SwipeManagerMouse>().TryToMove("up");
						}

						// In the tutorial a down swipe counts only at stage 2, and it hides the
						// hint object.
						if (currentSwipe.y < 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f) {
							if (!tutorial) {
								activeChipmunk.GetComponent<SwipeManagerMouse>().isSwipe = true;
								activeChipmunk.GetComponent<SwipeManagerMouse>().TryToMove("down");
							} else if (tutorialStage == 2) {
								activeChipmunk.GetComponent<SwipeManagerMouse>().isSwipe = true;
								activeChipmunk.GetComponent<SwipeManagerMouse>().TryToMove("down");
								BoardManager.tutorialObject.SetActive(false);
							}
						}

						if (currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f && !tutorial) {
							activeChipmunk.GetComponent<SwipeManagerMouse>().isSwipe = true;
							activeChipmunk.GetComponent<SwipeManagerMouse>().TryToMove("left");
						}

						// In the tutorial a right swipe counts at stages 1 and 3.
						if (currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f) {
							if (!tutorial) {
								activeChipmunk.GetComponent<SwipeManagerMouse>().isSwipe = true;
								activeChipmunk.GetComponent<SwipeManagerMouse>().TryToMove("right");
							} else if (tutorialStage == 1 || tutorialStage == 3) {
								activeChipmunk.GetComponent<SwipeManagerMouse>().isSwipe = true;
								activeChipmunk.GetComponent<SwipeManagerMouse>().TryToMove("right");
								BoardManager.tutorialObject.SetActive(false);
							}
						}
					}
					// Cleared after every release, so each release must find its own chipmunk.
					activeChipmunk = null;
				}
			}
		}
	}

	private void LoadPlayerLevel () {
		if (PlayerPrefs.HasKey ("level")) {
			levelNumber = PlayerPrefs.GetString ("level");
		}

		if (PlayerPrefs.HasKey ("playerProgress")) {
			playerProgress = PlayerPrefs.GetString ("playerProgress");
		}

		// Sums stored results for levels 1 through playerProgress and stops at the first level
		// without a result. With progress 3 and results saved only for levels 1 and 2, just those
		// two are added.
		int stars = 0;
		int maxLevel = int.Parse (playerProgress);
		for (int i = 1; i <= maxLevel; i++) {
			if (PlayerPrefs.HasKey ("level" + i + "result")) {
				stars += PlayerPrefs.GetInt ("level" + i + "result");
			} else {
				break;
			}
		}
		PlayerPrefs.SetInt ("playerStars", stars);
		playerStars = stars;
	}

	/// <summary>
	/// Progress advances by exactly one, and only when the saved level is above it: level 5 with
	/// progress 4 makes progress 5.
	/// </summary>
	public static void SavePlayerLevel () {
		PlayerPrefs.SetString ("level", levelNumber);
		Debug.Log ("levelNumber: " + levelNumber);
		Debug.Log ("playerProgress: " + playerProgress);
		if (int.Parse (levelNumber) > int.Parse (playerProgress)) {
			playerProgress = (int.Parse (playerProgress) + 1).ToString ();
			PlayerPrefs.SetString ("playerProgress", playerProgress);
		}
	}

	void OnGUI() {  
	}

	/// <summary>
	/// Each call advances the tutorial. Stage 2 shows the hint at the swipe-down spot, stage 3 at
	/// the swipe-right spot, and stage 4 destroys the hint and ends the tutorial.
	/// </summary>
	public static void TutorialAction() {
		tutorialStage++;
		if (tutorialStage == 2) {
			BoardManager.tutorialObject.transform.position = new Vector3(7.75f, 3.5f, 0f);
			BoardManager.tutorialObject.SetActive (true);
			BoardManager.tutorialObject.GetComponent<Animator> ().Play ("TutorialSwipeDown");
		} else if (tutorialStage == 3) {
			BoardManager.tutorialObject.transform.position = new Vector3(8f, 1.35f, 0f);
			BoardManager.tutorialObject.SetActive (true);
			BoardManager.tutorialObject.GetComponent<Animator> ().Play ("TutorialSwipeRight");
		} else if (tutorialStage == 4) {
			Destroy(BoardManager.tutorialObject.gameObject);
			tutorial = false;
		}
	}
}
