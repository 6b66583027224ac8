/*
 * Drives the game's main menu, comics, pause menu and rate dialog with clicks and taps, then
 * checks the active screen, saved prefs, captured console output and analytics hits. Each test
 * first calls Fresh.Run. In the default load context, Fresh.Run reruns the same method in a new
 * collectible context and returns true, so each body runs once, with statics loaded fresh.
 * Fresh.Start stores english as the language, applies the given prefs (ints with SetInt, anything
 * else as a string) and returns a writer that captures everything the game prints.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ButtonTests
{
	/// <summary>
	/// The language test requires every text listed here to differ between English and German, so
	/// an entry that reads the same in both languages would fail it.
	/// </summary>
	static GameObject[] LocalizedTexts()
	{
		return new[] { MapView.languageText, MapView.totalStarsText, MapView.loadingScreenshotText, MapView.programmingTextTitle, MapView.programmingText, MapView.artTextTitle, MapView.artText1, MapView.artText2, MapView.soundTextTitle, MapView.specialThanksTextTitle, MapView.specialThanksText1, MapView.specialThanksText2, MapView.roadClosedText1, MapView.roadClosedText2 };
	}

	[Fact]
	public void CreditsOpenAndClose()
	{
		if (Fresh.Run(this)) return;
		Fresh.Start();
		Host.Wait(3);
		Host.Click("MapView/MainMenu/CreditsButton");
		Assert.Equal("about", MapView.activeScreen);
		Assert.Contains("text MapView/AboutMenu/GameObject/ProgrammingTextTitle: Programming", Host.Look());
		Host.Click("MapView/AboutMenu/CloseButton");
		Host.Wait(1);
		Assert.Equal("mainmenu", MapView.activeScreen);
		Assert.False(MapView.aboutMenu.activeSelf);
	}

	[Fact]
	public void SoundOffStopsTheMusicAndOnStartsItAgain()
	{
		if (Fresh.Run(this)) return;
		Fresh.Start();
		Host.Wait(3);
		AudioSource music = Host.Find("SoundManager").GetComponent<AudioSource>();
		Host.Click("MapView/MainMenu/SoundButton");
		Host.Wait(2);
		Assert.Equal(0, PlayerPrefs.GetInt("soundOn"));
		Assert.Equal(0f, music.volume);
		Host.Click("MapView/MainMenu/SoundButton");
		Host.Wait(2);
		Assert.Equal(1, PlayerPrefs.GetInt("soundOn"));
		Assert.Equal(1f, music.volume);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void ChoosingALanguageReloadsEveryListedTextAndIsReported()
	{
		if (Fresh.Run(this)) return;
		// Start already stores english before it applies the prefs, so this pair writes the same
		// value again.
		Fresh.Start(("language", "english"));
		Host.Wait(3);
		string[] before = Array.ConvertAll(LocalizedTexts(), t => t.GetComponent<Text>().text);
		Host.Click("MapView/MainMenu/LanguageButton");
		Host.Click("MapView/MainMenu/Languages/German");
		string[] after = Array.ConvertAll(LocalizedTexts(), t => t.GetComponent<Text>().text);
		// The check runs pair by pair, so every listed text must change, not just the language
		// label.
		for (int i = 0; i < before.Length; i++) Assert.NotEqual(before[i], after[i]);
		Assert.Equal("Deutsch", MapView.languageText.GetComponent<Text>().text);
		Assert.Equal("german", PlayerPrefs.GetString("language"));
		// Hits are read from the GoogleAnalyticsV3 component on AnalyticsManager, in the form
		// "event category | action".
		Assert.Contains("event Language change | german", Fresh.Hits);
		// Play with the list open, then Back: the sound button is shown again.
		Host.Click("MapView/MainMenu/PlayButton");
		Host.Wait(2);
		Host.Click("MapView/MainMenu/BackButton");
		Host.Wait(2);
		Assert.True(MapView.soundButton.activeSelf);
	}

	[Fact]
	public void ARewardFromThePauseMenuShowsTheRewardedTimerAndDoublesTheNextTry()
	{
		if (Fresh.Run(this)) return;
		var printed = Fresh.StartLevel("1", ("playerProgress", "2"));
		Host.Click("GameInterface/PauseButton");
		// The test calls this directly to report an unrewarded finished video, and the Timer image
		// must show before it is clicked.
		AdColony.OnVideoFinished(false);
		Assert.Contains("image PauseMenu(Clone)/Timer Timer", Host.Look());
		Host.Click("PauseMenu/Timer");
		// The reward goes through the Unity Ads path, which is only visible as this printed line.
		Assert.Contains("[ad] unity ads video", printed.ToString());
		Assert.False(Host.Find("LockScreen").GetComponent<Canvas>().enabled);
		Assert.Contains("image PauseMenu(Clone)/Timer Rewarded", Host.Look());
		Assert.DoesNotContain("PauseMenu(Clone)/TimerText", Host.Look());
		Host.Click("PauseMenu/RestartButton");
		Host.Wait(1);
		// The reward doubles the level time from 60 to 120, which matches the 59 read one wait
		// after a plain restart in GameTests. One wait later the clock reads 119, compared at zero
		// decimal places.
		Assert.Equal(120, BoardManager.levelCommonTime);
		Assert.Equal(119f, GameManager.myTimer, 0);
	}

	[Fact]
	public void HomeFromThePauseMenuOpensTheMapScreen()
	{
		if (Fresh.Run(this)) return;
		Fresh.StartLevel("1", ("playerProgress", "2"));
		Host.Click("GameInterface/PauseButton");
		Host.Click("PauseMenu/HomeButton");
		Host.Wait(2);
		Assert.Equal("MapScene", Application.loadedLevelName);
		Assert.Equal("map", MapView.activeScreen);
		Assert.False(MapView.loadingScreenshot.GetComponent<Canvas>().enabled);
		// Leaving through Home must undo the pause, both the time scale and the paused flag.
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameManager.gameIsPaused);
	}

	[Fact]
	public void OnANewGameLevel1ShowsComic1FirstAndThenTheLevel()
	{
		if (Fresh.Run(this)) return;
		var printed = Fresh.Start();
		Fresh.OpenMap();
		Host.Tap("MapView/Main/Points/Point1/Point");
		Host.Wait(4);
		Assert.Equal("ComicsScene", Application.loadedLevelName);
		// The flag is stored as soon as the comic opens, before Continue is pressed.
		Assert.True(PlayerPrefs.HasKey("comics1shown"));
		Assert.Contains("sprite Comics/Comics1/Frame3", Host.Look());
		Assert.Contains("[sound] ComicsFrame", printed.ToString());
		Host.Click("Comics/Interface/ContinueButton");
		Host.Wait(2);
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal("1", GameManager.levelNumber);
	}

	[Fact]
	public void NextAfterLevel7ShowsComic2AndThenLevel8()
	{
		if (Fresh.Run(this)) return;
		// With progress at 7, finishing level 7 and pressing Next passes through comic 2 before
		// level 8.
		Fresh.StartLevel("7", ("playerProgress", "7"));
		Fresh.Play(Fresh.Moves["7"]);
		Host.Click("CompleteMenu/NextButton");
		Host.Wait(1);
		Assert.Equal("ComicsScene", Application.loadedLevelName);
		Assert.Contains("sprite Comics/Comics2/Frame1", Host.Look());
		Assert.True(PlayerPrefs.HasKey("comics2shown"));
		Host.Click("Comics/Interface/ContinueButton");
		Host.Wait(2);
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal("8", GameManager.levelNumber);
	}

	[Fact]
	public void ASeenComicTappedOnTheMapReplaysAndReturnsToTheMap()
	{
		if (Fresh.Run(this)) return;
		// The flag is an int, so Start stores it with SetInt. Comic 2 is not unlocked, so the tap
		// on it below must leave the map scene as it is.
		Fresh.Start(("comics1shown", 1));
		Fresh.OpenMap();
		Host.Tap("MapView/Main/Comics2");
		Assert.Equal("MapScene", Application.loadedLevelName);
		Host.Tap("MapView/Main/Comics1");
		Host.Wait(1);
		Assert.Equal("ComicsScene", Application.loadedLevelName);
		Assert.Contains("sprite Comics/Comics1/Frame1", Host.Look());
		Host.Click("Comics/Interface/ContinueButton");
		Host.Wait(2);
		Assert.Equal("MapScene", Application.loadedLevelName);
		Assert.Equal("map", MapView.activeScreen);
		// A mouse click, with no touch, opens it too.
		MapComicsScript comic = Host.Find("MapView/Main/Comics1").GetComponent<MapComicsScript>();
		// Engine.Call invokes the message methods by name, so the mouse path is tested with no
		// touch input.
		Engine.Call(comic, "OnMouseDown");
		Engine.Call(comic, "OnMouseUp");
		Host.Wait(1);
		Assert.Equal("ComicsScene", Application.loadedLevelName);
	}

	[Fact]
	public void TheRateUsFlowFollowsTheAnswers()
	{
		if (Fresh.Run(this)) return;
		var printed = Fresh.Start();
		Host.Wait(3);
		// The dialog answers store playerLikeGame as 1 after yes, 2 after rated and 0 after no.
		Host.Answer("yes");
		Assert.Equal(1, PlayerPrefs.GetInt("playerLikeGame"));
		Assert.Contains("[dialog]  | Please rate the game! It helps us a lot.", printed.ToString());
		Host.Answer("rated");
		Assert.Equal(2, PlayerPrefs.GetInt("playerLikeGame"));

		PlayerPrefs.DeleteKey("playerLikeGame");
		Application.LoadLevel("MapScene");
		Host.Wait(3);
		Host.Answer("no");
		Assert.Equal(0, PlayerPrefs.GetInt("playerLikeGame"));
		Assert.False(NativeDialogs.IsOpen);
		Assert.Equal(new[] { "event Like the game? | Yes", "event Like the game? | No" }, Fresh.Hits.FindAll(h => h.StartsWith("event Like")));

		// now is in whole seconds since the Unix epoch. With playerLikeGame at 1, a last dialog 59
		// hours ago opens nothing, but one 61 hours ago reopens the dialog.
		int now = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
		PlayerPrefs.SetInt("playerLikeGame", 1);
		PlayerPrefs.SetInt("lastTimeRateDialog", now - 59 * 3600);
		Application.LoadLevel("MapScene");
		Host.Wait(3);
		Assert.False(NativeDialogs.IsOpen);
		PlayerPrefs.SetInt("lastTimeRateDialog", now - 61 * 3600);
		Application.LoadLevel("MapScene");
		Host.Wait(3);
		Assert.True(NativeDialogs.IsOpen);
		Host.Answer("remind");
		// After remind, the stored time is the current time; the 60-second window allows for time
		// passing during the test.
		Assert.InRange(PlayerPrefs.GetInt("lastTimeRateDialog"), now, now + 60);
		Assert.Equal(1, PlayerPrefs.GetInt("playerLikeGame"));
	}

	[Fact]
	public void AComicShowsTheBackgroundATapSkipsItsFramesAndContinueRestoresTime()
	{
		if (Fresh.Run(this)) return;
		// With comic 1 seen and progress at 8, tapping point 8 opens comic 2 before the level.
		Fresh.Start(("playerProgress", "8"), ("comics1shown", 1), ("level1result", 3));
		Fresh.OpenMap();
		Host.Tap("MapView/Main/Points/Point8/Point");
		Host.Wait(1);
		Assert.Contains("sprite Comics/Background (0, 0) BigLogoPanelShow", Host.Look());
		Assert.DoesNotContain("Comics2/Frame2", Host.Look());
		// A single tap skips ahead, so frame 3 shows after 0.6 while frame 2 never appeared.
		Host.Tap("Comics");
		Host.Wait(0.6f);
		Assert.Contains("sprite Comics/Comics2/Frame3", Host.Look());
		Animator background = Host.Find("Comics/Background").GetComponent<Animator>();
		Host.Click("Comics/Interface/ContinueButton");
		// The background switches to its hide state at once on Continue, before the scene changes.
		Assert.Equal("BigLogoPanelHide", background.state);
		Host.Wait(2);
		Assert.Equal("8", GameManager.levelNumber);
		Assert.Equal(1f, Time.timeScale);
	}
}
