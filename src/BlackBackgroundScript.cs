using UnityEngine;

/// <summary>
/// Exposes the last-awakened instance statically so other code can play this panel's show and hide
/// animations.
/// </summary>
public class BlackBackgroundScript : MonoBehaviour {

    public static BlackBackgroundScript instance;


	// Use this for initialization
	void Awake () {

        instance = this;
	
	}

    public void Show() {
        instance.GetComponent<Animator>().Play("BigLogoPanelShow");
    }

    public void Hide() {
        instance.GetComponent<Animator>().Play("BigLogoPanelHide");
    }
	
}
