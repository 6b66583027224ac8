using System;
using UnityEngine;
using UnityEngine.UI;
using MovementEffects;

public class RatePopup : MonoBehaviour {

	//This script displays rate popups in main menu

	private static string likeTitle;
	private static string likeMessage;
	private static string likeYes;
	private static string likeNo;

	private static string rateTitle;
	private static string rateMessage;
	private static string rateSure;
	private static string rateNo;
	private static string rateLater;

	/// <summary>
	/// The texts are static and filled here. ShowDialog uses them, so it needs a RatePopup to have
	/// started first.
	/// </summary>
	void Start () {
		
		//Text vars
		likeTitle = GameManager.loadLanguageString ("LikeTitle");
		likeYes = GameManager.loadLanguageString ("LikeYes");
		likeNo = GameManager.loadLanguageString ("LikeNo");

		rateTitle = GameManager.loadLanguageString ("RateTitle");
		rateSure = GameManager.loadLanguageString ("RateSure");
		rateNo = GameManager.loadLanguageString ("RateNo");
		rateLater = GameManager.loadLanguageString ("RateLater");

	}

	//Show rate popup execution
	public static void ShowDialog() {

		// playerLikeGame values: missing asks "like?", 1 offers rating after a cooldown, and 0 (No
		// or Declined) or 2 (Rated) shows nothing.
		if (PlayerPrefs.HasKey ("playerLikeGame")) { //If there was player action before

			if (PlayerPrefs.GetInt ("playerLikeGame") == 1) { //Player said yes to like game question

				//Check "ask later" cooldawn
				int utc = (int)(DateTime.UtcNow - new DateTime (1970, 1, 1)).TotalSeconds;
				int lastTimeRateDialog = 1;
				if (PlayerPrefs.HasKey ("lastTimeRateDialog")) {
					lastTimeRateDialog = PlayerPrefs.GetInt ("lastTimeRateDialog");
					// 216000 s = 60 h × 3600 s.
					if ((utc - lastTimeRateDialog) > 216000) { 
						//show dialog after 60 hours
						ShowRateDialog ();
					}
				} else {
					ShowRateDialog ();
				}

			}

		} else { //Player haven't dialogs before
			
			ShowLikeDialog ();

		}

	}

	//Show question "Do you like game?"
	public static void ShowLikeDialog() {

		var androidDialog = new MobileNativeDialog ("", likeTitle, likeYes, likeNo);
		androidDialog.OnComplete += OnLikeDialogClose;

	}

	//Show rate dialog
	public static void ShowRateDialog() {

		var androidDialog = new MobileNativeRateUs ("", rateTitle, rateSure, rateNo, rateLater);
		androidDialog.OnComplete += OnRateDialogClose;
		androidDialog.SetAndroidAppUrl ("https://play.google.com/store/apps/details?id=com.example.puzzlegame");
		androidDialog.SetAppleId ("YOUR_APPLE_APP_ID");
		androidDialog.Start ();

	}

	//On like dialog answer
	private static void OnLikeDialogClose(MNDialogResult result) {

		switch(result) {
		case MNDialogResult.YES:
			Debug.Log("Yes button pressed");

			PlayerPrefs.SetInt ("playerLikeGame", 1); //Store data that he likes game and try to show him rate popup

			AnalyticsManager.LikeGame ("Yes"); //Log event

			ShowRateDialog ();
			break;
		case MNDialogResult.NO:
			Debug.Log("No button pressed");

			PlayerPrefs.SetInt ("playerLikeGame", 0); //Store data that he don't like game
			AnalyticsManager.LikeGame ("No"); //Log event
			break;
		}
	}

	//On rate popup answer
	private static void OnRateDialogClose(MNDialogResult result) {

		switch(result) {
		case MNDialogResult.RATED:
			Debug.Log ("Rate Option picked");
			PlayerPrefs.SetInt ("playerLikeGame", 2); //Store data that he rated (not asking him to rate again)
			break;
		case MNDialogResult.REMIND:
			Debug.Log ("Remind Option picked");
			int utc = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
			// playerLikeGame stays 1 on remind, so the rate dialog returns once 60 hours have
			// passed.
			PlayerPrefs.SetInt ("lastTimeRateDialog", utc); //Store data that he want to answer later, let him choose through 60 hours
			break;
		case MNDialogResult.DECLINED:
			Debug.Log("Declined Option picked");
			PlayerPrefs.SetInt ("playerLikeGame", 0); //Store data that he declined (not asking him to rate again)
			break;
		}
	}

}
