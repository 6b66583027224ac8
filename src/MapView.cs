/*
 * Runs a scene's main menu, credits screen and scrollable world map, and keeps the map camera
 * inside fixed world bounds. Awake caches scene objects by hierarchy path into static fields, so
 * static click handlers can reach them and start coroutines on the stored instance. Those
 * coroutines play Animator states and wait for them to finish before switching objects on or off.
 * The string activeScreen is the shared mode: Update pans and pinch-zooms only while it equals
 * "map", but clamps the camera every frame. Start picks either the animated menu intro or a direct
 * return to the map, and Play and credits clicks are ignored until the intro sets
 * loadingIsFinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapView : MonoBehaviour
{

    /// <summary>
    /// Filled by path lookups in Awake and static so the static handlers can use them; a second
    /// MapView's Awake would overwrite every one of them.
    /// </summary>
    public static GameObject bigLogo;
    public static GameObject bigLogoPanel;
    public static GameObject creditsBackground;
    public static GameObject playButton;
    public static GameObject languageButton;
    public static GameObject achievementsButton;
    public static GameObject creditsButton;
    public static GameObject soundButton;
    public static GameObject backButton;
    public static GameObject languagesButtons;
    public static GameObject languageText;
    public static GameObject totalStarsText;
    public static GameObject mapSymbols;
    public static GameObject loadingScreenshot;
    public static GameObject blackFullscreen;
    public static GameObject aboutMenu;
    public static GameObject loadingScreenshotText;

    public static GameObject programmingTextTitle;
    public static GameObject programmingText;
    public static GameObject artTextTitle;
    public static GameObject artText1;
    public static GameObject artText2;
    public static GameObject soundTextTitle;
    public static GameObject specialThanksTextTitle;
    public static GameObject specialThanksText1;
    public static GameObject specialThanksText2;

    public static GameObject roadClosedText1;
    public static GameObject roadClosedText2;

    private Vector2 touch0;
    private Vector2 touch1;
    private Vector3 firstPosition;
    private Vector3 secondPosition;
    private Vector3 diffPosition;

    private float panSpeed = 125.0f;
    /// <summary>
    /// Set in Awake; the static Click methods start coroutines on it, so calling them before any
    /// MapView has awakened dereferences null.
    /// </summary>
    public static MapView instance = null;

    /// <summary>
    /// Set while two fingers are down and cleared only when no touches remain, so the finger left
    /// after a pinch cannot pan until every finger lifts.
    /// </summary>
    bool zoomed = false;
    /// <summary>
    /// Values are orthographic sizes, so maxZoom is the closest view and minZoom the farthest; 10.8
    /// equals cameraMaxY, so at minZoom the view spans exactly -10.8 to 10.8 vertically.
    /// </summary>
    private float maxZoom = 3.2f;
    private float minZoom = 10.8f;

    bool touched = false;
    /// <summary>
    /// True on frames where a single finger moves on the map, false on that finger's other phases;
    /// it is not reset while two or zero fingers touch.
    /// </summary>
    public static bool drag = false;
    public static bool pointClicked = false;

    /// <summary>
    /// Set only at the end of ShowMainMenu; being static it survives scene reloads, so after one
    /// full intro it stays true.
    /// </summary>
    public static bool loadingIsFinished;
    public float orthoZoomSpeed = 0.005f;

    /// <summary>
    /// Pan anchor captured on TouchPhase.Began; every later Moved frame offsets the camera from
    /// these, not from the previous frame.
    /// </summary>
    private Vector3 initialTouchPosition;
    private Vector3 initialCameraPosition;

    Vector3 bottomLeft;
    Vector3 topRight;

    /// <summary>
    /// Awake assigns these, replacing any Inspector values.
    /// </summary>
    public float cameraMaxY;
    public float cameraMinY;
    public float cameraMaxX;
    public float cameraMinX;

    /// <summary>
    /// One of "mainmenu", "about" or "map"; only "map" enables touch input in Update.
    /// </summary>
    public static string activeScreen;

    public static bool languageButtonsVisible;

    void Awake()
    {
        instance = this;
        activeScreen = "mainmenu";
        // Reset to the farthest view first; a stored "camerazoom" then replaces it as stored,
        // without being clamped to the zoom range here.
        Camera.main.orthographicSize = minZoom;
        bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, -10));
        if (PlayerPrefs.HasKey("camerazoom"))
        {
            Camera.main.orthographicSize = PlayerPrefs.GetFloat("camerazoom");
        }
        // World bounds for the visible area: 115.13 units wide and 21.6 high.
        cameraMinX = -19.18f;
        cameraMaxX = 95.95f;
        cameraMinY = -10.8f;
        cameraMaxY = 10.8f;
        // FindChild searches under this transform and returns null for a missing path, so renaming
        // a child makes .gameObject throw here.
        bigLogo = transform.FindChild("MainMenu/BigLogoImage").gameObject;
        bigLogoPanel = transform.FindChild("MainMenu/BigLogoPanel").gameObject;
        playButton = transform.FindChild("MainMenu/PlayButton").gameObject;
        achievementsButton = transform.FindChild("MainMenu/AchievementsButton").gameObject;
        languageButton = transform.FindChild("MainMenu/LanguageButton").gameObject;
        creditsButton = transform.FindChild("MainMenu/CreditsButton").gameObject;
        soundButton = transform.FindChild("MainMenu/SoundButton").gameObject;
        backButton = transform.FindChild("MainMenu/BackButton").gameObject;
        languagesButtons = transform.FindChild("MainMenu/Languages").gameObject;
        languageText = transform.FindChild("MainMenu/LanguageText").gameObject;
        totalStarsText = transform.FindChild("MapSymbols/TotalStarsText").gameObject;
        mapSymbols = transform.FindChild("MapSymbols").gameObject;
        // GameObject.Find searches the whole scene by name and returns only active objects.
        loadingScreenshot = GameObject.Find("LoadingScreenshot");
        blackFullscreen = GameObject.Find("BlackFullscreen");
        aboutMenu = transform.FindChild("AboutMenu").gameObject;
        creditsBackground = transform.FindChild("AboutMenu/BigLogoPanel").gameObject;
        loadingScreenshotText = GameObject.Find("LoadingScreenshotText");

        programmingTextTitle = transform.FindChild("AboutMenu/GameObject/ProgrammingTextTitle").gameObject;
        programmingText = transform.FindChild("AboutMenu/GameObject/ProgrammingText").gameObject;
        artTextTitle = transform.FindChild("AboutMenu/GameObject/ArtTextTitle").gameObject;
        artText1 = transform.FindChild("AboutMenu/GameObject/ArtText1").gameObject;
        artText2 = transform.FindChild("AboutMenu/GameObject/ArtText2").gameObject;
        soundTextTitle = transform.FindChild("AboutMenu/GameObject/SoundTextTitle").gameObject;
        specialThanksTextTitle = transform.FindChild("AboutMenu/GameObject/SpecialThanksTextTitle").gameObject;
        specialThanksText1 = transform.FindChild("AboutMenu/GameObject/SpecialThanksText1").gameObject;
        specialThanksText2 = transform.FindChild("AboutMenu/GameObject/SpecialThanksText2").gameObject;

        roadClosedText1 = transform.FindChild("Main/Points/ClosedWinterRoad/RoadClosedText").gameObject;
        roadClosedText2 = transform.FindChild("Main/Points/ClosedSandRoad/RoadClosedText").gameObject;

        // Overlays start hidden; Start, which runs after every Awake, can re-enable the loading
        // screenshot when returning from a game.
        blackFullscreen.GetComponent<Canvas>().enabled = false;
        loadingScreenshot.GetComponent<Canvas>().enabled = false;
    }

    public static void ClickPlay()
    {
        if (loadingIsFinished)
        {
            instance.StartCoroutine("ShowMap");
        }
    }

    public static void ClickCreditsShow()
    {
        if (loadingIsFinished)
        {
            instance.StartCoroutine("ShowCredits");
        }
    }

    public static void ClickCreditsHide()
    {
        if (loadingIsFinished)
        {
            instance.StartCoroutine("HideCredits");
        }
    }

    /// <summary>
    /// Shows the language list and the sound button alternately; the flag records which one is
    /// currently up.
    /// </summary>
    public static void ShowHideLanguageButtons ()
    {
        if (!languageButtonsVisible)
        {
            languagesButtons.SetActive(true);
            soundButton.SetActive(false);
            languageButtonsVisible = true;
        }
        else
        {
            languagesButtons.SetActive(false);
            soundButton.SetActive(true);
            languageButtonsVisible = false;
        }
    }

    /// <summary>
    /// Saves the choice, then reloads each cached localized text so visible labels change at once;
    /// a new localized label in this scene needs its own Reload call here.
    /// </summary>
    public static void SetLanguage (string lang)
    {
        GameManager.currentLanguage = lang;
        PlayerPrefs.SetString("language", lang);
        languageText.GetComponent<TextGetLocalizationString>().Reload();
        totalStarsText.GetComponent<TextGetLocalizationString>().Reload();
        loadingScreenshotText.GetComponent<TextGetLocalizationString>().Reload();
        programmingTextTitle.GetComponent<TextGetLocalizationString>().Reload();
        programmingText.GetComponent<TextGetLocalizationString>().Reload();
        artTextTitle.GetComponent<TextGetLocalizationString>().Reload();
        artText1.GetComponent<TextGetLocalizationString>().Reload();
        artText2.GetComponent<TextGetLocalizationString>().Reload();
        soundTextTitle.GetComponent<TextGetLocalizationString>().Reload();
        specialThanksTextTitle.GetComponent<TextGetLocalizationString>().Reload();
        specialThanksText1.GetComponent<TextGetLocalizationString>().Reload();
        specialThanksText2.GetComponent<TextGetLocalizationString>().Reload();
        roadClosedText1.GetComponent<TextGetLocalizationString>().Reload();
        roadClosedText2.GetComponent<TextGetLocalizationString>().Reload();
    }

    /// <summary>
    /// Contains no yield, so its whole body runs as soon as it is invoked.
    /// </summary>
    IEnumerator ShowCredits()
    {
        activeScreen = "about";
        aboutMenu.SetActive(true);
        aboutMenu.GetComponent<Animator>().Play("AboutMenuShow");
        creditsBackground.GetComponent<Animator>().Play("BigLogoPanelShow");
        return null;
    }

    /// <summary>
    /// activeScreen changes at once, while aboutMenu is deactivated only after the hide animation
    /// has played through.
    /// </summary>
    IEnumerator HideCredits()
    {
        activeScreen = "mainmenu";
        aboutMenu.GetComponent<Animator>().Play("AboutMenuHide");
        creditsBackground.GetComponent<Animator>().Play("BigLogoPanelHide");
        // Play takes effect on a later Animator update, so the current state still reads the old
        // one for now; this polls each frame until the new state is current and never ends if it
        // never is.
        do
        {
            yield return null;
        }
        while (!creditsBackground.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("BigLogoPanelHide"));
        // WaitForSeconds counts scaled time, so the state's length in seconds is waited in game
        // time.
        yield return new WaitForSeconds(creditsBackground.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        aboutMenu.SetActive(false);
    }

    /// <summary>
    /// Unlike Play and credits, this is not gated by loadingIsFinished.
    /// </summary>
    public static void ClickBack()
    {
        instance.StartCoroutine("ClickBackCoroutine");
    }

    IEnumerator ClickBackCoroutine()
    {

        // Menu objects are reactivated before their Animators are played, since an inactive
        // object's Animator does not run.
        mapSymbols.SetActive(false);
        bigLogoPanel.SetActive(true);
        backButton.SetActive(false);
        bigLogo.SetActive(true);
        playButton.SetActive(true);
        if (AchievementManager.loggedIn)
        {
            achievementsButton.SetActive(true);
        }
        creditsButton.SetActive(true);
        languageButton.SetActive(true);
        bigLogo.GetComponent<Animator>().Play("BigLogoShow");
        playButton.GetComponent<Animator>().Play("ShowButtonPlayAfterHide");
        if (AchievementManager.loggedIn)
        {
            achievementsButton.GetComponent<Animator>().Play("ShowButtonAfterHide");
        }
        creditsButton.GetComponent<Animator>().Play("ShowButtonAfterHide");
        bigLogoPanel.GetComponent<Animator>().Play("BigLogoPanelShow");
        languageButton.GetComponent<Animator>().Play("ShowButtonLanguageAfterHide");
        soundButton.GetComponent<Animator>().Play("ShowButtonLanguageAfterHide");
        do
        {
            yield return null;
        }
        while (!languageButton.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ShowButtonLanguageAfterHide"));
        yield return new WaitForSeconds(languageButton.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        languageText.SetActive(true);
        // Set only after the animation, so Update keeps handling map touches while the menu slides
        // back in.
        activeScreen = "mainmenu";
    }


    void Start()
    {
        // The key is deleted at once, so it acts for one load only; the menu objects are hidden
        // without animation and the map becomes active immediately.
        if (PlayerPrefs.HasKey("ToMapFromGame"))
        {
            Debug.Log("tomap");
            PlayerPrefs.DeleteKey("ToMapFromGame");
            bigLogo.SetActive(false);
            bigLogoPanel.SetActive(false);
            playButton.SetActive(false);
            if (AchievementManager.loggedIn)
            {
                achievementsButton.SetActive(false);
            }
            languageButton.SetActive(false);
            creditsButton.SetActive(false);
            backButton.SetActive(true);
            languageText.SetActive(false);
            mapSymbols.SetActive(true);
            activeScreen = "map";
            StartCoroutine("ToMapFromGameCoroutine");

        }
        else
        {
            Debug.Log("firshlaunch");
            StartCoroutine("ShowMainMenu");
        }
    }


    IEnumerator ToMapFromGameCoroutine()
    {

        loadingScreenshot.GetComponent<Canvas>().enabled = true;

        // The do-while yields at least one frame even if no level is loading.
        do yield return null; while (Application.isLoadingLevel);

        loadingScreenshot.GetComponent<Animator>().Play("LoadingScreenshotHide");
        do
        {
            yield return null;
        }
        while (!loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("LoadingScreenshotHide"));

        yield return new WaitForSeconds(loadingScreenshot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        loadingScreenshot.GetComponent<Canvas>().enabled = false;

        yield return null;
    }

    /// <summary>
    /// Intro order: wait for loading plus one second, logo, Play, achievements only when logged in,
    /// credits, then sound and language together; each step after the logo waits its state's length
    /// before the next begins.
    /// </summary>
    IEnumerator ShowMainMenu()
    {
        do yield return null; while (Application.isLoadingLevel);

        yield return new WaitForSeconds(1);

        bigLogo.GetComponent<Animator>().Play("BigLogoJump");
        do
        {
            yield return null;
        }
        while (!bigLogo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("BigLogoJump"));

        playButton.GetComponent<Animator>().Play("ShowButton");
        do
        {
            yield return null;
        }
        while (!playButton.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ShowButton"));

        yield return new WaitForSeconds(playButton.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        if (AchievementManager.loggedIn)
        {
            achievementsButton.GetComponent<Animator>().Play("ShowButton");
            do
            {
                yield return null;
            }
            while (!achievementsButton.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ShowButton"));

            yield return new WaitForSeconds(achievementsButton.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        }

        creditsButton.GetComponent<Animator>().Play("ShowButton");
        do
        {
            yield return null;
        }
        while (!creditsButton.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ShowButton"));

        yield return new WaitForSeconds(creditsButton.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);

        soundButton.GetComponent<Animator>().Play("ShowButton");
        languageButton.GetComponent<Animator>().Play("ShowButton");
        do
        {
            yield return null;
        }
        while (!languageButton.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ShowButton"));

        yield return new WaitForSeconds(languageButton.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        languageText.SetActive(true);
        loadingIsFinished = true;
        RatePopup.ShowDialog();
    }

    /// <summary>
    /// activeScreen switches to "map" before the hide animations, so panning works while they play;
    /// only bigLogoPanel's length is awaited before the deactivations.
    /// </summary>
    IEnumerator ShowMap()
    {
        backButton.SetActive(true);
        mapSymbols.SetActive(true);
        languageText.SetActive(false);
        languagesButtons.SetActive(false);
        soundButton.SetActive(true);
        languageButtonsVisible = false;
        activeScreen = "map";

        bigLogo.GetComponent<Animator>().Play("BigLogoHide");
        playButton.GetComponent<Animator>().Play("HideButton");
        achievementsButton.GetComponent<Animator>().Play("HideButtonAchiCred");
        creditsButton.GetComponent<Animator>().Play("HideButtonAchiCred");
        languageButton.GetComponent<Animator>().Play("HideButtonLanguage");
        soundButton.GetComponent<Animator>().Play("HideButtonLanguage");
        bigLogoPanel.GetComponent<Animator>().Play("BigLogoPanelHide");
        do
        {
            yield return null;
        }
        while (!bigLogoPanel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("BigLogoPanelHide"));

        yield return new WaitForSeconds(bigLogoPanel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        bigLogoPanel.SetActive(false);
        bigLogo.SetActive(false);
        playButton.SetActive(false);
        achievementsButton.SetActive(false);
        creditsButton.SetActive(false);
        languageButton.SetActive(false);
    }

    void Update()
    {
        if (activeScreen == "map")
        {
            if (Input.touchCount == 1 && !zoomed)
            {
                Touch initTouch = Input.GetTouch(0);
                if (initTouch.phase == TouchPhase.Began)
                {
                    initialTouchPosition = initTouch.position;
                    initialCameraPosition = Camera.main.transform.position;
                }
                if (initTouch.phase == TouchPhase.Moved)
                {
                    drag = true;
                    // Both points are converted with the current camera, so the difference is pure
                    // finger movement in world units; for example size 10.8 on a 1080-pixel-high
                    // screen gives 0.02 units per pixel, so 100 pixels right moves the camera 2
                    // units left and the map follows the finger.
                    Vector2 touchDeltaPosition = Camera.main.ScreenToWorldPoint(initTouch.position) - Camera.main.ScreenToWorldPoint(initialTouchPosition);
                    Vector3 cameraFuturePosition = initialCameraPosition;
                    cameraFuturePosition.x -= touchDeltaPosition.x;
                    cameraFuturePosition.y -= touchDeltaPosition.y;
                    Camera.main.transform.position = cameraFuturePosition;
                }
                else
                {
                    // Reached on Began, Stationary, Ended and Canceled frames.
                    drag = false;
                }
            }
        }

        if (activeScreen == "map")
        {
            if (Input.touchCount == 2)
            {
                zoomed = true;
                Touch touch0 = Input.GetTouch(0);
                Touch touch1 = Input.GetTouch(1);
              

                Vector2 touch0PrevPos = touch0.position - touch0.deltaPosition;
                Vector2 touch1PrevPos = touch1.position - touch1.deltaPosition;


                float prevMagnitude = (touch0PrevPos - touch1PrevPos).magnitude;
                float currentMagnitude = (touch0.position - touch1.position).magnitude;

                // Positive when the fingers move together, which grows the size and zooms out.
                float diff = prevMagnitude - currentMagnitude;

                if (Camera.main.orthographicSize >= maxZoom && Camera.main.orthographicSize <= minZoom)
                {
                    // The step scales with the current size; for example size 6, Screen.height
                    // 1080 and fingers 36 pixels closer gives 36 * 6 * 5 / 1080 = 1, so the size
                    // becomes 7.
                    Camera.main.orthographicSize += diff * Camera.main.orthographicSize * 5 / Screen.height;
                }
                Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize, maxZoom);
                Camera.main.orthographicSize = Mathf.Min(Camera.main.orthographicSize, minZoom);

                // Fires the first time the view is more than one unit closer than the farthest
                // zoom; the PlayerPrefs key keeps the analytics call to once while that key
                // persists.
                if (Camera.main.orthographicSize < (minZoom - 1) && !PlayerPrefs.HasKey("camerazoomed"))
                {
                    PlayerPrefs.SetInt("camerazoomed", 1);
                    AnalyticsManager.CameraZoom();
                }
            }
        }
        if (Input.touchCount == 0)
        {
            zoomed = false;
        }

        // Runs every frame on every screen; corners are measured once, so each check below uses
        // the positions from before any shift.
        topRight = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, -10));
        bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, -10));
        // Each check moves the camera by the overshoot; for example topRight.x at 97 against 95.95
        // shifts it 1.05 left, and the bottom and left checks run after the top and right ones, so
        // they win when the view exceeds the bounds.
        if (topRight.x > cameraMaxX)
        {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x - (topRight.x - cameraMaxX), Camera.main.transform.position.y, -10);
        }
        if (topRight.y > cameraMaxY)
        {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - (topRight.y - cameraMaxY), -10);
        }
        if (bottomLeft.x < cameraMinX)
        {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x + (cameraMinX - bottomLeft.x), Camera.main.transform.position.y, -10);
        }
        if (bottomLeft.y < cameraMinY)
        {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y + (cameraMinY - bottomLeft.y), -10);
        }
    }
}
