/*
 * Sets up one map point from its child objects: star icons, label and optional circle. Awake finds
 * the children by name. Start reads levelNumber and isActivePoint from the Point child's
 * PointScript, relying on that script's Awake having run first. The stored result for the level
 * picks how many stars animate in. An unplayed active point blinks, and the camera centres on the
 * point whose number equals the saved progress.
 */
using UnityEngine;

public class PointParentScript : MonoBehaviour {

	//This script displays no more than three stars for each point depending on game result

	private PointParentScript instance;
	private GameObject point;
	private GameObject star1;
	private GameObject star2;
	private GameObject star3;
	private GameObject label;

	private string levelNumber;
	private int levelResult;

	void Awake () {

		instance = this;

		// Transform.Find returns null when a child with that name is missing, so .gameObject then
		// throws.
		point = transform.Find ("Point").gameObject;
		star1 = transform.Find ("Star1").gameObject;
		star2 = transform.Find ("Star2").gameObject;
		star3 = transform.Find ("Star3").gameObject;
		label = transform.Find ("Label").gameObject;


	}

	void Start () {

		levelNumber = point.GetComponent<PointScript> ().levelNumber;

		// On level 1 the circle is hidden once progress is past 1; this parses
		// GameManager.playerProgress, not the PlayerPrefs value.
		if (levelNumber == "1" && int.Parse (GameManager.playerProgress) > 1) {

			GameObject circle = transform.Find ("Circle").gameObject;
			circle.gameObject.SetActive (false);

		}

		if (point.GetComponent<PointScript>().isActivePoint) { //If it's active point

			// GetInt returns 0 for a missing key, so an active level with no saved result ends in
			// the final else: no stars and a blinking point.
			levelResult = PlayerPrefs.GetInt ("level" + levelNumber + "result");

			Debug.Log ("levelNumber: " + levelNumber);
			Debug.Log ("levelResult: " + levelResult);

			// Results 3, 2 and 1 show that many stars; any other value is treated as no result.
			if (levelResult == 3) { //If result is three stars

				star1.GetComponent<Animator> ().Play ("CompleteStarOnFast");
				star2.GetComponent<Animator> ().Play ("CompleteStarOnFast");
				star3.GetComponent<Animator> ().Play ("CompleteStarOnFast");

			} else if (levelResult == 2) { //If result is two stars

				star1.GetComponent<Animator> ().Play ("CompleteStarOnFast");
				star2.GetComponent<Animator> ().Play ("CompleteStarOnFast");
				star3.SetActive (false);

			} else if (levelResult == 1) { //If result is one star

				star1.GetComponent<Animator> ().Play ("CompleteStarOnFast");
				star2.SetActive (false);
				star3.SetActive (false);

			} else {

				star1.SetActive (false);
				star2.SetActive (false);
				star3.SetActive (false);
				point.GetComponent<Animator> ().Play ("PointBlink");

				if (!PlayerPrefs.HasKey ("camerazoomed")) {
					
					float scaleFactor = transform.localScale.x;

					// Zoom scales with the point's x scale: 0.6 gives 10.8, and 0.3 gives 5.4.
					Camera.main.orthographicSize = scaleFactor*(10.8f)/(0.6f);

				}

			}

		} else { //If it's closed point

			star1.SetActive (false);
			star2.SetActive (false);
			star3.SetActive (false);
			label.SetActive (false);

		}

		// Compares against the raw saved string, so with no saved progress, which reads as an
		// empty string, no point takes focus; z stays at -10.
		if (levelNumber == PlayerPrefs.GetString ("playerProgress")) { //Camera focus

			Camera.main.transform.position = new Vector3 (point.transform.position.x, point.transform.position.y, -10);

		}

	}
	
	void Update () {



	}
		
}
