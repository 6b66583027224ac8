/*
 * Sets global time scale to five, fast-forwarding scaled-time animations.
 */
using UnityEngine;

public class SkipAnimationScript : MonoBehaviour {

	public static void SkipAnimation() {
		Time.timeScale = 5f;
	}
}
