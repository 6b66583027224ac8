/*
 * Waits half a second after start, then loads the "MapScene" scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ArabicSupport;

public class AppStart : MonoBehaviour {

	void Start () {

		StartCoroutine("LoadGame");

	}
	
	IEnumerator LoadGame (){

		yield return new WaitForSeconds(0.5f);

		Application.LoadLevel("MapScene");

	}
	

}
