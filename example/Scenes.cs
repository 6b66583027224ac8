// The host's part: builds, one short line an object, what each scene and prefab of the game holds in the Unity editor.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each zone gets one Chipmunk, House, Portal, Lever and Barrier prefab per colour, and the
/// chipmunk's tag is the colour in lower case, e.g. "Red" gives "red".
/// </summary>
public static class Scenes
{
	static readonly string[] colours = { "Red", "Green", "Blue", "Yellow" };
	static readonly string[] zones = { "Grass", "Snow", "Sand" };
	/// <summary>
	/// The lower-case value goes to LanguageChoiceButtonScript.language. The button's object name
	/// is the same word with its first letter raised, e.g. "english" becomes "English".
	/// </summary>
	static readonly string[] languages = { "english", "russian", "arabic", "chinese", "french", "german", "italian", "japanese", "korean", "portuguese", "spanish" };

	/// <summary>
	/// Scene builders are keyed by the names Engine loads them by, and StartScene is the one
	/// Host.Start asks for first. Prefabs goes to Engine.Build instead of into the table.
	/// </summary>
	public static void Register()
	{
		Engine.scenes["StartScene"] = StartScene;
		Engine.scenes["MapScene"] = MapScene;
		Engine.scenes["LoadingScene"] = LoadingScene;
		Engine.scenes["GameScene"] = GameScene;
		Engine.scenes["ComicsScene"] = ComicsScene;
		Engine.Build(Prefabs);
	}

	/// <summary>
	/// The name is the text after the last slash, and the parent is looked up by the text before
	/// it, so a parent must be built before its children; "MapView/MainMenu/PlayButton" makes
	/// PlayButton under MapView/MainMenu. A missing parent makes Host.Find return null, and the
	/// SetParent line then throws.
	/// </summary>
	static GameObject Obj(string path, params Type[] components)
	{
		int slash = path.LastIndexOf('/');
		GameObject go = new GameObject(path.Substring(slash + 1));
		if (slash >= 0) go.transform.SetParent(Host.Find(path.Substring(0, slash)).transform);
		// Local position zero puts a child on its parent's origin. At sets a world position
		// afterwards where one is needed.
		go.transform.localPosition = Vector3.zero;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Off, At, Tagged, State and Hidden return the same object, so a build step reads as one
	/// chain. State needs an Animator and Hidden a Canvas already on the object, or the call
	/// throws.
	/// </summary>
	static GameObject Off(this GameObject go) { go.SetActive(false); return go; }

	static GameObject At(this GameObject go, float x, float y, float z = 0f) { go.transform.position = new Vector3(x, y, z); return go; }

	static GameObject Tagged(this GameObject go, string tag) { go.tag = tag; return go; }

	static GameObject State(this GameObject go, string state) { go.GetComponent<Animator>().Play(state); return go; }

	/// <summary>
	/// Hidden keeps the object active but disables its canvas, which Host.Visible treats as off
	/// screen for every object whose nearest canvas it is. Off deactivates the object itself.
	/// </summary>
	static GameObject Hidden(this GameObject go) { go.GetComponent<Canvas>().enabled = false; return go; }

	/// <summary>
	/// Host.Click takes a component whose type declares exactly one public parameterless instance
	/// method, so the script passed here is a handler only while it declares just one such method.
	/// </summary>
	static GameObject Button(string path, Type script) { return Obj(path, typeof(Image), typeof(Animator), script); }

	static GameObject Sprite(string path, string state) { return Obj(path, typeof(SpriteRenderer), typeof(Animator)).State(state); }

	static GameObject Text(string path, string id)
	{
		// TextGetLocalizationString fills the Text from this id on Start, through
		// GameManager.loadLanguageString.
		GameObject go = Obj(path, typeof(Text), typeof(TextGetLocalizationString));
		go.GetComponent<TextGetLocalizationString>().id = id;
		return go;
	}

	/// <summary>
	/// The MainCamera tag lets Camera.main, used by Host.Tap and Host.Swipe, find this camera. A z
	/// of -10 keeps it off the z = 0 plane the sprites are placed on.
	/// </summary>
	static void Camera(float x, float y) { Obj("Main Camera", typeof(Camera), typeof(SetCamera)).Tagged("MainCamera").At(x, y, -10f); }

	// Later copies of the managers remove themselves.
	static void Managers()
	{
		Obj("AnalyticsManager", typeof(GoogleAnalyticsV3), typeof(AnalyticsManager));
		Obj("AchievementManager", typeof(AchievementManager));
		Obj("AdManager", typeof(AdManager));
	}

	static void Common(bool isGame)
	{
		GameObject manager = Obj("GameManager", typeof(GameManager));
		manager.GetComponent<GameManager>().isGame = isGame;
		// Only the game scene also gets a BoardManager on the GameManager object.
		if (isGame) manager.AddComponent<BoardManager>();
		GameObject sound = Obj("SoundManager", typeof(SoundManager), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
		// There are six AudioSources on one object, and only the one GetComponent returns gets
		// priority 129.
		sound.GetComponent<AudioSource>().priority = 129;
		// LoadingScreenshot's canvas starts enabled and BlackFullscreen's starts disabled.
		// CompleteMenu.Awake finds BlackFullscreen by this name.
		Obj("LoadingScreenshot", typeof(Canvas), typeof(Animator));
		Text("LoadingScreenshot/LoadingScreenshotText", "LoadingScreenshotText");
		Obj("BlackFullscreen", typeof(Canvas), typeof(Animator)).Hidden();
		Managers();
	}

	static void StartScene()
	{
		Camera(0f, 0f);
		Managers();
		// The start scene has only the camera, the managers and AppStart, with no GameManager or
		// SoundManager.
		Obj("AppStart", typeof(AppStart));
	}

	static void MapScene()
	{
		Camera(0f, 0f);
		Common(false);
		Obj("RatePopup", typeof(RatePopup));
		Obj("MapView", typeof(MapView));
		Obj("MapView/MainMenu", typeof(Canvas));
		// The menu pieces start in the Hidden animator state, while BackButton, Languages and
		// LanguageText start inactive.
		Obj("MapView/MainMenu/BigLogoImage", typeof(Image), typeof(Animator)).State("Hidden");
		Obj("MapView/MainMenu/BigLogoPanel", typeof(Image), typeof(Animator));
		Button("MapView/MainMenu/PlayButton", typeof(MainMenuPlayButtonScript)).State("Hidden");
		Button("MapView/MainMenu/AchievementsButton", typeof(AchievementsButtonScript)).State("Hidden");
		Button("MapView/MainMenu/LanguageButton", typeof(MainMenuLanguageButtonScript)).State("Hidden");
		Button("MapView/MainMenu/CreditsButton", typeof(MainMenuCreditsButtonScript)).State("Hidden");
		Button("MapView/MainMenu/SoundButton", typeof(MainMenuSoundButtonScript)).State("Hidden");
		Button("MapView/MainMenu/BackButton", typeof(MainMenuBackButtonScript)).Off();
		Obj("MapView/MainMenu/Languages").Off();
		foreach (string language in languages)
		{
			string name = char.ToUpper(language[0]) + language.Substring(1);
			Button("MapView/MainMenu/Languages/" + name, typeof(LanguageChoiceButtonScript)).GetComponent<LanguageChoiceButtonScript>().language = language;
		}
		Text("MapView/MainMenu/LanguageText", "LanguageText").Off();
		Obj("MapView/MapSymbols", typeof(Canvas)).Off();
		Text("MapView/MapSymbols/TotalStarsText", "TotalStarsText");
		Obj("MapView/AboutMenu", typeof(Canvas), typeof(Animator)).Off();
		Obj("MapView/AboutMenu/BigLogoPanel", typeof(Image), typeof(Animator));
		Obj("MapView/AboutMenu/GameObject");
		foreach (string id in new[] { "ProgrammingTextTitle", "ProgrammingText", "ArtTextTitle", "ArtText1", "ArtText2", "SoundTextTitle", "SpecialThanksTextTitle", "SpecialThanksText1", "SpecialThanksText2" })
		{
			Text("MapView/AboutMenu/GameObject/" + id, id);
		}
		Button("MapView/AboutMenu/CloseButton", typeof(ButonCloseScript));
		Obj("MapView/Main");
		Obj("MapView/Main/Points");
		// The x values 16.5 and 53.25 equal those of Point31 and Point66 from the formula below,
		// where comics 3 and 4 also sit.
		Obj("MapView/Main/Points/ClosedWinterRoad", typeof(SpriteRenderer)).At(16.5f, 0f);
		Text("MapView/Main/Points/ClosedWinterRoad/RoadClosedText", "RoadClosedText");
		Obj("MapView/Main/Points/ClosedSandRoad", typeof(SpriteRenderer)).At(53.25f, 0f);
		Text("MapView/Main/Points/ClosedSandRoad/RoadClosedText", "RoadClosedText");
		// Point n sits at x = -15 + (n - 1) * 1.05 and y = 4 sin(n / 2): Point1 is at (-15, about
		// 1.92) and Point101 at x 90. The 0.3 scale covers the whole point, and its children keep
		// local position zero so they sit on it.
		for (int n = 1; n <= 101; n++)
		{
			string point = "MapView/Main/Points/Point" + n;
			Obj(point, typeof(PointParentScript)).At(-15f + (n - 1) * 1.05f, 4f * (float)Math.Sin(n * 0.5)).transform.localScale = new Vector3(0.3f, 0.3f, 1f);
			// PointScript gets the level number as a string, e.g. "7". Only Point1 gets the
			// blinking Circle.
			Sprite(point + "/Point", "PointIdle").AddComponent<PointScript>().levelNumber = n.ToString();
			for (int s = 1; s <= 3; s++) Sprite(point + "/Star" + s, "CompleteStarOff");
			Obj(point + "/Label", typeof(Text)).GetComponent<Text>().text = n.ToString();
			if (n == 1) Sprite(point + "/Circle", "CircleBlink");
		}
		// Comic c sits 6 below the x of point comicsLevels[c - 1], so comic 3, at level 31, lands
		// on x 16.5.
		int[] comicsLevels = { 1, 8, 31, 66, 101 };
		for (int c = 1; c <= 5; c++)
		{
			Obj("MapView/Main/Comics" + c, typeof(SpriteRenderer), typeof(MapComicsScript)).At(-15f + (comicsLevels[c - 1] - 1) * 1.05f, -6f).GetComponent<MapComicsScript>().comicsInt = c;
		}
	}

	static void LoadingScene()
	{
		// The loading scene has only LoadScene, with no camera or managers.
		Obj("LoadScene", typeof(LoadScene));
	}

	static void GameScene()
	{
		Camera(7f, 4.5f);
		Common(true);
		// LockScreen starts with its canvas off. TimerButtonScript finds it by this name and
		// enables it.
		Obj("LockScreen", typeof(Canvas)).Hidden();
		Obj("GameInterface", typeof(Canvas));
		Button("GameInterface/PauseButton", typeof(PauseButtonScript));
	}

	static void ComicsScene()
	{
		Camera(0f, 0f);
		Common(false);
		Obj("Comics", typeof(ComicsScript));
		Obj("Comics/Background", typeof(SpriteRenderer), typeof(Animator), typeof(BlackBackgroundScript));
		for (int c = 1; c <= 5; c++)
		{
			// Each comic group and its frames start inactive. ComicsScript activates group n and
			// then its frames in child order, and treats the last child as the end. The frames sit
			// at x -4, 0 and 4.
			Obj("Comics/Comics" + c).Off();
			for (int f = 1; f <= 3; f++) Obj("Comics/Comics" + c + "/Frame" + f, typeof(SpriteRenderer)).At(f * 4f - 8f, 0f).Off();
		}
		Obj("Comics/Interface", typeof(Canvas));
		// ContinueButton carries no script, so Host.Click walks up its parents and reaches
		// ComicsScript on Comics, whose only public method is ClickContinue.
		Obj("Comics/Interface/ContinueButton", typeof(Image));
		Text("Comics/Interface/ContinueButton/ContinueText", "ContinueText");
	}

	static void Prefab(string path, GameObject go) { Resources.AddPrefab(path, go); }

	// Prefab templates never wake; Resources.Load and LoadAll hand them out in the order added.
	static void Prefabs()
	{
		foreach (string zone in zones)
		{
			// Tile n is stored under Prefabs/<Zone>Tiles/n, e.g. Prefabs/SnowTiles/7, and only
			// tile 1 is tagged road.
			for (int n = 1; n <= 46; n++) Prefab("Prefabs/" + zone + "Tiles/" + n, Obj("Tile" + n, typeof(SpriteRenderer)).Tagged(n == 1 ? "road" : "Untagged"));
			string objects = "Prefabs/" + zone + "Objects/";
			foreach (string colour in colours)
			{
				GameObject chipmunk = Sprite("Chipmunk" + colour, "idle").Tagged(colour.ToLowerInvariant());
				// Every chipmunk prefab also carries SwipeManagerMouse.
				chipmunk.AddComponent<SwipeManagerMouse>();
				Prefab(objects + "Chipmunks/Chipmunk" + colour, chipmunk);
				Prefab(objects + "Houses/House" + colour, Sprite("House" + colour, "active"));
				Prefab(objects + "Portals/Portal" + colour, Sprite("Portal" + colour, "idle"));
				Prefab(objects + "Levers/Lever" + colour, Sprite("Lever" + colour, "active"));
				Prefab(objects + "Barriers/Barrier" + colour, Sprite("Barrier" + colour, "active"));
			}
			foreach (string direction in new[] { "Up", "Down", "Left", "Right" }) Prefab(objects + "Arrows/Arrow" + direction, Obj("Arrow" + direction, typeof(SpriteRenderer)));
			Prefab(objects + "Recoils/Recoil", Sprite("Recoil", "idle"));
			Prefab("Prefabs/Interface/TimeLine" + zone, Obj("TimeLine" + zone, typeof(Canvas), typeof(Image)));
		}

		// Each menu is built as a root, filled with children, then found again by name; Host.Find
		// returns the newest root of that name, which is the one just built.
		Obj("PauseMenu", typeof(Canvas));
		Text("PauseMenu/PauseText", "PauseText");
		MenuButtons("PauseMenu");
		Button("PauseMenu/ResumeButton", typeof(PauseButtonScript));
		Obj("PauseMenu/LevelNumberText", typeof(Text), typeof(LevelNumberTextScript));
		Prefab("Prefabs/Interface/PauseMenu", Host.Find("PauseMenu"));

		Obj("FailMenu", typeof(Canvas), typeof(FailMenu));
		Obj("FailMenu/Rectangle", typeof(Image), typeof(Animator));
		// FailText and CompleteText get both CompleteTextScript and the Animator that its ShowText
		// plays on.
		Text("FailMenu/FailText", "FailText").AddComponent<CompleteTextScript>().gameObject.AddComponent<Animator>();
		Obj("FailMenu/Image", typeof(Image), typeof(Animator));
		MenuButtons("FailMenu");
		Prefab("Prefabs/Interface/FailMenu", Host.Find("FailMenu"));

		// CompleteMenu.Awake looks up CompleteText, Star1 to Star3, Timer and TimerText under this
		// root, so all of them must be built here; MenuButtons supplies the last two.
		Obj("CompleteMenu", typeof(Canvas), typeof(CompleteMenu));
		Text("CompleteMenu/CompleteText", "CompleteText").AddComponent<CompleteTextScript>().gameObject.AddComponent<Animator>();
		// The stars start off, and CompleteMenu's coroutine plays CompleteStarOn on as many as the
		// level result.
		for (int s = 1; s <= 3; s++) Obj("CompleteMenu/Star" + s, typeof(Image), typeof(Animator)).State("CompleteStarOff");
		MenuButtons("CompleteMenu");
		Button("CompleteMenu/NextButton", typeof(NextLevelButtonScript));
		Prefab("Prefabs/Interface/CompleteMenu", Host.Find("CompleteMenu"));

		Prefab("Prefabs/Tutorial", Sprite("Tutorial", "TutorialSwipeRight"));
		Prefab("Prefabs/Tutorial2", Sprite("Tutorial2", "Tutorial2Show"));
	}

	/// <summary>
	/// Gives a menu the Timer button in its Timer state, its text, and the Restart and Home
	/// buttons. The menu root must already exist.
	/// </summary>
	static void MenuButtons(string menu)
	{
		Button(menu + "/Timer", typeof(TimerButtonScript)).State("Timer");
		Text(menu + "/TimerText", "TimerText");
		Button(menu + "/RestartButton", typeof(RestartButtonScript));
		Button(menu + "/HomeButton", typeof(HomeButtonScript));
	}
}
