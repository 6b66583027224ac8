/*
 * Toggles pause from one button, keeping a static state (1 running, 2 paused) alongside
 * GameManager.gameIsPaused. Pausing sets Time.timeScale to 0, shows the pause menu canvas and
 * stops the music, and resuming reverses each of these. The pause menu's Timer and TimerText are
 * shown only when "timeFactor" is 1 and at least one rewarded-ad check reports an ad.
 */
using UnityEngine;

public class PauseButtonScript : MonoBehaviour
{
    public static int state = 1;

    /*
     * state=1  Game(not paused), active button
     * state=2  Pause(paused), active button
     */

    static bool adsAvailable;

    /// <summary>
    /// Pausing needs both gameIsPaused false and state 1, while resuming checks only state 2; if
    /// gameIsPaused is true while state is 1, a tap does nothing.
    /// </summary>
    public void pausedGame()
    {
        if (!GameManager.gameIsPaused && state == 1)
        {
            state = 2;
            GameManager.gameIsPaused = true;
            Time.timeScale = 0;
            BoardManager.pauseMenu.GetComponent<Canvas>().enabled = true;
            GameManager.soundManager.GetComponent<SoundManager>().PlayButton();
            GameManager.soundManager.GetComponent<SoundManager>().MusicOff();

            // A missing key counts as off, so the timer stays hidden.
            if (PlayerPrefs.HasKey("timeFactor") && PlayerPrefs.GetInt("timeFactor")==1)
            {
                if (AdManager.AdColonyStatusReward())
                {
                    adsAvailable = true;
                }
                if (Vungle.isAdvertAvailable())
                {
                    adsAvailable = true;
                }
                if (AdManager.UnityAdStatusReward())
                {
                    adsAvailable = true;
                }

                if (adsAvailable)
                {
                    BoardManager.pauseMenu.transform.Find("Timer").gameObject.SetActive(true);
                    BoardManager.pauseMenu.transform.Find("TimerText").gameObject.SetActive(true);
                }
                else
                {
                    BoardManager.pauseMenu.transform.Find("Timer").gameObject.SetActive(false);
                    BoardManager.pauseMenu.transform.Find("TimerText").gameObject.SetActive(false);
                }
                // Cleared after use, since the static flag would otherwise keep the timer visible
                // on later pauses after ads stop being available.
                adsAvailable = false;

            }
            else
            {
                BoardManager.pauseMenu.transform.Find("Timer").gameObject.SetActive(false);
                BoardManager.pauseMenu.transform.Find("TimerText").gameObject.SetActive(false);
            }
        }
        else if (state == 2)
        {
            state = 1;
            GameManager.gameIsPaused = false;
            Time.timeScale = 1;
            BoardManager.pauseMenu.GetComponent<Canvas>().enabled = false;
            GameManager.soundManager.GetComponent<SoundManager>().PlayButton();
            GameManager.soundManager.GetComponent<SoundManager>().MusicOn();
        }
    }
}
