/*
 * Runs the loading screen: it clears the round's die-taken flag and starts an animation. On the
 * first run it asks whether to show help before going on; otherwise it loads the main board in the
 * background. The "showHelp" pref is set to 1 before asking, so the question appears only once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Loading : MonoBehaviour
{

	public GameObject Wheel1;
	public GameObject Wheel2;
	public GameObject Wheel3;
	public GameObject Wheel4;


	// Use this for initialization
	void Start()
	{
		GameController.instance.dieTakenThisRound = false;
		PlayAnim();

		if(PlayerPrefs.GetInt("showHelp") == 0)
		{
			PlayerPrefs.SetInt("showHelp", 1);

			EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;
			EtceteraAndroid.showAlert("Help", "This is your first game. Show help?", "Show Help", "Skip");
		}
		else
		{
			StartCoroutine(Load());
		}
	}


	void alertButtonClicked(string text)
	{
		

		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
		
		// Only "Skip" continues to the board; any other button opens the help scene with showHelp
		// set.
		if(text == "Skip")
		{
			StartCoroutine(Load());
		}
		else
		{
			GameController.instance.showHelp = true;
			Application.LoadLevel("Help");
		}	
	}

	IEnumerator Load()
	{		
		
		AsyncOperation async = Application.LoadLevelAsync("MainBoard");
		yield return async;
		DebugSettings.DebugLog("Loading complete");

	}





	public void PlayAnim()
	{			
		AnimatorTimeline.Play("TaxiAnim", true);
	}
}
