/*
 * Moves the start or resume of a game into GameController and then loads the Loading scene.
 * Pass-and-play games are either created through GenerateGameData or read back as JSON from
 * PlayerPrefs. The game list is stored under one key and each game's data under its game id. Game
 * Center games arrive as UTF-8 JSON bytes. RematchGame sets a flag that makes LoadGameCenterGame
 * start a new game instead of loading the received state.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Newtonsoft.Json;
using System.Linq;
using JsonFx.Json;


public class MatchMaker : MonoBehaviour
{
		public static MatchMaker instance;

		public int nameCalls = 0;
		public bool LoadMatchesCheck=false;

		public bool rematch;
		public bool invitePlayers;

		public string gameWinner;

		void Awake ()
		{
				instance = this;
		}

		// Use this for initialization
		void Start ()
		{
		}

		public void LoadMatches ()
		{
				DebugSettings.DebugLog ("Loading Matches");
				if (!LoadMatchesCheck) {
						LoadMatchesCheck = true;
				}
		}

		public void LoadLocalGames ()
		{
				// GetString returns an empty string for a missing key, so with no saved list
				// currentLocalGames is left as it was.
				string localGames = PlayerPrefs.GetString ("PassAndPlayGameList");

				if (localGames.Length > 0) {				
						GameController.instance.currentLocalGames = JsonConvert.DeserializeObject<CurrentGames> (localGames);
				} 
		}

		public void CreateJoinOnlineGame (List<string> Players, int numplayers)
		{
				// no online games
		}

		public void CreatePassAndPlayGame (int players)
		{

				// The event is assembled between beginHit and sendHit and carries the player count
				// as its value.
				Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Event);
				Analytics.gua.addEventCategory("Matchmaking");
				Analytics.gua.addEventAction("GameCreated");
				Analytics.gua.addEventLabel("LocalGame");
				Analytics.gua.addEventValue(players);
				Analytics.gua.sendHit();

				GameController.instance.OnlineGame = false;
				// A freshly generated game starts on its first turn; ContinuePassAndPlayGame sets
				// this false instead.
				GameController.instance.firstTurn = true;

				GenerateGameData.instance.CreatePassAndPlay (players);

				Application.LoadLevel ("Loading");			

		}

		public void ContinuePassAndPlayGame (GameInfo gameInfo)
		{
				GameController.instance.OnlineGame = false;
				GameController.instance.firstTurn = false;
				string gameData = PlayerPrefs.GetString (gameInfo.gameId);
				GameController.instance.gameInfo = gameInfo;
				// The length check skips a missing key (empty string) and stored text of two
				// characters or fewer. In that case gameInfo is still assigned, but no scene
				// loads.
				if (gameData.Length > 2) {
						GameController.instance.gameData = JsonConvert.DeserializeObject<CurrentGameData> (gameData);					
						Application.LoadLevel ("Loading");	
				}
		}

		public void ListCurrentMatches ()
		{
								// no online games
		}

		public void LoadGameCenterGame (byte[] bytes)
		{	

				if (Application.loadedLevelName == "MainMenu") {
						MainMenuControl.instance.DisableTouch ();
				}

				DebugSettings.DebugLog ("LoadGameCenterGame");

				Debug.Log (bytes.Length);
				// Fewer than two bytes, or a pending rematch, leaves gameData untouched and goes
				// on to the Loading scene as a new game.
				if (bytes.Length < 2 || instance.rematch) {
						DebugSettings.DebugLog ("Creating new game");
				} else {				
						string gameDataString = Encoding.UTF8.GetString (bytes);
						DebugSettings.DebugLog ("Loading game from GameCenter Data");
						// The raw JSON text is kept alongside the parsed copy.
						GameController.instance.OnlineGameState = gameDataString;
						GameController.instance.gameData = JsonConvert.DeserializeObject<CurrentGameData> (gameDataString);
						DebugSettings.DebugLog ("Gametype" + GameController.instance.gameData.gameType);
				} 

				// Runs in both branches, so every load starts with an empty player list.
				GameController.instance.PlayerArray = new List<string> ();

				DebugSettings.DebugLog ("Loading main board");
				Application.LoadLevel ("Loading");			
		}

		public void RematchGame ()
		{
				Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Event);
				Analytics.gua.addEventCategory("Matchmaking");
				Analytics.gua.addEventAction("GameCRematched");
				Analytics.gua.sendHit();

				rematch = true;				
		}
}
