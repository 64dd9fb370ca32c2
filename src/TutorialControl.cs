/*
 * Shows the one-off tutorial popups and records in PlayerPrefs which have been dismissed, using 0
 * for not yet seen and 1 for dismissed. Each Show method opens the shared container, one of two
 * base panels and its own panel, then hides the turn controls and disables tile touch. Each Hide
 * method closes them, stores 1 and either restores controls and touch or hands back to the game
 * step the popup held up. Popups appear only in games with one player or of the GameCenter type.
 * Other code reaches these methods through the instance set in Awake, and the bool fields carry
 * state from a Show call to its later Hide.
 */
using UnityEngine;

public class TutorialControl : MonoBehaviour {

	public static TutorialControl instance;
	public GameObject TutorialContainer;
	public GameObject tutorialBase;
	public GameObject tutorialBasesmall;
	public GameObject firstTurn;
	public GameObject firstZoom;
	public GameObject endTurn;
	public GameObject hotelTutorialScore;
	public GameObject hotelTutorialNoScore;
	public GameObject shopTutorialScore;
	public GameObject shopTutorialNoScore;
	public GameObject taxiTutorial;
	public GameObject blueSix;
	public GameObject whiteSix;
	public GameObject ShieldTutorial;
	public GameObject loseTreeTutorial;
	/// <summary>
	/// taxiScore keeps the argument of ShowTaxiTutorial until HideTaxiTutorial forwards it to
	/// RoadDrawn.
	/// </summary>
	public bool taxiScore;
	/// <summary>
	/// ShowWhite marks a white-six request that arrived while the blue-six popup was open.
	/// </summary>
	public bool ShowWhite;
	public bool FirstTurnCheck;

	/// <summary>
	/// Each Awake overwrites the static reference, so the last instance to wake is the one other
	/// code reaches.
	/// </summary>
	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Sets all twelve flags back to 0, so each popup gated by a flag shows again on its next
	/// request, then confirms with an Android alert.
	/// </summary>
	public void ResetTutorials()
	{
		PlayerPrefs.SetInt ("firstTurnTutorial", 0);
		PlayerPrefs.SetInt ("firstZoomTutorial", 0);
		PlayerPrefs.SetInt ("hotelTutorialScore", 0);
		PlayerPrefs.SetInt ("hotelTutorialNoScore", 0);
		PlayerPrefs.SetInt ("shopTutorialScore", 0);
		PlayerPrefs.SetInt ("shopTutorialNoScore", 0);
		PlayerPrefs.SetInt ("taxiTutorial", 0);
		PlayerPrefs.SetInt ("shieldTutorial", 0);
		PlayerPrefs.SetInt ("endTurn", 0);
		PlayerPrefs.SetInt ("blueSix", 0);
		PlayerPrefs.SetInt ("whiteSix", 0);
		PlayerPrefs.SetInt ("loseTreeTutorial", 0);

		EtceteraAndroid.showAlert ("Tutorials", "Tutorials reset", "OK");
	}

	public void ShowFirstTurnTutorial()
	{
		// Held back while either six popup is open; HideBlueSixTutorial and HideWhiteSixTutorial
		// call this again after they close.
		if (PlayerPrefs.GetInt ("firstTurnTutorial") == 0) {
			if (GameController.instance.gameData.numPlayers == 1 || GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter) {
				if (!whiteSix.activeSelf  && !blueSix.activeSelf) {
					TutorialContainer.SetActive (true);
					tutorialBasesmall.SetActive (true);	
					firstTurn.SetActive (true);
					GUIInteractionControl.instance.TurnControlsVisible (false, true);
					TileInteractionControl.instance.DisableTouch ();
				}
			}
		} 
	}

	/// <summary>
	/// Stores 1 so the first-turn popup stays closed until ResetTutorials, then gives back turn
	/// controls and tile touch.
	/// </summary>
	public void HideFirstTurnTutorial()
	{
		TutorialContainer.SetActive (false);
		tutorialBasesmall.SetActive (false);	
		firstTurn.SetActive (false);
		PlayerPrefs.SetInt ("firstTurnTutorial", 1);
		GUIInteractionControl.instance.TurnControlsVisible (true, true);
		TileInteractionControl.instance.EnableTouch ();
	}

	/// <summary>
	/// Unlike the other Show methods this reads no PlayerPrefs flag, so in qualifying games it
	/// opens on every call. Other games go straight to highlighting the first shop score, the same
	/// step HideShieldTutorial runs once the popup closes.
	/// </summary>
	public void ShowShieldTutorial()
	{

			if (GameController.instance.gameData.numPlayers == 1 || GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter) {
				TutorialContainer.SetActive (true);
				tutorialBase.SetActive (true);
				ShieldTutorial.SetActive (true);
				GUIInteractionControl.instance.TurnControlsVisible (false, true);
				TileInteractionControl.instance.DisableTouch ();

			} else {
				ScoreUIControl.instance.HighLightFirstShopScore (ScoreControl.instance.scoredFirstNo, true);
		}

	}

	public void HideShieldTutorial()
	{
		TutorialContainer.SetActive (false);
		tutorialBase.SetActive (false);
		ShieldTutorial.SetActive (false);
		PlayerPrefs.SetInt ("shieldTutorial", 1);
		ScoreUIControl.instance.HighLightFirstShopScore (ScoreControl.instance.scoredFirstNo, true);
	}

	public void ShowFirstZoomTutorial()
	{
		if (PlayerPrefs.GetInt ("firstZoomTutorial") == 0) {
			if (GameController.instance.gameData.numPlayers == 1  || GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter) {
				TutorialContainer.SetActive (true);
				tutorialBasesmall.SetActive (true);	
				firstZoom.SetActive (true);
				GUIInteractionControl.instance.TurnControlsVisible (false, true);
				TileInteractionControl.instance.DisableTouch ();
			}
		}

	}

	public void HideFirstZoomTutorial()
	{
		TutorialContainer.SetActive (false);
		tutorialBasesmall.SetActive (false);	
		firstZoom.SetActive (false);
		PlayerPrefs.SetInt ("firstZoomTutorial", 1);
		GUIInteractionControl.instance.TurnControlsVisible (true, true);
		TileInteractionControl.instance.EnableTouch ();
	}


	public void ShowHotelTutorialScore()
	{
		// Here and in the other road popups the game step is deferred. Qualifying games show the
		// popup and RoadDrawn(true) runs from the Hide method, while other games call it at once.
		// When the flag is already 1, this method calls nothing at all.
		if (PlayerPrefs.GetInt ("hotelTutorialScore") == 0) {
			if (GameController.instance.gameData.numPlayers == 1 || GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter) {
				TutorialContainer.SetActive (true);
				tutorialBase.SetActive (true);	
				hotelTutorialScore.SetActive (true);
				GUIInteractionControl.instance.TurnControlsVisible (false, true);
				TileInteractionControl.instance.DisableTouch ();
			} else {
				GameController.instance.selectedTile.RoadDrawn (true);
			}
		} 
	}

	/// <summary>
	/// Unlike the first-turn and zoom Hide methods, this does not re-enable turn controls or touch
	/// itself; it ends with RoadDrawn(true), the same call the non-popup path makes.
	/// </summary>
	public void HideHotelTutorialScore()
	{
		TutorialContainer.SetActive (false);
		tutorialBase.SetActive (false);	
		hotelTutorialScore.SetActive (false);
		PlayerPrefs.SetInt ("hotelTutorialScore", 1);
		GameController.instance.selectedTile.RoadDrawn (true);
	}
	/// <summary>
	/// The no-score variant passes false to RoadDrawn on both paths, unlike the score variant
	/// above.
	/// </summary>
	public void ShowHotelTutorialNoScore()
	{
		if (PlayerPrefs.GetInt ("hotelTutorialNoScore") == 0) {
			if (GameController.instance.gameData.numPlayers == 1  || GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter) {
				TutorialContainer.SetActive (true);
				tutorialBase.SetActive (true);	
				hotelTutorialNoScore.SetActive (true);
				GUIInteractionControl.instance.TurnControlsVisible (false, true);
				TileInteractionControl.instance.DisableTouch ();
			} else {
				GameController.instance.selectedTile.RoadDrawn (false);
			}
		}
	}

	public void HideHotelTutorialNoScore()
	{
		TutorialContainer.SetActive (false);
		tutorialBase.SetActive (false);	
		hotelTutorialNoScore.SetActive (false);
		PlayerPrefs.SetInt ("hotelTutorialNoScore", 1);
		GameController.instance.selectedTile.RoadDrawn (false);
	}

	public void ShowShopTutorialScore()
	{
		// Same pattern as the hotel popups, with its own flag and panel.
		if (PlayerPrefs.GetInt ("shopTutorialScore") == 0) {
			if (GameController.instance.gameData.numPlayers == 1  || GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter) {
				TutorialContainer.SetActive (true);
				tutorialBase.SetActive (true);	
				shopTutorialScore.SetActive (true);
				GUIInteractionControl.instance.TurnControlsVisible (false, true);
				TileInteractionControl.instance.DisableTouch ();
			}  else {
				GameController.instance.selectedTile.RoadDrawn (true);
			}
		} 
	}

	public void HideShopTutorialScore()
	{
		TutorialContainer.SetActive (false);
		tutorialBase.SetActive (false);	
		shopTutorialScore.SetActive (false);
		PlayerPrefs.SetInt ("shopTutorialScore", 1);
		GameController.instance.selectedTile.RoadDrawn (true);
	}

	public void ShowShopTutorialNoScore()
	{
		if (PlayerPrefs.GetInt ("shopTutorialNoScore") == 0) {

			if (GameController.instance.gameData.numPlayers == 1 || GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter) {
				TutorialContainer.SetActive (true);
				tutorialBase.SetActive (true);	
				shopTutorialNoScore.SetActive (true);
				GUIInteractionControl.instance.TurnControlsVisible (false, true);
				TileInteractionControl.instance.DisableTouch ();
			}  else {
				GameController.instance.selectedTile.RoadDrawn (false);
			}
		} 
	}

	public void HideShopTutorialNoScore()
	{
		TutorialContainer.SetActive (false);
		tutorialBase.SetActive (false);	
		shopTutorialNoScore.SetActive (false);
		PlayerPrefs.SetInt ("shopTutorialNoScore", 1);
		GameController.instance.selectedTile.RoadDrawn (false);
	}


	/// <summary>
	/// score decides the RoadDrawn argument: other games pass it at once, and qualifying games
	/// store it in taxiScore for HideTaxiTutorial. Example: ShowTaxiTutorial(false) in a one-player
	/// game leaves taxiScore false, so the later Hide calls RoadDrawn(false).
	/// </summary>
	public void ShowTaxiTutorial (bool score)
	{
		if (PlayerPrefs.GetInt ("taxiTutorial") == 0) {
			if (GameController.instance.gameData.numPlayers == 1  || GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter) {
				taxiScore = score;
				TutorialContainer.SetActive (true);
				tutorialBasesmall.SetActive (true);	
				taxiTutorial.SetActive (true);
				GUIInteractionControl.instance.TurnControlsVisible (false, true);
				TileInteractionControl.instance.DisableTouch ();
			} else {
				GameController.instance.selectedTile.RoadDrawn (score);
			}
		} 
	}

	public void HideTaxiTutorial()
	{
		TutorialContainer.SetActive (false);
		tutorialBasesmall.SetActive (false);	
		taxiTutorial.SetActive (false);
		PlayerPrefs.SetInt ("taxiTutorial", 1);
		GameController.instance.selectedTile.RoadDrawn (taxiScore);
	}

	/// <summary>
	/// Nothing else runs on either path, and HideEndTurnTutorial only restores controls and touch.
	/// </summary>
	public void ShowEndTurnTutorial()
	{
		if (PlayerPrefs.GetInt ("endTurn") == 0) {
			if (GameController.instance.gameData.numPlayers == 1 || GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter) {
				TutorialContainer.SetActive (true);
				tutorialBasesmall.SetActive (true);	
				endTurn.SetActive (true);
				GUIInteractionControl.instance.TurnControlsVisible (false, true);
				TileInteractionControl.instance.DisableTouch ();
			}
		} 
	}

	public void HideEndTurnTutorial()
	{
		TutorialContainer.SetActive (false);
		endTurn.SetActive (false);
		tutorialBasesmall.SetActive (false);
		PlayerPrefs.SetInt ("endTurn", 1);
		GUIInteractionControl.instance.TurnControlsVisible (true, true);
		TileInteractionControl.instance.EnableTouch ();
	}

	public void ShowBlueSixTutorial()
	{
		// Suppressed while the lose-tree popup is open; the flag stays 0, so a later call can
		// still show it.
		if (PlayerPrefs.GetInt ("blueSix") == 0 && !loseTreeTutorial.activeSelf) {
			if (GameController.instance.gameData.numPlayers == 1 || GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter) {
				TutorialContainer.SetActive (true);
				tutorialBasesmall.SetActive (true);	
				blueSix.SetActive (true);
				GUIInteractionControl.instance.TurnControlsVisible (false, true);
				TileInteractionControl.instance.DisableTouch ();
			}
		} 
	}

	public void HideBlueSixTutorial()
	{
		TutorialContainer.SetActive (false);
		tutorialBasesmall.SetActive (false);	
		blueSix.SetActive (false);
		PlayerPrefs.SetInt ("blueSix", 1);
		GUIInteractionControl.instance.TurnControlsVisible (true, true);
		TileInteractionControl.instance.EnableTouch ();
		// ShowWhite is set when the white-six popup was asked for while this one was open. Showing
		// it now replays that deferred request. ShowFirstTurnTutorial then shows the first-turn
		// popup held back by this one, or does nothing while white six is up.
		if (ShowWhite) {
			ShowWhiteSixTutorial ();
		}
		ShowFirstTurnTutorial ();
	}

	public void ShowWhiteSixTutorial()
	{
		if (PlayerPrefs.GetInt ("whiteSix") == 0 && !loseTreeTutorial.activeSelf) {
			if (GameController.instance.gameData.numPlayers == 1 || GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter) {
				// Example: blue six is open when this runs, so ShowWhite becomes true and nothing
				// shows. HideBlueSixTutorial then calls this again; blue six is now inactive, so
				// the white panel opens and ShowWhite resets to false. The first-turn popup then
				// waits until HideWhiteSixTutorial.
				if (!blueSix.activeSelf) {
					TutorialContainer.SetActive (true);
					tutorialBase.SetActive (true);	
					whiteSix.SetActive (true);
					GUIInteractionControl.instance.TurnControlsVisible (false, true);
					TileInteractionControl.instance.DisableTouch ();
					ShowWhite = false;
				} else {
					ShowWhite = true;
				}
			}
		}
	}

	public void HideWhiteSixTutorial()
	{
		TutorialContainer.SetActive (false);
		tutorialBase.SetActive (false);	
		whiteSix.SetActive (false);
		PlayerPrefs.SetInt ("whiteSix", 1);
		GUIInteractionControl.instance.TurnControlsVisible (true, true);
		TileInteractionControl.instance.EnableTouch ();
		ShowFirstTurnTutorial ();
	}

	public void ShowLoseTreeTutorial()
	{
		if (PlayerPrefs.GetInt ("loseTreeTutorial") == 0) {
			Debug.Log (GameController.instance.gameData.numPlayers);
			Debug.Log (GameController.instance.gameData.gameType);
			if (GameController.instance.gameData.numPlayers == 1 || GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter) {
				Debug.Log ("Show tut");
				TutorialContainer.SetActive (true);
				tutorialBasesmall.SetActive (true);	
				loseTreeTutorial.SetActive (true);
				GUIInteractionControl.instance.TurnControlsVisible (false, true);
				TileInteractionControl.instance.DisableTouch ();
			} else {
				// Other games skip the popup and confirm the end of turn with true.
				TurnControl.instance.EndTurnConfirmed (true);
			}
		}
	}
	
	public void HideLoseTreeTutorial()
	{
		TutorialContainer.SetActive (false);
		tutorialBasesmall.SetActive (false);	
		loseTreeTutorial.SetActive (false);
		PlayerPrefs.SetInt ("loseTreeTutorial", 1);
		GUIInteractionControl.instance.TurnControlsVisible (true, true);
		TileInteractionControl.instance.EnableTouch ();
		// Closing passes false here, where the non-popup path in ShowLoseTreeTutorial passes true.
		TurnControl.instance.EndTurnConfirmed (false);
	}

}
