/*
 * Plays levels with swipes and checks the board, stars, the clock, the menus and scene changes.
 * Each test reruns itself in a fresh load through Fresh.Run and starts with saved prefs through
 * Fresh.Start or Fresh.StartLevel. Most tests then replay solutions from Fresh.Moves. Fresh.Play
 * asserts after every swipe that a chipmunk stands on the given cell, and that it is waiting
 * exactly when the move says so.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Positions are whole board cells, so they compare exactly with the cell vectors used by the
	/// swipes.
	/// </summary>
	static Vector3 Chipmunk(int i) { return BoardManager.arrayChipmunksList[i].transform.position; }

	[Fact]
	public void Level1PlaysFromTheMapToTheCompleteMenuAndNextStartsLevel2WithItsOverlay()
	{
		if (Fresh.Run(this)) return;
		Fresh.Start(("comics1shown", 1));
		Fresh.OpenMap();
		Host.Tap("MapView/Main/Points/Point1/Point");
		Host.Wait(2);
		Assert.Equal("GameScene", Application.loadedLevelName);
		// The tutorial overlay sits beside the chipmunk's start cell (3, 4), pointing right.
		Assert.Contains("sprite Tutorial(Clone) (3.4, 4.4) TutorialSwipeRight", Host.Look());
		Fresh.Play(Fresh.Moves["1"]);
		Host.Wait(2);
		string look = Host.Look();
		Assert.Contains("canvas CompleteMenu(Clone)", look);
		Assert.Contains("image CompleteMenu(Clone)/Star3 CompleteStarOn", look);
		// With the full clock, the result is 3 stars, and progress moves on to level 2.
		Assert.Equal(3, PlayerPrefs.GetInt("level1result"));
		Assert.Equal("2", PlayerPrefs.GetString("playerProgress"));
		GameManager manager = GameManager.boardScript.GetComponent<GameManager>();
		int stars = GameManager.playerStars;
		// A second tap before the menu hides starts nothing more.
		Host.Find("CompleteMenu/NextButton").GetComponent<NextLevelButtonScript>().LoadNextLevel();
		Host.Click("CompleteMenu/NextButton");
		Host.Wait(2);
		Assert.Equal(stars + 3, GameManager.playerStars);
		Assert.Equal("2", GameManager.levelNumber);
		Assert.True(manager == GameManager.boardScript.GetComponent<GameManager>());
		Assert.Contains("sprite Tutorial2(Clone)", Host.Look());
		Assert.DoesNotContain("canvas CompleteMenu(Clone)", Host.Look());
	}

	[Fact]
	public void TheTutorialTakesRightDownRightAndIgnoresTheRest()
	{
		if (Fresh.Run(this)) return;
		// Without playerProgress the tutorial is active, so only the prompted direction moves the
		// chipmunk.
		Fresh.StartLevel("1");
		Host.Swipe(3, 4, "left");
		Host.Swipe(3, 4, "up");
		Host.Swipe(3, 4, "down");
		Host.Wait(1);
		Assert.Equal(new Vector3(3, 4, 0), Chipmunk(0));
		Host.Swipe(3, 4, "right");
		Host.Wait(1);
		Assert.Equal(new Vector3(8, 4, 0), Chipmunk(0));
		Host.Swipe(8, 4, "right");
		Host.Swipe(8, 4, "up");
		Host.Wait(1);
		Assert.Equal(new Vector3(8, 4, 0), Chipmunk(0));
		// The stage has moved to 2 after the first right swipe, and only down is taken from here.
		Assert.Equal(2, GameManager.tutorialStage);
		Host.Swipe(8, 4, "down");
		Host.Wait(1);
		Assert.Equal(new Vector3(8, 2, 0), Chipmunk(0));
	}

	[Fact]
	public void ACompletedLevelGivesStarsByTimeLeftKeepsTheBestAndIsReported()
	{
		if (Fresh.Run(this)) return;
		var printed = Fresh.StartLevel("1", ("playerProgress", "2"));
		// With 30 left the result is 2 stars; a later run with 10 left gives 1. The saved result
		// keeps the better 2, while CompleteMenu.levelResult shows this run's 1.
		GameManager.myTimer = 30;
		Fresh.Play(Fresh.Moves["1"]);
		Assert.Equal(2, PlayerPrefs.GetInt("level1result"));
		// Completing level 1 already sets levelNumber to the next level, before any button is
		// pressed.
		Assert.Equal("2", GameManager.levelNumber);
		Assert.Contains("REPORTING ACHIEVEMENT : ACHIEVEMENT_ID_FIRST_LEVEL", printed.ToString());
		Host.Click("CompleteMenu/RestartButton");
		Host.Wait(1);
		Assert.Equal("1", GameManager.levelNumber);
		GameManager.myTimer = 10;
		Fresh.Play(Fresh.Moves["1"]);
		Assert.Equal(1, CompleteMenu.levelResult);
		Assert.Equal(2, PlayerPrefs.GetInt("level1result"));
		Assert.Contains(Fresh.Hits, h => h.StartsWith("event Level complete | Level 01 | Time spent percent"));
	}

	[Fact]
	public void PauseAndEscapeStopAndResumeTheClock()
	{
		if (Fresh.Run(this)) return;
		Fresh.StartLevel("1", ("playerProgress", "2"));
		Host.Click("GameInterface/PauseButton");
		// While paused the clock stays frozen. After Resume it drops by 2 over two waits. The
		// first escape pauses again with no drop, and the second resumes, so it ends at 3 below
		// the paused value, checked to one decimal place.
		float paused = GameManager.myTimer;
		Host.Wait(2);
		Assert.Equal(paused, GameManager.myTimer);
		Assert.Contains("canvas PauseMenu(Clone)", Host.Look());
		Assert.Contains("text PauseMenu(Clone)/LevelNumberText: Level 1", Host.Look());
		Host.Click("PauseMenu/ResumeButton");
		Host.Wait(2);
		Assert.Equal(paused - 2, GameManager.myTimer, 1);
		Host.Key("escape");
		Host.Wait(1);
		Assert.Equal(paused - 2, GameManager.myTimer, 1);
		Host.Key("escape");
		Host.Wait(1);
		Assert.Equal(paused - 3, GameManager.myTimer, 1);
		Assert.DoesNotContain("canvas PauseMenu(Clone)", Host.Look());
	}

	[Fact]
	public void RestartFromThePauseMenuRebuildsTheBoardAndTheClock()
	{
		if (Fresh.Run(this)) return;
		Fresh.StartLevel("1", ("playerProgress", "2"));
		Host.Swipe(3, 4, "right");
		Host.Wait(1);
		Host.Click("GameInterface/PauseButton");
		Host.Click("PauseMenu/RestartButton");
		Host.Wait(1);
		Assert.Equal(new Vector3(3, 4, 0), Chipmunk(0));
		Assert.Single(BoardManager.arrayChipmunksList);
		// One wait after the restart the clock reads 59, so the plain level time is 60. The board
		// is rebuilt with its single chipmunk back on (3, 4).
		Assert.Equal(59f, GameManager.myTimer, 0);
		Assert.Equal(1, PauseButtonScript.state);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RunningOutOfTimeOpensTheFailMenuCountsTheFailAndARewardDoublesTheRestart()
	{
		if (Fresh.Run(this)) return;
		// Starting failCount at 29 makes this fail the 30th, which reports the 30-fails
		// achievement.
		var printed = Fresh.StartLevel("1", ("playerProgress", "2"), ("failCount", 29));
		GameManager.myTimer = 0.5f;
		Host.Wait(1);
		string look = Host.Look();
		Assert.Contains("canvas FailMenu(Clone)", look);
		// The fail picture follows the zone: level 1 is grass, 31 is snow and 66 is sand.
		Assert.Equal("FailedGrass", FailMenu.image.GetComponent<UnityEngine.UI.Image>().sprite.name);
		Assert.Equal(30, PlayerPrefs.GetInt("failCount"));
		Assert.Contains("REPORTING ACHIEVEMENT : YOUR_FAIL_30_ACHIEVEMENT_ID", printed.ToString());
		Assert.Contains("event Level fail | Level 01", Fresh.Hits);
		Host.Click("FailMenu/Timer");
		Assert.Contains("image FailMenu(Clone)/Timer Rewarded", Host.Look());
		Host.Click("FailMenu/RestartButton");
		Host.Wait(1);
		Assert.DoesNotContain("canvas FailMenu(Clone)", Host.Look());
		// The rewarded restart gives 120, so 119 after one wait, where a plain restart gives 59.
		Assert.Equal(119f, GameManager.myTimer, 0);
		Fresh.OpenLevel("31");
		Assert.Equal("FailedSnow", FailMenu.image.GetComponent<UnityEngine.UI.Image>().sprite.name);
		Fresh.OpenLevel("66");
		Assert.Equal("FailedSand", FailMenu.image.GetComponent<UnityEngine.UI.Image>().sprite.name);
	}

	[Fact]
	public void LevelsBuildWithTheirZonesPrefabsAndBlackBordersByAspect()
	{
		if (Fresh.Run(this)) return;
		Fresh.StartLevel("1");
		// Prefab index 8 holds tile 9, so these lists are zero-based against one-based file names.
		Assert.Same(Resources.Load<GameObject>("Prefabs/GrassTiles/9"), GameManager.boardScript.groundPrefabs[8]);
		Assert.Contains("136 tiles", Host.Look());
		// The orthographic size is 4 at the default screen; at 1024x768 the snow level gives
		// 4.875.
		Assert.Equal(4f, Camera.main.orthographicSize);
		Screen.width = 1024;
		Screen.height = 768;
		Fresh.OpenLevel("31");
		Assert.Same(Resources.Load<GameObject>("Prefabs/SnowObjects/Chipmunks/ChipmunkRed"), GameManager.boardScript.chipmunksPrefabs[0]);
		Assert.Contains("canvas TimeLineSnow(Clone)", Host.Look());
		Assert.Contains("156 tiles", Host.Look());
		Assert.Equal(4.875f, Camera.main.orthographicSize);
		Fresh.OpenLevel("66");
		Assert.Same(Resources.Load<GameObject>("Prefabs/SandTiles/1"), GameManager.boardScript.groundPrefabs[0]);
		Assert.Contains("canvas TimeLineSand(Clone)", Host.Look());
	}

	[Theory]
	[InlineData("2")]
	[InlineData("3")]
	[InlineData("4")]
	[InlineData("5")]
	[InlineData("6")]
	[InlineData("7")]
	[InlineData("8")]
	public void EachBoardRuleMovesTheChipmunksToTheirHouses(string level)
	{
		// The level goes in as the rerun's arguments so that each case runs in its own fresh load.
		if (Fresh.Run(this, new object[] { level })) return;
		Fresh.StartLevel(level, ("playerProgress", "50"));
		Fresh.Play(Fresh.Moves[level]);
		// In level 8 the waiting chipmunk later walks on, and a chipmunk must end on (6, 7).
		if (level == "8") Assert.NotNull(Fresh.ChipmunkAt(new Vector3(6, 7, 0)));
		Assert.True(BoardManager.completeMenu.GetComponent<Canvas>().enabled);
	}

	[Fact]
	public void ASwipeReleasedOnAWaitingChipmunkIsNotKeptForALaterSwipe()
	{
		if (Fresh.Run(this)) return;
		// Green waits on the arrow at (4, 5) again while red cleans the way round the board.
		Fresh.StartLevel("201", ("playerProgress", "50"));
		// Both chipmunks first stop waiting on their arrows, so the later swipes test whether a
		// swipe released on a waiting one is remembered.
		Fresh.Play("2 5 right 3 5 waits; 2 3 right 3 3 waits");
		Host.Swipe(4, 5, "down");
		Host.Wait(1);
		Assert.True(Fresh.ChipmunkAt(new Vector3(4, 5, 0)).isWaiting);
		Host.Swipe(4, 5, "up");
		Host.Wait(3);
		Assert.NotNull(Fresh.ChipmunkAt(new Vector3(4, 7, 0)));
		Host.Swipe(9, 2, "right");
		Host.Wait(2);
		Assert.NotNull(Fresh.ChipmunkAt(new Vector3(4, 7, 0)));
	}

	[Fact]
	public void NextAfterLevel30ReloadsTheSceneForLevel31()
	{
		if (Fresh.Run(this)) return;
		Fresh.StartLevel("30", ("playerProgress", "50"), ("comics3shown", 1));
		Fresh.Play(Fresh.Moves["30"]);
		GameManager manager = GameManager.boardScript.GetComponent<GameManager>();
		Host.Click("CompleteMenu/NextButton");
		// Frames are stepped one at a time, at most 60, until GameScene is left, so the test can
		// see LoadingScene in between. Unlike Next after level 1, a new GameManager is created.
		for (int frame = 0; frame < 60 && Application.loadedLevelName == "GameScene"; frame++) Engine.Frame();
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Host.Wait(2);
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal("31", GameManager.levelNumber);
		Assert.False(manager == GameManager.boardScript.GetComponent<GameManager>());
	}
}
