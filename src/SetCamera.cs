using UnityEngine;

public class SetCamera : MonoBehaviour {
	public Camera camera;

	// Use this for initialization
	void Awake () {
		camera = GetComponent<Camera> ();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
