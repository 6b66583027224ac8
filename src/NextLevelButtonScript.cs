/*
 * Runs the next-level button on the level-complete screen and picks one of three routes: a comics
 * scene, a full reload through a loading scene, or an in-place rebuild of the level. Each route
 * fades an overlay by playing an Animator state and waiting for its length, then clears
 * GameManager's pause flag and re-enables BoardManager swipes before continuing. activeButton lets
 * the two level routes start only once per component.
 */
using UnityEngine;
using System.Collections;

public class NextLevelButtonScript : MonoBehaviour {

    bool activeButton = true;
    /// <summary>
    /// Levels after which a comics scene is due; each pairs with a "comicsNshown" PlayerPrefs key
    /// that is read here but not written.
    /// </summary>
    int comics2Level = 8;
    int comics3Level = 31;
    int comics4Level = 66;
    int comics5Level = 101;

    public void LoadNextLevel ()
    {
        // Puts the pause button back into its running state for whatever comes next.
        PauseButtonScript.state = 1;
        GameManager.soundManager.GetComponent<SoundManager>().PlayButton();
        // int.Parse throws FormatException if levelNumber is not an integer; for example level 31
        // without "comics3shown" goes to LoadComics.
        int level = int.Parse(GameManager.levelNumber);
        if ((level == comics2Level && !PlayerPrefs.HasKey("comics2shown")) || (level == comics3Level && !PlayerPrefs.HasKey("comics3shown")) || (level == comics4Level && !PlayerPrefs.HasKey("comics4shown")) || (level == comics5Level && !PlayerPrefs.HasKey("comics5shown")))
        {
            StartCoroutine("LoadComics");
        }
        else if (int.Parse(GameManager.levelNumber) == BoardManager.firstSnowLevel || int.Parse(GameManager.levelNumber) == BoardManager.firstSandLevel)
        {
            // Repeated taps are blocked, so a second tap cannot start a second scene load.
            if (activeButton)
            {
                StartCoroutine("LoadNextLevelCoroutine");
                activeButton = false;
            }
        }
        else if (activeButton)
        {
            StartCoroutine("LoadNextLevelCoroutineWithoutResources");
            activeButton = false;
        }
    }

    IEnumerator LoadComics()
    {
        CompleteMenu.blackFullscreen.GetComponent<Canvas>().enabled = true;
        CompleteMenu.blackFullscreen.GetComponent<Animator>().Play("BlackFullscreenHide");
        do
        {
            yield return null;
        }
        while (!CompleteMenu.blackFullscreen.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("BlackFullscreenHide"));
        yield return new WaitForSeconds(CompleteMenu.blackFullscreen.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        GameManager.gameIsPaused = false;
        BoardManager.swipeEnable = true;
        // The flags are cleared before the scene change so the comics scene does not start paused
        // or with swipes disabled.
        Application.LoadLevel("ComicsScene");
    }

    IEnumerator LoadNextLevelCoroutine()
    {
        GameManager.loadingScreenshot.GetComponent<Canvas>().enabled = true;
        GameManager.loadingScreenshot.GetComponent<Animator>().Play("LoadingScreenshotShow");

        do
        {
            yield return null;
        }
        while (!GameManager.loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("LoadingScreenshotShow"));

        yield return new WaitForSeconds(GameManager.loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        GameManager.gameIsPaused = false;
        BoardManager.swipeEnable = true;
        Time.timeScale = 1;
        // Stores the target scene name under "LoadingScene" before switching to the scene of that
        // name.
        PlayerPrefs.SetString("LoadingScene", "GameScene");
        Application.LoadLevel("LoadingScene");
    }

    IEnumerator LoadNextLevelCoroutineWithoutResources()
    {
        // The finished level's result is added to the star total once, before the old level is
        // torn down.
        GameManager.playerStars += GameManager.levelResult;
        // Kept in a local so this same menu is hidden and later destroyed whatever RestartLevel
        // does to BoardManager.completeMenu.
        GameObject oldCompleteMenu = BoardManager.completeMenu.gameObject;
        Time.timeScale = 1;


        GameManager.loadingScreenshot.GetComponent<Canvas>().enabled = true;
        GameManager.loadingScreenshot.GetComponent<Animator>().Play("LoadingScreenshotBackgroundOnlyShow");

        do
        {
            yield return null;
        }
        while (!GameManager.loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("LoadingScreenshotBackgroundOnlyShow"));

        // Counts unscaled real time, so the wait is unaffected by Time.timeScale.
        float time1 = GameManager.loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
        float start1 = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start1 + time1)
        {
            yield return null;
        }


        // Destroy takes effect at the end of the current frame, so these objects still exist while
        // RestartLevel runs in this same frame.
        Destroy(BoardManager.pauseMenu.gameObject);
        Destroy(BoardManager.boardHolder.gameObject);
        Destroy(BoardManager.timeLine.gameObject);
        
        

        oldCompleteMenu.GetComponent<Canvas>().enabled = false;




        GameManager.RestartLevel();

        GameManager.loadingScreenshot.GetComponent<Animator>().Play("LoadingScreenshotBackgroundOnlyHide");
        do
        {
            yield return null;
        }
        while (!GameManager.loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("LoadingScreenshotBackgroundOnlyHide"));

        float time2 = GameManager.loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
        float start2 = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start2 + time2)
        {
            yield return null;
        }


        GameManager.loadingScreenshot.GetComponent<Canvas>().enabled = false;
        GameManager.gameIsPaused = false;
        BoardManager.swipeEnable = true;
        GameManager.soundManager.GetComponent<SoundManager>().MusicOn();
        // The old menu is destroyed only after the new level is visible and input is re-enabled.
        Destroy(oldCompleteMenu);
    }



}
