/*
 * Plays the CompleteTextShow state on the Animator, which must sit on the same object.
 */
using UnityEngine;

public class CompleteTextScript : MonoBehaviour {

	public void ShowText() {
		GetComponent<Animator>().Play("CompleteTextShow");
	}

}
