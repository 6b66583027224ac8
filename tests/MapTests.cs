/*
 * Checks the map scene: the start sequence, menu navigation and escape, the language and
 * achievements buttons, points unlocked by saved progress and stars, camera pan and pinch limits,
 * and exceptions sent to analytics. Each test reruns in a fresh load through Fresh.Run and reads
 * the screen through Host.Look and analytics through Fresh.Hits.
 */
using UnityEngine;
using Xunit;

public class MapTests
{
	[Fact]
	public void StartOpensTheMapSceneAndTheMainMenuFinishesShowing()
	{
		if (Fresh.Run(this)) return;
		var printed = Fresh.Start();
		// After 0.4 the start scene is still showing; after 3 more, the map has loaded and the
		// main menu is shown.
		Host.Wait(0.4f);
		Assert.Equal("StartScene", Application.loadedLevelName);
		Host.Wait(3);
		Assert.Equal("MapScene", Application.loadedLevelName);
		Assert.True(MapView.loadingIsFinished);
		Assert.Contains("image MapView/MainMenu/PlayButton ShowButton", Host.Look());
		Assert.Contains("[sound] MainTheme", printed.ToString());
	}

	[Fact]
	public void PlayOpensTheMapAndBackOrEscapeReturnToTheMenu()
	{
		if (Fresh.Run(this)) return;
		Fresh.Start();
		Fresh.OpenMap();
		Assert.Equal("map", MapView.activeScreen);
		Assert.Contains("canvas MapView/MapSymbols", Host.Look());
		Host.Click("MapView/MainMenu/BackButton");
		Host.Wait(1);
		Assert.Equal("mainmenu", MapView.activeScreen);
		Host.Click("MapView/MainMenu/PlayButton");
		Host.Wait(1);
		Host.Key("escape");
		Host.Wait(1);
		Assert.Equal("mainmenu", MapView.activeScreen);
		// Escape on the map only returns to the main menu; a second escape on the main menu sets
		// the quit flag.
		Assert.False(Application.quit);
		Host.Key("escape");
		Assert.True(Application.quit);
	}

	[Fact]
	public void LanguageButtonSwapsTheLanguageListForTheSoundButton()
	{
		if (Fresh.Run(this)) return;
		Fresh.Start();
		Host.Wait(3);
		Host.Click("MapView/MainMenu/LanguageButton");
		Assert.True(MapView.languagesButtons.activeSelf);
		Assert.False(MapView.soundButton.activeSelf);
		Host.Click("MapView/MainMenu/LanguageButton");
		Assert.False(MapView.languagesButtons.activeSelf);
		Assert.True(MapView.soundButton.activeSelf);
	}

	[Fact]
	public void AchievementsButtonShowsTheAchievements()
	{
		if (Fresh.Run(this)) return;
		var printed = Fresh.Start();
		Host.Wait(3);
		Host.Click("MapView/MainMenu/AchievementsButton");
		Assert.Contains("[achievements] 0 reported", printed.ToString());
	}

	[Fact]
	public void PointsOpenUpToTheSavedProgressWithTheirStars()
	{
		if (Fresh.Run(this)) return;
		Fresh.Start(("playerProgress", "3"), ("level1result", 3), ("level2result", 2));
		Host.Wait(3);
		string look = Host.Look();
		// Points 1 and 2 show their saved 3 and 2 stars. Point 3, the next level, blinks with no
		// stars, and point 4 and beyond stay hidden.
		Assert.Contains("Point1/Star3 (-15, 1.92) CompleteStarOnFast", look);
		Assert.Contains("Point2/Star2 (-13.95, 3.37) CompleteStarOnFast", look);
		Assert.DoesNotContain("Point2/Star3", look);
		Assert.Contains("Point3/Point (-12.9, 3.99) PointBlink", look);
		Assert.DoesNotContain("Point3/Star1", look);
		Assert.DoesNotContain("Point4/", look);
		// The camera focuses on the next level, pushed back inside the map's left edge.
		Assert.Equal(-19.18f + 5.4f * 16 / 9, Camera.main.transform.position.x, 3);
		Assert.Equal(3.99f, Camera.main.transform.position.y, 2);
	}

	[Fact]
	public void GatedPointStaysHiddenWhileStarsAreShort()
	{
		if (Fresh.Run(this)) return;
		Fresh.Start(("playerProgress", "31"));
		Host.Wait(3);
		// With progress at 31, point 31 stays hidden until the 30 earlier levels hold 3 stars
		// each, 90 in all, and the map is reloaded.
		Assert.False(Host.Find("MapView/Main/Points/Point31/Point").activeSelf);
		Assert.True(Host.Find("MapView/Main/Points/Point30/Point").activeSelf);
		for (int i = 1; i <= 30; i++) PlayerPrefs.SetInt("level" + i + "result", 3);
		Application.LoadLevel("MapScene");
		Host.Wait(1);
		Assert.True(Host.Find("MapView/Main/Points/Point31/Point").activeSelf);
	}

	[Fact]
	public void PanAndPinchStayWithinTheMapAndTheFirstZoomIsReported()
	{
		if (Fresh.Run(this)) return;
		Fresh.Start();
		Fresh.OpenMap();
		Host.Drag(-300, 0);
		Assert.True(Camera.main.transform.position.x > 0);
		Host.Drag(100000, 100000);
		// Worked example for the clamp: the left edge is -19.18 plus half the view width, 5.4 × 16
		// / 9 = 9.6, giving -9.58. The bottom edge is -10.8 + 5.4 = -5.4.
		Assert.Equal(-19.18f + 5.4f * 16 / 9, Camera.main.transform.position.x, 2);
		Assert.Equal(-10.8f + 5.4f, Camera.main.transform.position.y, 2);
		Host.Pinch(-300);
		Host.Pinch(-300);
		Host.Pinch(-300);
		// Pinching is limited to an orthographic size between 3.2 and 10.8, and of all the zooms
		// only the first sends a hit.
		Assert.Equal(3.2f, Camera.main.orthographicSize);
		Host.Pinch(300);
		Host.Pinch(300);
		Assert.Equal(10.8f, Camera.main.orthographicSize);
		Assert.Single(Fresh.Hits, h => h.StartsWith("event Camera zoom"));
	}

	[Fact]
	public void AnExceptionReachesAnalyticsAsAnExceptionHit()
	{
		if (Fresh.Run(this)) return;
		// The value "two" cannot be parsed as a number, so its FormatException is sent as a
		// non-fatal exception hit tagged with the scene name.
		Fresh.Start(("playerProgress", "two"));
		Host.Wait(3);
		Assert.Contains(Fresh.Hits, h => h.StartsWith("exception non-fatal | MapScene | FormatException"));
	}
}
