/*
 * Keeps the session state of a dice game as a singleton set in Awake, so scene objects such as
 * dice reach it before their own Start runs. At start it turns stored sound and analytics prefs
 * into live settings and starts two web downloads, one for a version string and download link and
 * one for a news text. It also answers player and turn questions from gameData: who is playing,
 * whether it is the roll turn, and whether an untaken white six is showing. PlayerPrefs store 0
 * for never set, 1 for off and 2 for on, or for analytics 2 for refused.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;
using JSONMessage;

public class GameController : MonoBehaviour {

    //Make it a singleton
    public static GameController instance;
    public CurrentGameData gameData;
    public Tile selectedTile;

	public bool firstTurn = true;
    public bool lastRoundWarning;

	public List<string> PlayerArray;

	public PlayerInfo showingPlayer;

    public bool diceRolledThisTurn = false;
	public bool dieTakenThisRound = false;

	public List<Tile> currentTiles;



    public GameInfo gameInfo = null;

    public CurrentGames currentLocalGames;


    public bool OnlineGame = false;

    public bool MatchOver = false;
	public bool MatchEnding = false;

	public PopUpControl popUp;



	public string OnlineGameState;

    public bool endCap;

	public bool JustLaunched = true;



	public bool MusicEnabled = true;
	public bool SFXEnabled = true;

	
	public uint DCVersionNumberUint = 1;

	public string versionurl = "http://www.dicegame.example/s/dcversion.txt";
	public string newsurl = "http://www.dicegame.example/s/dcnews.txt";
	
	public string DCVersionNumber;
	public int releasenumber;
	public string downloadlink;


	public bool ConfirmTurnEnd = false;

	public string loadedversionnumber;
	public string[] loadednews;

	public PlaylistController playlist;

	public bool showHelp = false;
	
	

    void Awake()
    {
		instance = this;
		Application.targetFrameRate = 60;
        currentLocalGames = new CurrentGames();
    }

	/// <summary>
	/// Track 0 selects one clip and every other value the other; a disabled music setting mutes the
	/// clip right after it is triggered.
	/// </summary>
	public void playtrack(int track)
	{
		DebugSettings.DebugLog("Play music");
		
		if(track == 0)
		{
			playlist.TriggerPlaylistClip("cityslickers");
		}
		else
		{
			playlist.TriggerPlaylistClip("summercity");
		}
		if(!MusicEnabled)
		{
			playlist.MutePlaylist();
		}
	}

	void Start()
	{



			// 0 means the pref was never written, so a first run counts as on and saves 2.
			if(PlayerPrefs.GetInt("music" ) == 0 || PlayerPrefs.GetInt("music") == 2)
			{
				MusicEnabled = true;
				PlayerPrefs.SetInt("music", 2);
			}

			if(PlayerPrefs.GetInt("sfx" ) == 0 || PlayerPrefs.GetInt("sfx") == 2)
			{
				SFXEnabled = true;
				PlayerPrefs.SetInt("sfx", 2);
			}

			//if sound has been changed reload settings
			if(PlayerPrefs.GetInt("music" ) == 1)
			{
				MusicEnabled = false;
			}

			if(PlayerPrefs.GetInt("sfx" ) == 1)
			{
				SFXEnabled = false;
			}
			

		MusicEnable(MusicEnabled);
		SFXEnable(SFXEnabled);

		// Created before LoadNews starts, because that coroutine writes both slots.
		loadednews = new string[2];
		StartCoroutine(LoadVersionNumber());

		StartCoroutine(LoadNews());

		// A refusal stored by the consent dialog (2) is kept; otherwise analytics is on.
		bool refused = PlayerPrefs.GetInt("Analytics") == 2;
		if(Analytics.Instance)
		{
			Analytics.gua.analyticsDisabled = refused;
		}

		// Any stored value except a refusal is rewritten as 1, so the pref holds only 1 or 2
		// afterwards.
		PlayerPrefs.SetInt("Analytics", refused ? 2 : 1);
	}

	public void MusicEnable(bool on)
	{			
		Debug.Log(on);
		MusicEnabled = on;
		if(on)
		{
			PlayerPrefs.SetInt("music", 2);
			playlist.UnmutePlaylist();
			playlist.ResumePlaylist();
		} 
		else 
		{
			PlayerPrefs.SetInt("music", 1);
			playlist.PausePlaylist();
			playlist.MutePlaylist();
		}
	}

	public void SFXEnable(bool on)
	{
		SFXEnabled = on;
		if(on)
		{
			PlayerPrefs.SetInt("sfx", 2);
		}
		else
		{
			PlayerPrefs.SetInt("sfx", 1);
		}

	}

	void alertButtonClicked(string text)
	{


		// Unsubscribes first, so one registration handles a single click.
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
		if(text == "Agree")
		{
			if(Analytics.Instance)
			{
				Analytics.gua.analyticsDisabled = false;
			}
			PlayerPrefs.SetInt("Analytics", 1);
			PlayerPrefs.Save();
		}
		else
		{
			if(Analytics.Instance)
			{
				Analytics.gua.analyticsDisabled = true;
			}
			PlayerPrefs.SetInt("Analytics", 2);
		}

		PlayerPrefs.Save();
		
	}
	
	public IEnumerator LoadVersionNumber()
	{
		WWW www = new WWW(versionurl);
		yield return www;
		// A null or empty error means the request succeeded.
		if (www.error == null || www.error == string.Empty) 
		{
			Debug.Log("www returned");
			// Splits on '|'; e.g. "ab|cd" gives version "ab" and link "cd".
			string[] splitArray = www.text.Split(char.Parse("|"));

			loadedversionnumber = splitArray[0];
			downloadlink = splitArray[1];
			CheckVersionCode();
		} 
		else 
		{
			Debug.Log(www.error);
			loadedversionnumber = string.Empty;
		}
	}

	public IEnumerator LoadNews()
	{
		WWW www = new WWW(newsurl);
		yield return www;
		if (www.error == null || www.error == string.Empty) 
		{
			Debug.Log("www returned");
			// The first four characters become the headline slot and the rest the body; e.g.
			// "ABCDtext" gives "ABCD" and "text".
			loadednews[0] = www.text.Substring(0, 4);
			loadednews[1] = www.text.Substring(4, www.text.Length-4);
			NewsLoaded();
		} 
		else 
		{
			Debug.Log(www.error);
			loadednews[0] = string.Empty;
		}
	}

	public void CheckVersionCode()
	{
		if(loadedversionnumber != string.Empty)
		{
			Debug.Log(loadedversionnumber);
		}
	}

	public void NewsLoaded()
	{
		if(loadednews[0] != string.Empty)
		{
			Debug.Log(loadednews[0]);
			Debug.Log(loadednews[1]);
		}
	}

	public void ShowPopUp(float time, string type)
	{
	}


	public void StartGame(bool anim) {
		
		// On an online game's first turn the state is sent as "save" before the camera changes
		// view.
		if(firstTurn && OnlineGame) TurnControl.instance.GameCenterSend("save");
		
		Camera.main.GetComponent<CameraControl>().SetviewMode(anim);

	}
	



	public PlayerInfo GetPlayer(int player)
	{
		return gameData.players[player];
	}

	public PlayerInfo GetCurrentPlayer()
	{
		// currentDicePlayer is an index into players, not an id.
		return gameData.players[gameData.currentDicePlayer];
	}

	public bool isRollTurn()
	{
		// It is the roll turn when the player holding the dice is also the one due to roll.
		if(gameData.currentDicePlayer == gameData.playerToRoll)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public bool CheckForWhite6()
	{
		bool six = false;

		// Checks every white die; any untaken die showing six makes the result true.
		foreach(DiceInfo die in gameData.diceState.WhiteDice)
		{
			if(die.face == DiceEnum.DiceSide.six && !die.taken)
			{
				six = true;
			}
		}

		return six;
	}

}
