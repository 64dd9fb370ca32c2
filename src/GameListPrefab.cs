/*
 * Drives one row of the games list, showing either a saved pass-and-play game or a multiplayer
 * match, and routes its buttons to the shared menu, save and match controllers. Awake and OnEnable
 * start the row with player slots, status icons and result labels hidden. setPlayers then fills
 * the slots, the date and the Play/View text from gameInfo when onlineCheck is false. The button
 * handlers play the menu sound when effects are on, then confirm deletion, delete, decline or
 * load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class GameListPrefab : MonoBehaviour{

	public UISprite Online_icon;
	public UISprite OffLine_icon;

	public UILabel dateLabel;
	public UILabel invite;

	public List<UISprite> players;
	public List<UILabel> playerNames;
	/// <summary>
	/// gameInfo and onlineCheck must be set before setPlayers, DeleteGame or LoadGame run, because
	/// onlineCheck picks the branch and the local branches read gameInfo.
	/// </summary>
	public GameInfo gameInfo;
    public bool onlineCheck;
	public DateTime dateModified;
	public GameObject turnPostit;
	public GameObject gameEndedSign;
	public List<UITexture> ProfilePics;
	public UISprite GameBackground;
	public UISprite InvitedBackground;
	public GameObject AcceptButton;
	public GameObject DeclineButton;
	public GameObject DeleteButton;
	public GameObject WonLabel;
	public GameObject GameOver;
	public GameObject TiedLabel;
	public GameObject LostLabel;
	public GameObject CompleteLabel;
	public UILabel PlayButton;
	public bool invited = false;
	public bool playerQuit = false;
    
	/// <summary>
	/// Every slot and name starts hidden, so a player slot only appears once setPlayers turns it on
	/// for a human player.
	/// </summary>
	void Awake(){
		Online_icon.gameObject.SetActive (false);
		OffLine_icon.gameObject.SetActive (false);
		foreach(UISprite sprite in players)
		{
			sprite.gameObject.SetActive (false);
		}
		foreach(UILabel label in playerNames)
		{
			label.gameObject.SetActive (false);
		}
	}

	public void OnEnable()
	{
		WonLabel.SetActive (false);
		TiedLabel.SetActive (false);
		LostLabel.SetActive (false);
		CompleteLabel.SetActive (false);
	}

	/// <summary>
	/// Lays the row out as an ordinary game: date and standard background on, invite background and
	/// accept/decline buttons off, Play and Delete on, and every profile picture hidden.
	/// </summary>
	public void setOnline(bool online){
		dateLabel.gameObject.SetActive (true);
		invite.gameObject.SetActive (false);
		GameBackground.gameObject.SetActive (true);
		InvitedBackground.gameObject.SetActive (false);
		Online_icon.gameObject.SetActive (false);
		OffLine_icon.gameObject.SetActive (true);
		AcceptButton.SetActive (false);
		DeclineButton.SetActive (false);
		PlayButton.gameObject.SetActive (true);
		DeleteButton.SetActive (true);
		PlayButton.text = "Play";
		foreach(UITexture img in ProfilePics){
			img.gameObject.SetActive (false);		
		}
	}
    
	public void checkIfInvite()
	{
		invited = false;
		DeleteButton.SetActive (false);
		WonLabel.SetActive (false);
		LostLabel.SetActive (false);
		if (invited) {
			dateLabel.gameObject.SetActive (false);
			Online_icon.gameObject.SetActive (false);
			OffLine_icon.gameObject.SetActive (false);
			invite.gameObject.SetActive (true);
			GameBackground.gameObject.SetActive (false);
			InvitedBackground.gameObject.SetActive (true);
			AcceptButton.SetActive (true);
			DeclineButton.SetActive (true);
			PlayButton.gameObject.SetActive (false);
		} else {
			// Restores the normal row layout and also hides the turn post-it, which setOnline
			// leaves untouched.
			dateLabel.gameObject.SetActive (true);
			invite.gameObject.SetActive (false);
			GameBackground.gameObject.SetActive (true);
			InvitedBackground.gameObject.SetActive (false);
			AcceptButton.SetActive (false);
			DeclineButton.SetActive (false);
			PlayButton.gameObject.SetActive(true);
			turnPostit.SetActive(false);
		}
	}

	public void setPlayers()
	{
		WonLabel.SetActive (false);
		LostLabel.SetActive (false);
		TiedLabel.SetActive (false);
		CompleteLabel.SetActive (false);
		playerQuit = false;
		bool hidePlayButton = false;
		Debug.Log ("Setting players " + onlineCheck);
		foreach(UISprite sprite in players)
		{
			sprite.gameObject.SetActive (false);
		}
		foreach(UILabel label in playerNames)
		{
			label.gameObject.SetActive (false);
		}
		if (!onlineCheck)
		{
			// Slot i of players and playerNames pairs with gameInfo entry i, so both lists need at
			// least numPlayers items or indexing throws. Only entries typed exactly "Human" get a
			// slot, and a null name leaves the label's existing text.
			for (int i = 0; i < gameInfo.numPlayers; i++) {
				
				if (gameInfo.playerType[i] == "Human" ) {
					players [i].gameObject.SetActive (true);
					players [i].spriteName = "head_empty";
					playerNames [i].gameObject.SetActive (true);
					if (gameInfo.player [i] != null) {
						playerNames [i].text = gameInfo.player [i];
					}
				}
			}
			dateModified = gameInfo.dateModified;
			// ToLocalTime treats an Unspecified-kind value as UTC; the format gives 24-hour time,
			// then day without a leading zero, full month name and four-digit year.
			dateLabel.text = dateModified.ToLocalTime().ToString("HH:mm - d MMMM yyyy");
			if (gameInfo.GameEnded) {
				CompleteLabel.SetActive (true);
				PlayButton.text = "View";
			} else {
				CompleteLabel.SetActive (false);
				PlayButton.text = "Play";
			}
		}else
		{
			// Online rows hide Delete, and profile pictures stay hidden unless invited is true.
			DeleteButton.SetActive(false);
			if (!invited) {
				foreach (UITexture img in ProfilePics) {
					img.gameObject.SetActive (false);		
				}
			}
		}

		if (hidePlayButton) {
			PlayButton.gameObject.SetActive(false);		
		}
	}
		

	public void AcceptInvite() {
		if (GameController.instance.SFXEnabled) 
		{
			MasterAudio.PlaySound("menu");
		}
		LoadGame ();
	}
	public void DeclineInvite() {
		if (GameController.instance.SFXEnabled) 
		{
			MasterAudio.PlaySound("menu");
		}
		MainMenuControl.instance.DisplayGames ();
	}

	public void DeleteGameCheck()
	{
		if (GameController.instance.SFXEnabled) 
		{
			MasterAudio.PlaySound("menu");
		}
		MainMenuControl.instance.MatchToDelete = this;
		MainMenuControl.instance.ShowConfirmDeleteDialog ();
	}
	
	public void DeleteGame(){
		// The hit is opened first, filled with category, action and a label naming the game kind,
		// and sent only at the end, so the label must be added before sendHit.
		Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Event);
		Analytics.gua.addEventCategory("GameManagement");
		Analytics.gua.addEventAction("GameDeleted");
		if (!onlineCheck) {
			Analytics.gua.addEventLabel("LocalGame");
			SaveGameData.instance.DeleteLocalGame (gameInfo);
		} else 
		{
			Analytics.gua.addEventLabel("Multiplayer");
			MatchMaker.instance.LoadMatchesCheck = false;
			MainMenuControl.instance.DisplayGames();		
		}

		Analytics.gua.sendHit();
		DebugSettings.DebugLog ("Delete pressed");
	}
	
	public void LoadGame () {
		if (GameController.instance.SFXEnabled) 
		{
			MasterAudio.PlaySound("menu");
		}

		DebugSettings.DebugLog ("Loading game " + playerQuit);
        if (!onlineCheck)
        {
			// MatchOver is set before ContinuePassAndPlayGame so the resumed game already knows
			// whether it ended.
			GameController.instance.MatchOver = gameInfo.GameEnded;
			MatchMaker.instance.ContinuePassAndPlayGame(gameInfo);
        }
        else
        {
			// MatchEnding simply mirrors playerQuit, which setPlayers resets to false.
			if (playerQuit)
			{
				GameController.instance.MatchEnding = true;
			} else {
				GameController.instance.MatchEnding = false;
			}
        }
	}
}
