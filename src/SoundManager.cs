/*
 * Plays music and sound effects from the AudioSources on its own object. Awake splits those
 * sources into one music source, chosen by priority 129, and a pool of effect sources, then loads
 * the clips the scene needs. Each Play method uses the first idle pool source, so an effect is
 * dropped when every source is busy. Music volume fades through coroutines that share the
 * musicIsOn flag. The soundOn preference, reread by CheckSoundEnable, gates both effects and
 * music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

	private AudioClip[] swipeSoundsArray;
	private AudioClip soundArrow;
	private AudioClip soundRecoil;
	private AudioClip soundLever;
	private AudioClip soundBarrier;
	private AudioClip soundLevelFail;
	private AudioClip music;
	private AudioClip home;
	private AudioClip levelComplete;
	private AudioClip portalIn;
	private AudioClip portalOut;
	private AudioClip star1;
	private AudioClip star2;
	private AudioClip star3;
	private AudioClip button;
	private AudioClip comicsFrame;

	/// <summary>
	/// Copy of the soundOn preference; any value other than 1 silences the Play methods.
	/// </summary>
	private int soundIsEnable;

	/// <summary>
	/// Each fade sets this as it starts. A fade-in stops early once a fade-out clears it, and a
	/// fade-down stops once a fade-in sets it.
	/// </summary>
	private bool musicIsOn = true;

	AudioSource[] allAudioSources;
	List<AudioSource> audioSourceSound;
	AudioSource audioSourceMusic;

	void Awake() {

		// On first run sound defaults to on.
		if (!PlayerPrefs.HasKey ("soundOn")) {
			PlayerPrefs.SetInt ("soundOn", 1);
		}

		soundIsEnable = PlayerPrefs.GetInt ("soundOn");

		allAudioSources = GetComponents<AudioSource>();
		audioSourceSound = new List<AudioSource> ();
		for (int i = 0; i < allAudioSources.Length; i++) {
			// If several sources have priority 129, the last one becomes the music source; every
			// other source joins the effect pool.
			if (allAudioSources[i].priority == 129) {
				audioSourceMusic = allAudioSources [i];
			} else {
				audioSourceSound.Add (allAudioSources [i]);
			}
		}

		if (Application.loadedLevelName == "GameScene") {
			// Effect clips are loaded whatever the sound setting, so CheckSoundEnable can turn
			// effects on later in the scene.
			swipeSoundsArray = Resources.LoadAll<AudioClip> ("Sound/Swipe");
			soundArrow = Resources.Load<AudioClip> ("Sound/Level/Arrow");
			home = Resources.Load<AudioClip>("Sound/LevelComplete/Home");
			levelComplete = Resources.Load<AudioClip>("Sound/LevelComplete/LevelComplete");
			star1 = Resources.Load<AudioClip>("Sound/LevelComplete/Star1");
			star2 = Resources.Load<AudioClip>("Sound/LevelComplete/Star2");
			star3 = Resources.Load<AudioClip>("Sound/LevelComplete/Star3");
			portalIn = Resources.Load<AudioClip>("Sound/Portal/PortalIn");
			portalOut = Resources.Load<AudioClip>("Sound/Portal/PortalOut");
			soundLever = Resources.Load<AudioClip>("Sound/Level/Lever");
			soundBarrier = Resources.Load<AudioClip>("Sound/Level/Barrier");
			soundLevelFail = Resources.Load<AudioClip>("Sound/LevelFail/LevelFail");
			// Below BoardManager.firstSandLevel the snow recoil clip is used; at or above it, the
			// sand one.
			if (int.Parse (GameManager.levelNumber) < BoardManager.firstSandLevel) {
				soundRecoil = Resources.Load<AudioClip> ("Sound/Level/RecoilSnow");
			} else if (int.Parse (GameManager.levelNumber) >= BoardManager.firstSandLevel) {
				soundRecoil = Resources.Load<AudioClip> ("Sound/Level/RecoilSand");
			}
		} else if (Application.loadedLevelName == "ComicsScene") {
			comicsFrame = Resources.Load<AudioClip> ("Sound/ComicsFrame");
		}
		// The button clip and music load only when sound is on; if sound is switched on later,
		// CheckSoundEnable calls LoadMusic, which loads the button clip too.
		if (soundIsEnable == 1) {
			button = Resources.Load<AudioClip>("Sound/Button");
			LoadMusic ();
		}

	}

	/// <summary>
	/// In the game scene it plays one of tracks 1 to 11 once and schedules the next pick, since
	/// integer Random.Range excludes 12. The map scene loops the main theme, and other scenes load
	/// nothing.
	/// </summary>
	public void LoadMusic() {
		if (Application.loadedLevelName == "GameScene") {
			int rndNumber = Random.Range (1, 12);
			button = Resources.Load<AudioClip>("Sound/Button");
			music = Resources.Load<AudioClip>("Sound/GameMusic/GameMusic" + rndNumber.ToString());
			audioSourceMusic.clip = music;
			audioSourceMusic.loop = false;
			audioSourceMusic.Play();
			musicIsOn = true;
			StartCoroutine ("WaitMusicIsEnd");
		} else if (Application.loadedLevelName == "MapScene") {
			button = Resources.Load<AudioClip>("Sound/Button");
			music = Resources.Load<AudioClip>("Sound/MainTheme");
			audioSourceMusic.clip = music;
			audioSourceMusic.loop = true;
			audioSourceMusic.Play ();
		}
	}

	public void MusicOn() {
		StartCoroutine ("MusicOnCoroutine");
	}

	public void MusicOff() {
		StartCoroutine ("MusicOffCoroutine");
	}

	/// <summary>
	/// Unlike the other fade entry points, this one fades only when sound is enabled.
	/// </summary>
	public void MusicOffFast() {
		
		if (soundIsEnable == 1) {
			StartCoroutine ("MusicOffFastCoroutine");
		}
	}

	public void MusicQuiet() {
		StartCoroutine ("MusicQuietCoroutine");
	}

	/// <summary>
	/// Raises volume by 0.05 every 0.05 real seconds, about one second from silence to full.
	/// realtimeSinceStartup keeps the fade running while timeScale is 0 during pause.
	/// </summary>
	IEnumerator MusicOnCoroutine() {
		musicIsOn = true;
		float time = 0.05f;
		while (audioSourceMusic.volume < 1f) {
			audioSourceMusic.volume = audioSourceMusic.volume + 0.05f;
			float start = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < start + time) {
				yield return null;
			}
			if (!musicIsOn) {
				break;
			}
		}
	}

	/// <summary>
	/// Same stepping as the fade-in, downward to silence.
	/// </summary>
	IEnumerator MusicOffCoroutine() {
		musicIsOn = false;
		float time = 0.05f;
		while (audioSourceMusic.volume > 0f) {
			audioSourceMusic.volume = audioSourceMusic.volume - 0.05f;
			float start = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < start + time) {
				yield return null;
			}
			if (musicIsOn) {
				break;
			}
		}
	}

	/// <summary>
	/// Steps of 0.2 take full volume to silence in five steps, about a quarter second.
	/// </summary>
	IEnumerator MusicOffFastCoroutine() {
		musicIsOn = false;
		float time = 0.05f;
		while (audioSourceMusic.volume > 0f) {
			audioSourceMusic.volume = audioSourceMusic.volume - 0.2f;
			float start = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < start + time) {
				yield return null;
			}
			if (musicIsOn) {
				break;
			}
		}
	}
		
	/// <summary>
	/// Waits the clip's length in real time, then LoadMusic picks another track, so game music
	/// keeps chaining.
	/// </summary>
	IEnumerator WaitMusicIsEnd() {
		float time = music.length;
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time) {
			yield return null;
		}
		LoadMusic();
	}

	/// <summary>
	/// Lowers volume in 0.05 steps until it is 0.2 or less, leaving the music faintly audible.
	/// </summary>
	IEnumerator MusicQuietCoroutine() {
		musicIsOn = false;
		float time = 0.05f;
		while (audioSourceMusic.volume > 0.2f) {
			audioSourceMusic.volume = audioSourceMusic.volume - 0.05f;
			float start = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < start + time) {
				yield return null;
			}
			if (musicIsOn) {
				break;
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void PlaySwipe() {
		if (soundIsEnable == 1) {
			// Any loaded swipe clip may be picked, since integer Random.Range excludes the upper
			// bound.
			int swipeNumber = Random.Range(0, swipeSoundsArray.Length);
			for (int i = 0; i < audioSourceSound.Count; i++) {
				if (!audioSourceSound[i].isPlaying) {
					audioSourceSound[i].clip = swipeSoundsArray [swipeNumber];
					audioSourceSound[i].volume = 1f;
					audioSourceSound[i].Play ();
					break;
				}
			}
		}
	}

	public void PlayArrow() {
		if (soundIsEnable == 1) {
			for (int i = 0; i < audioSourceSound.Count; i++) {
				if (!audioSourceSound[i].isPlaying) {
					audioSourceSound[i].clip = soundArrow;
					audioSourceSound [i].volume = 0.9f;
					audioSourceSound[i].Play ();
					break;
				}
			}
		}
	}

	/// <summary>
	/// The comics frame clip is loaded only in ComicsScene.
	/// </summary>
	public void PlayComicsFrame() {
		if (soundIsEnable == 1) {
			for (int i = 0; i < audioSourceSound.Count; i++) {
				if (!audioSourceSound [i].isPlaying) {
					audioSourceSound [i].clip = comicsFrame;
					audioSourceSound [i].volume = 0.5f;
					audioSourceSound [i].Play ();
					break;
				}
			}
		}
	}

	public void PlayHome() {
		if (soundIsEnable == 1) {
			
			for (int i = 0; i < audioSourceSound.Count; i++) {
				if (!audioSourceSound[i].isPlaying) {
					audioSourceSound[i].clip = home;
					audioSourceSound [i].volume = 0.3f;
					audioSourceSound[i].Play ();
					break;
				}
			}
		}
	}

	public void PlayButton() {
		if (soundIsEnable == 1) {
			for (int i = 0; i < audioSourceSound.Count; i++) {
				if (!audioSourceSound[i].isPlaying) {
					audioSourceSound[i].clip = button;
					audioSourceSound [i].volume = 0.3f;
					audioSourceSound[i].Play ();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Plays whichever recoil clip, snow or sand, Awake chose for the level.
	/// </summary>
	public void PlayRecoil() {
		if (soundIsEnable == 1) {
			for (int i = 0; i < audioSourceSound.Count; i++) {
				if (!audioSourceSound[i].isPlaying) {
					audioSourceSound[i].clip = soundRecoil;
					audioSourceSound [i].volume = 0.8f;
					audioSourceSound[i].Play ();
					break;
				}
			}
		}
	}

	public void PlayLevelFail() {
		if (soundIsEnable == 1) {
			for (int i = 0; i < audioSourceSound.Count; i++) {
				if (!audioSourceSound[i].isPlaying) {
					audioSourceSound[i].clip = soundLevelFail;
					audioSourceSound [i].volume = 1f;
					audioSourceSound[i].Play ();
					break;
				}
			}
		}
	}

	public void PlayLever() {
		if (soundIsEnable == 1) {
			for (int i = 0; i < audioSourceSound.Count; i++) {
				if (!audioSourceSound[i].isPlaying) {
					audioSourceSound[i].clip = soundLever;
					audioSourceSound [i].volume = 0.4f;
					audioSourceSound[i].Play ();
					break;
				}
			}
		}
	}

	public void PlayBarrier() {
		if (soundIsEnable == 1) {
			for (int i = 0; i < audioSourceSound.Count; i++) {
				if (!audioSourceSound[i].isPlaying) {
					audioSourceSound[i].clip = soundBarrier;
					audioSourceSound [i].volume = 0.3f;
					audioSourceSound[i].Play ();
					break;
				}
			}
		}
	}

	/// <summary>
	/// The three star methods differ only in their clip.
	/// </summary>
	public void PlayStar1() {
		if (soundIsEnable == 1) {
			for (int i = 0; i < audioSourceSound.Count; i++) {
				if (!audioSourceSound[i].isPlaying) {
					audioSourceSound[i].clip = star1;
					audioSourceSound [i].volume = 1f;
					audioSourceSound[i].Play ();
					break;
				}
			}
		}
	}

	public void PlayStar2() {
		if (soundIsEnable == 1) {
			for (int i = 0; i < audioSourceSound.Count; i++) {
				if (!audioSourceSound[i].isPlaying) {
					audioSourceSound[i].clip = star2;
					audioSourceSound [i].volume = 1f;
					audioSourceSound[i].Play ();
					break;
				}
			}
		}
	}

	public void PlayStar3() {
		if (soundIsEnable == 1) {
			for (int i = 0; i < audioSourceSound.Count; i++) {
				if (!audioSourceSound[i].isPlaying) {
					audioSourceSound[i].clip = star3;
					audioSourceSound [i].volume = 1f;
					audioSourceSound[i].Play ();
					break;
				}
			}
		}
	}

	public void PlayLevelComplete() {
		if (soundIsEnable == 1) {
			for (int i = 0; i < audioSourceSound.Count; i++) {
				if (!audioSourceSound[i].isPlaying) {
					audioSourceSound[i].clip = levelComplete;
					audioSourceSound [i].volume = 1f;
					audioSourceSound[i].Play ();
					break;
				}
			}
		}
	}

	public void PlayPortalIn() {
		if (soundIsEnable == 1) {
			for (int i = 0; i < audioSourceSound.Count; i++) {
				if (!audioSourceSound[i].isPlaying) {
					audioSourceSound[i].clip = portalIn;
					audioSourceSound[i].volume = 0.8f;
					audioSourceSound[i].Play ();
					break;
				}
			}
		}
	}

	public void PlayPortalOut() {
		if (soundIsEnable == 1) {
			for (int i = 0; i < audioSourceSound.Count; i++) {
				if (!audioSourceSound[i].isPlaying) {
					audioSourceSound[i].clip = portalOut;
					audioSourceSound [i].volume = 0.8f;
					audioSourceSound[i].Play ();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Call after the soundOn preference changes. When on, it restarts music if the source is idle
	/// and fades it in; when off, it fades it out. Nothing happens if the key was never written.
	/// </summary>
	public void CheckSoundEnable()
	{
		if (PlayerPrefs.HasKey ("soundOn")) {
			soundIsEnable = PlayerPrefs.GetInt ("soundOn");
			if (soundIsEnable == 1) {
				if (!audioSourceMusic.isPlaying) {
					LoadMusic ();
				}
				MusicOn ();
			} else {
				MusicOff();
			}
		}
	}
}
