/*
 * Sets up the starting state of a new game on GameController.instance: the game record, one board
 * per player, the score tables, the dice and the road direction of each park square.
 * CreatePassAndPlay and CreateGameCenterGame are the two entry points. Each one assigns its new
 * CurrentGameData to the controller before calling ParkRandomization, because ParkRandomization
 * writes parkRandoms through the controller and CreateBaseBoardData reads it back for every
 * player. The five rolls are made once per game, so every player's board gets the same park roads.
 * Pass-and-play also saves the game to PlayerPrefs and shuffles the seating order; DebugSettings
 * flags can pre-mark trees and houses.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;

public class GenerateGameData : MonoBehaviour {


	/// <summary>
	/// Static handle that other code uses to reach this component; it holds whichever instance ran
	/// Awake last.
	/// </summary>
	public static GenerateGameData instance;

	// Use this for initialization
	void Awake () {
		// Unity runs Awake before any Start in the same load, so other components can use instance
		// from their Start methods.
		instance = this;
	}

	void Start () {
	
	}

	/// <summary>
	/// The board must be built before the score data is filled, because GenerateDefaultScoreData
	/// writes into playerBoard.scoreBoard, which CreateBaseBoardData creates. parkRandoms must
	/// already hold five values when this is called.
	/// </summary>
	private PlayerInfo CreatePlayer(string playerId, string playerNick)
	{
		PlayerInfo playerInfo = new PlayerInfo();
		PlayerBoard playerBoard = CreateBaseBoardData();
		playerInfo.playerId = playerId;
		playerInfo.playerNick = playerNick;
		playerInfo.playerBoard = playerBoard;
		GenerateDefaultScoreData(playerInfo);
		return playerInfo;
	}

	/// <summary>
	/// Sizes the per-player tracking lists, with every entry false: 6 hotel flags, 10 shop flags, 4
	/// shop-first flags and 7 trees. The first three counts equal the lengths of the point tables
	/// in SetDefaultScores (6, 10 and 4). Each list is replaced rather than appended to.
	/// </summary>
	private void GenerateDefaultScoreData(PlayerInfo playerInfo)
	{
		playerInfo.playerBoard.scoreBoard.hotelScores = new System.Collections.Generic.List<bool>(); 
		playerInfo.playerBoard.scoreBoard.hotelScores.Add(false);
		playerInfo.playerBoard.scoreBoard.hotelScores.Add(false);
		playerInfo.playerBoard.scoreBoard.hotelScores.Add(false);
		playerInfo.playerBoard.scoreBoard.hotelScores.Add(false);
		playerInfo.playerBoard.scoreBoard.hotelScores.Add(false);
		playerInfo.playerBoard.scoreBoard.hotelScores.Add(false);

		playerInfo.playerBoard.scoreBoard.shopScores = new System.Collections.Generic.List<bool>();
		playerInfo.playerBoard.scoreBoard.shopScores.Add(false);
		playerInfo.playerBoard.scoreBoard.shopScores.Add(false);
		playerInfo.playerBoard.scoreBoard.shopScores.Add(false);
		playerInfo.playerBoard.scoreBoard.shopScores.Add(false);
		playerInfo.playerBoard.scoreBoard.shopScores.Add(false);
		playerInfo.playerBoard.scoreBoard.shopScores.Add(false);
		playerInfo.playerBoard.scoreBoard.shopScores.Add(false);
		playerInfo.playerBoard.scoreBoard.shopScores.Add(false);
		playerInfo.playerBoard.scoreBoard.shopScores.Add(false);
		playerInfo.playerBoard.scoreBoard.shopScores.Add(false);


		playerInfo.playerBoard.scoreBoard.shopFirstScores = new System.Collections.Generic.List<bool>();
		playerInfo.playerBoard.scoreBoard.shopFirstScores.Add(false);
		playerInfo.playerBoard.scoreBoard.shopFirstScores.Add(false);
		playerInfo.playerBoard.scoreBoard.shopFirstScores.Add(false);
		playerInfo.playerBoard.scoreBoard.shopFirstScores.Add(false);

		// Seven tree entries are created, all unmarked, before the debug flag below is checked.
		playerInfo.playerBoard.treeData = new System.Collections.Generic.List<TreeData>();
		for (int i=0; i<7;++i)
		{
			TreeData treeData = new TreeData();
			treeData.marked = false;
			playerInfo.playerBoard.treeData.Add(treeData);
		}
		// With TreesPreMarked on, the first four of the seven trees start marked and the last
		// three stay unmarked.
		if (DebugSettings.instance.TreesPreMarked)
		{
			playerInfo.playerBoard.treeData[0].marked = true;
			playerInfo.playerBoard.treeData[1].marked = true;
			playerInfo.playerBoard.treeData[2].marked = true;
			playerInfo.playerBoard.treeData[3].marked = true;
		}
	}

	/// <summary>
	/// Reads the saved list of local games, appends the current gameInfo, and writes the whole list
	/// back under the same key. PlayerPrefs.GetString returns an empty string for a missing key,
	/// and in that case the in-memory currentLocalGames is used as it is. Nothing checks for an
	/// existing gameId, so each call adds another entry.
	/// </summary>
	private void AddGameIDtoPrefs()
	{
		string json =PlayerPrefs.GetString("PassAndPlayGameList");
		if (json.Length>0)
		{
			GameController.instance.currentLocalGames = JsonConvert.DeserializeObject<CurrentGames>(json);
		}
		// The stored JSON or the in-memory object may have no GameInfos list, so one is created
		// before the Add below.
		if (GameController.instance.currentLocalGames.GameInfos == null) {
			GameController.instance.currentLocalGames.GameInfos = new System.Collections.Generic.List<GameInfo>();
		}
		// The timestamp is set before serialization, so the saved copy carries it.
		GameController.instance.gameInfo.dateModified = DateTime.Now;
		GameController.instance.currentLocalGames.GameInfos.Add(GameController.instance.gameInfo);
		string serializedData = JsonConvert.SerializeObject(GameController.instance.currentLocalGames);
		PlayerPrefs.SetString("PassAndPlayGameList", serializedData);
	}

	public static string GetUniqueIdentifier()
	{
		// Returns a new random GUID in its standard string form; CreatePassAndPlay uses it as the
		// gameId.
		return System.Guid.NewGuid().ToString();
	}

	/// <summary>
	/// Builds a new offline game from MainMenuControl.instance.LocalPlayerNames.
	/// gameInfo.numPlayers takes the players argument, while gameData.numPlayers, the player list
	/// and the dice count come from the number of names.
	/// </summary>
	public void CreatePassAndPlay (int players)
	{
		GameController.instance.gameInfo = new GameInfo ();
		GameController.instance.gameInfo.GameEnded = false;
		GameController.instance.MatchOver = false;
		GameController.instance.gameInfo.player = new System.Collections.Generic.List<string> ();
		GameController.instance.gameInfo.gameId = GetUniqueIdentifier();
		GameController.instance.gameInfo.gameType = "Offline";
		GameController.instance.gameInfo.numPlayers = players;
		GameController.instance.gameInfo.playerType = new System.Collections.Generic.List<string> ();
		GameController.instance.gameInfo.dateCreated = DateTime.Now;

		CurrentGameData gameData = new CurrentGameData();
		gameData.RoundNumber = 1;

		// The new data has to be on the controller before ParkRandomization, which stores its
		// rolls through GameController.instance.gameData.
		GameController.instance.gameData = gameData;
		gameData.gameType = GameTypeEnum.GameType.PassAndPlay;
		gameData.numPlayers = MainMenuControl.instance.LocalPlayerNames.Count;
		gameData.currentPlayer = 0;
		gameData.playerToRoll = 0;
		gameData.currentDicePlayer = 0;
		gameData.GameToEnd = false;

		ParkRandomization();

		gameData.players = new System.Collections.Generic.List<PlayerInfo>();
		// Player ids are built as "00" + i: the names get "001", "002", and so on, and a tenth
		// name would get "0010".
		int i = 1;
		foreach (string player in MainMenuControl.instance.LocalPlayerNames) 
		{
			// playerType, players and gameInfo.player are filled in the same order. SetPlayerOrder
			// later reorders only gameData.players, so the gameInfo lists keep the order the names
			// were entered in.
			GameController.instance.gameInfo.playerType.Add("Human");
			gameData.players.Add(CreatePlayer("00" + i, player));
			GameController.instance.gameInfo.player.Add (player);
			i++;
		}
		GameController.instance.gameData = gameData;
		// Saves the gameInfo record, with its id, names and types, after all players are added and
		// before the seating order is shuffled.
		AddGameIDtoPrefs ();
		// Seats are shuffled before the dice are set up. SetDiceState reads numPlayers, which was
		// set earlier from the name count.
		SetPlayerOrder(players);
		SetDiceState();
		SetDefaultScores();
	}

	/// <summary>
	/// Builds game data for a GameCenter game. No gameInfo is created, nothing is saved to
	/// PlayerPrefs and seats are not shuffled. Players get empty nicks and fixed ids starting at
	/// "002".
	/// </summary>
	public void CreateGameCenterGame (int players)
	{
		CurrentGameData gameData = new CurrentGameData();
		gameData.RoundNumber = 1;
		
		GameController.instance.gameData = gameData;
		gameData.gameType = GameTypeEnum.GameType.GameCenter;
		gameData.numPlayers = players;
		gameData.currentPlayer = 0;
		gameData.playerToRoll = 0;
		gameData.currentDicePlayer = 0;
		
		ParkRandomization();
		
		gameData.players = new System.Collections.Generic.List<PlayerInfo>();
		// The checks are cumulative. For players = 4 they add "002", "003" and "004", giving three
		// PlayerInfo entries while numPlayers is 4. For players = 1 they add none, and for players
		// = 7 they add "002" through "005", because only exactly 6 adds "006".
		if (players >= 2) 
		{
			gameData.players.Add(CreatePlayer("002", string.Empty));
		}
		if (players >= 3) {
			gameData.players.Add(CreatePlayer("003", string.Empty));
		}
		if (players >= 4) {
			gameData.players.Add(CreatePlayer("004", string.Empty));
		}
		if (players >= 5) {
			gameData.players.Add(CreatePlayer("005", string.Empty));
		}
		if (players == 6) 
		{
			gameData.players.Add(CreatePlayer("006", string.Empty));
		}
		GameController.instance.gameData = gameData;
		// Scores and dice do not depend on each other, so their order here does not matter.
		SetDefaultScores();
		SetDiceState();
	}

	/// <summary>
	/// Builds the point tables that all players share and stores them once on gameData. Hotel
	/// values rise 2, 3, 5, 8, 11, 15, shop values rise 1 to 10 and shop bonuses are 3, 5, 7, 10.
	/// The list lengths match the per-player flag lists from GenerateDefaultScoreData. Any earlier
	/// scoreData is replaced.
	/// </summary>
	private void SetDefaultScores()
	{
		ScoreData scoreData = new ScoreData();
		scoreData.HotelBaseScoresDefaults = new System.Collections.Generic.List<int>();
		scoreData.HotelBaseScoresDefaults.Add(2);
		scoreData.HotelBaseScoresDefaults.Add(3);
		scoreData.HotelBaseScoresDefaults.Add(5);
		scoreData.HotelBaseScoresDefaults.Add(8);
		scoreData.HotelBaseScoresDefaults.Add(11);
		scoreData.HotelBaseScoresDefaults.Add(15);

		scoreData.ShopScoresDefaults = new System.Collections.Generic.List<int>();
		scoreData.ShopScoresDefaults.Add(1);
		scoreData.ShopScoresDefaults.Add(2);
		scoreData.ShopScoresDefaults.Add(3);
		scoreData.ShopScoresDefaults.Add(4);
		scoreData.ShopScoresDefaults.Add(5);
		scoreData.ShopScoresDefaults.Add(6);
		scoreData.ShopScoresDefaults.Add(7);
		scoreData.ShopScoresDefaults.Add(8);
		scoreData.ShopScoresDefaults.Add(9);
		scoreData.ShopScoresDefaults.Add(10);

		scoreData.ShopBonusesDefaults = new System.Collections.Generic.List<int>();
		scoreData.ShopBonusesDefaults.Add(3);
		scoreData.ShopBonusesDefaults.Add(5);
		scoreData.ShopBonusesDefaults.Add(7);
		scoreData.ShopBonusesDefaults.Add(10);

		scoreData.TaxiScoreDefault = 4;
		GameController.instance.gameData.scoreData = scoreData;
	}

	/// <summary>
	/// Builds a fixed 5×5 grid stored as RowList[row][column], with a new set of squares on every
	/// call. The hotel, shop and taxi squares are the same every time. The four Park squares and
	/// the CenterPark square are the only ones with road set to true, and their roadType comes from
	/// parkRandoms[0] through [4]. gameData and parkRandoms, with at least five entries, must
	/// already be set on the controller.
	/// </summary>
	public PlayerBoard CreateBaseBoardData()
	{
	//First make some boardSquares and their data
		PlayerBoard playerBoard = new PlayerBoard();
		ScoreBoard scoreBoard = new ScoreBoard();
		playerBoard.scoreBoard = scoreBoard;
		playerBoard.RowList = new System.Collections.Generic.List<System.Collections.Generic.List<BoardSquare>>();

		BoardSquare boardSquareRow1Column1 = new BoardSquare();
		BoardSquare boardSquareRow1Column2 = new BoardSquare();
		BoardSquare boardSquareRow1Column3 = new BoardSquare();
		BoardSquare boardSquareRow1Column4 = new BoardSquare();
		BoardSquare boardSquareRow1Column5 = new BoardSquare();

		boardSquareRow1Column1.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Hotel;
		boardSquareRow1Column1.road = false;

		boardSquareRow1Column2.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Shop;
		boardSquareRow1Column2.road = false;

		boardSquareRow1Column3.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Taxi;
		boardSquareRow1Column3.road = false;

		boardSquareRow1Column4.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Park;
		boardSquareRow1Column4.road = true;
	
		// Pairs of die values pick one of three directions: 1–2 gives EW, 3–4 gives SW and 5–6
		// gives SE. For example, parkRandoms[0] = 4 gives SW. A value outside 1–6 leaves roadType
		// at its default.
		if (GameController.instance.gameData.parkRandoms[0] == 1 ||
		    GameController.instance.gameData.parkRandoms[0] == 2)
		{
			boardSquareRow1Column4.roadType = RoadTypeEnum.RoadType.EW;
		}
		else if (GameController.instance.gameData.parkRandoms[0] == 3 ||
		         GameController.instance.gameData.parkRandoms[0] == 4)
		{
			boardSquareRow1Column4.roadType = RoadTypeEnum.RoadType.SW;
		}
		else if (GameController.instance.gameData.parkRandoms[0] == 5 ||
		         GameController.instance.gameData.parkRandoms[0] == 6)
		{
			boardSquareRow1Column4.roadType = RoadTypeEnum.RoadType.SE;
		}





		// Every park tile starts with House1 set. AllHousesChecked also sets House2 and House3.
		boardSquareRow1Column4.parkTile = new ParkTile();
		boardSquareRow1Column4.parkTile.House1 = true;
		if (DebugSettings.instance.AllHousesChecked)
		{
			boardSquareRow1Column4.parkTile.House2 = true;
			boardSquareRow1Column4.parkTile.House3 = true;
		}

		boardSquareRow1Column5.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Shop;
		boardSquareRow1Column5.road = false;

		System.Collections.Generic.List<BoardSquare> row1 = new System.Collections.Generic.List<BoardSquare>();
		row1.Add(boardSquareRow1Column1);
		row1.Add(boardSquareRow1Column2);
		row1.Add(boardSquareRow1Column3);
		row1.Add(boardSquareRow1Column4);
		row1.Add(boardSquareRow1Column5);

		playerBoard.RowList.Add(row1);




		BoardSquare boardSquareRow2Column1 = new BoardSquare();
		BoardSquare boardSquareRow2Column2 = new BoardSquare();
		BoardSquare boardSquareRow2Column3 = new BoardSquare();
		BoardSquare boardSquareRow2Column4 = new BoardSquare();
		BoardSquare boardSquareRow2Column5 = new BoardSquare();
		
		boardSquareRow2Column1.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Park;
		boardSquareRow2Column1.road = true;
		// The row 2 park square maps 1–2 to NE, 3–4 to NS and 5–6 to SE. For example, a roll of 6
		// gives SE.
		if (GameController.instance.gameData.parkRandoms[1] == 1 ||
		    GameController.instance.gameData.parkRandoms[1] == 2)
		{
			boardSquareRow2Column1.roadType = RoadTypeEnum.RoadType.NE;
		}
		else if (GameController.instance.gameData.parkRandoms[1] == 3 ||
		         GameController.instance.gameData.parkRandoms[1] == 4)
		{
			boardSquareRow2Column1.roadType = RoadTypeEnum.RoadType.NS;
		}
		else if (GameController.instance.gameData.parkRandoms[1] == 5 ||
		         GameController.instance.gameData.parkRandoms[1] == 6)
		{
			boardSquareRow2Column1.roadType = RoadTypeEnum.RoadType.SE;
		}
		boardSquareRow2Column1.parkTile = new ParkTile();
		boardSquareRow2Column1.parkTile.House1 = true;
		if (DebugSettings.instance.AllHousesChecked)
		{
			boardSquareRow2Column1.parkTile.House2 = true;
			boardSquareRow2Column1.parkTile.House3 = true;
		}
		boardSquareRow2Column2.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Taxi;
		boardSquareRow2Column2.road = false;
		boardSquareRow2Column3.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Hotel;
		boardSquareRow2Column3.road = false;
		boardSquareRow2Column4.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Shop;
		boardSquareRow2Column4.road = false;
		boardSquareRow2Column5.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Taxi;
		boardSquareRow2Column5.road = false;

		
		System.Collections.Generic.List<BoardSquare> row2 = new System.Collections.Generic.List<BoardSquare>();
		row2.Add(boardSquareRow2Column1);
		row2.Add(boardSquareRow2Column2);
		row2.Add(boardSquareRow2Column3);
		row2.Add(boardSquareRow2Column4);
		row2.Add(boardSquareRow2Column5);
		
		playerBoard.RowList.Add(row2);



		BoardSquare boardSquareRow3Column1 = new BoardSquare();
		BoardSquare boardSquareRow3Column2 = new BoardSquare();
		BoardSquare boardSquareRow3Column3 = new BoardSquare();
		BoardSquare boardSquareRow3Column4 = new BoardSquare();
		BoardSquare boardSquareRow3Column5 = new BoardSquare();
		
		boardSquareRow3Column1.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Taxi;
		boardSquareRow3Column1.road = false;
		boardSquareRow3Column2.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Shop;
		boardSquareRow3Column2.road = false;
		boardSquareRow3Column3.boardSquareType = BoardSquareTypeEnum.BoardSquareType.CenterPark;
		boardSquareRow3Column3.road = true;
		// The center park uses each of the six values on its own, so it can take six directions.
		// For example, parkRandoms[2] = 4 gives EW and 5 gives SW.
		if (GameController.instance.gameData.parkRandoms[2] == 1)
		{
			boardSquareRow3Column3.roadType = RoadTypeEnum.RoadType.NW;
		}
		else if (GameController.instance.gameData.parkRandoms[2] == 2)
		{
			boardSquareRow3Column3.roadType = RoadTypeEnum.RoadType.NS;
		}
		else if (GameController.instance.gameData.parkRandoms[2] == 3)
		{
			boardSquareRow3Column3.roadType = RoadTypeEnum.RoadType.NE;
		}
		else if (GameController.instance.gameData.parkRandoms[2] == 4)
		{
			boardSquareRow3Column3.roadType = RoadTypeEnum.RoadType.EW;
		}
		else if (GameController.instance.gameData.parkRandoms[2] == 5)
		{
			boardSquareRow3Column3.roadType = RoadTypeEnum.RoadType.SW;
		}
		else if (GameController.instance.gameData.parkRandoms[2] == 6)
		{
			boardSquareRow3Column3.roadType = RoadTypeEnum.RoadType.SE;
		}
		// The center square gets a centerParkTile instead of a parkTile. It starts with two houses
		// set, and AllHousesChecked also sets House3 and House4.
		boardSquareRow3Column3.centerParkTile = new CenterParkTile();
		boardSquareRow3Column3.centerParkTile.House1 = true;
		boardSquareRow3Column3.centerParkTile.House2 = true;
		if (DebugSettings.instance.AllHousesChecked)
		{
			boardSquareRow3Column3.centerParkTile.House3 = true;
			boardSquareRow3Column3.centerParkTile.House4 = true;	
		}
		boardSquareRow3Column4.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Taxi;
		boardSquareRow3Column4.road = false;
		boardSquareRow3Column5.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Hotel;
		boardSquareRow3Column5.road = false;
		
		System.Collections.Generic.List<BoardSquare> row3 = new System.Collections.Generic.List<BoardSquare>();
		row3.Add(boardSquareRow3Column1);
		row3.Add(boardSquareRow3Column2);
		row3.Add(boardSquareRow3Column3);
		row3.Add(boardSquareRow3Column4);
		row3.Add(boardSquareRow3Column5);
		
		playerBoard.RowList.Add(row3);



		BoardSquare boardSquareRow4Column1 = new BoardSquare();
		BoardSquare boardSquareRow4Column2 = new BoardSquare();
		BoardSquare boardSquareRow4Column3 = new BoardSquare();
		BoardSquare boardSquareRow4Column4 = new BoardSquare();
		BoardSquare boardSquareRow4Column5 = new BoardSquare();
		
		boardSquareRow4Column1.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Shop;
		boardSquareRow4Column1.road = false;
		boardSquareRow4Column2.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Hotel;
		boardSquareRow4Column2.road = false;
		boardSquareRow4Column3.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Taxi;
		boardSquareRow4Column3.road = false;
		boardSquareRow4Column4.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Shop;
		boardSquareRow4Column4.road = false;
		boardSquareRow4Column5.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Park;
		boardSquareRow4Column5.road = true;
		// The row 4 park square at column 5 maps 1–2 to NW, 3–4 to NS and 5–6 to SW. For example,
		// a roll of 6 gives SW.
		if (GameController.instance.gameData.parkRandoms[3] == 1 ||
		    GameController.instance.gameData.parkRandoms[3] == 2)
		{
			boardSquareRow4Column5.roadType = RoadTypeEnum.RoadType.NW;
		}
		else if (GameController.instance.gameData.parkRandoms[3] == 3 ||
		         GameController.instance.gameData.parkRandoms[3] == 4)
		{
			boardSquareRow4Column5.roadType = RoadTypeEnum.RoadType.NS;
		}
		else if (GameController.instance.gameData.parkRandoms[3] == 5 ||
		         GameController.instance.gameData.parkRandoms[3] == 6)
		{
			boardSquareRow4Column5.roadType = RoadTypeEnum.RoadType.SW;
		}
		boardSquareRow4Column5.parkTile = new ParkTile();
		boardSquareRow4Column5.parkTile.House1 = true;
		if (DebugSettings.instance.AllHousesChecked)
		{
			boardSquareRow4Column5.parkTile.House2 = true;
			boardSquareRow4Column5.parkTile.House3 = true;
		}
		
		System.Collections.Generic.List<BoardSquare> row4 = new System.Collections.Generic.List<BoardSquare>();
		row4.Add(boardSquareRow4Column1);
		row4.Add(boardSquareRow4Column2);
		row4.Add(boardSquareRow4Column3);
		row4.Add(boardSquareRow4Column4);
		row4.Add(boardSquareRow4Column5);
		
		playerBoard.RowList.Add(row4);


		BoardSquare boardSquareRow5Column1 = new BoardSquare();
		BoardSquare boardSquareRow5Column2 = new BoardSquare();
		BoardSquare boardSquareRow5Column3 = new BoardSquare();
		BoardSquare boardSquareRow5Column4 = new BoardSquare();
		BoardSquare boardSquareRow5Column5 = new BoardSquare();
		
		boardSquareRow5Column1.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Taxi;
		boardSquareRow5Column1.road = false;
		boardSquareRow5Column2.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Park;
		boardSquareRow5Column2.road = true;
		// The row 5 park square at column 2 maps 1–2 to NW, 3–4 to NE and 5–6 to EW. For example,
		// a roll of 2 gives NW.
		if (GameController.instance.gameData.parkRandoms[4] == 1 ||
		    GameController.instance.gameData.parkRandoms[4] == 2)
		{
			boardSquareRow5Column2.roadType = RoadTypeEnum.RoadType.NW;
		}
		else if (GameController.instance.gameData.parkRandoms[4] == 3 ||
		         GameController.instance.gameData.parkRandoms[4] == 4)
		{
			boardSquareRow5Column2.roadType = RoadTypeEnum.RoadType.NE;
		}
		else if (GameController.instance.gameData.parkRandoms[4] == 5 ||
		         GameController.instance.gameData.parkRandoms[4] == 6)
		{
			boardSquareRow5Column2.roadType = RoadTypeEnum.RoadType.EW;
		}
		boardSquareRow5Column2.parkTile = new ParkTile();
		boardSquareRow5Column2.parkTile.House1 = true;
		if (DebugSettings.instance.AllHousesChecked)
		{
			boardSquareRow5Column2.parkTile.House2 = true;
			boardSquareRow5Column2.parkTile.House3 = true;
		}
		boardSquareRow5Column3.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Shop;
		boardSquareRow5Column3.road = false;
		boardSquareRow5Column4.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Hotel;
		boardSquareRow5Column4.road = false;
		boardSquareRow5Column5.boardSquareType = BoardSquareTypeEnum.BoardSquareType.Taxi;
		boardSquareRow5Column5.road = false;
		
		System.Collections.Generic.List<BoardSquare> row5 = new System.Collections.Generic.List<BoardSquare>();
		row5.Add(boardSquareRow5Column1);
		row5.Add(boardSquareRow5Column2);
		row5.Add(boardSquareRow5Column3);
		row5.Add(boardSquareRow5Column4);
		row5.Add(boardSquareRow5Column5);
		
		playerBoard.RowList.Add(row5);
		return playerBoard;

	}

	/// <summary>
	/// Seating order comes entirely from RandomizePlayers, which works from the length of the
	/// player list.
	/// </summary>
	private void SetPlayerOrder(int players)
	{
		RandomizePlayers(players);
	}

	/// <summary>
	/// Shuffles gameData.players in place, Fisher–Yates style. Each position i is swapped with a
	/// random index in [i, Count), because the int overload of Random.Range excludes its maximum.
	/// With three players, i = 0 picks from 0–2, i = 1 picks from 1–2, and i = 2 can only swap with
	/// itself. An empty list leaves the loop without any swaps.
	/// </summary>
	private void RandomizePlayers(int players)
	{
		CurrentGameData gameData = GameController.instance.gameData;
		for (int i = 0; i < gameData.players.Count; i++)
		{
			PlayerInfo tempPlayer = gameData.players[i];
			int rndPlayer = UnityEngine.Random.Range(i, gameData.players.Count);
			gameData.players[i] = gameData.players[rndPlayer];
			gameData.players[rndPlayer] = tempPlayer;
		}
	}

	/// <summary>
	/// Creates a fresh DiceState with nothing rolled. DiceNumber equals numPlayers, raised to 2 for
	/// a single player. The white dice list holds DiceNumber + 1 entries: three players give
	/// DiceNumber 3 and four white dice, and one player gives DiceNumber 2 and three white dice.
	/// Every die starts on face one with no owner and not taken.
	/// </summary>
	private void SetDiceState()
	{
		CurrentGameData data = GameController.instance.gameData;
		data.diceState = new DiceState();
		data.diceState.rolled = false;
		data.diceState.DiceNumber = data.numPlayers;
		if (data.numPlayers == 1)
		{
			data.diceState.DiceNumber +=1;
		}
		data.diceState.blueDieFace = DiceEnum.DiceSide.one;
		data.diceState.WhiteDice = new System.Collections.Generic.List<DiceInfo>();
		for (int i=0;i<(data.diceState.DiceNumber+1);i++)
		{
			DiceInfo diceInfo = new DiceInfo();
			diceInfo.face = DiceEnum.DiceSide.one;
			diceInfo.owner = null;
			diceInfo.taken = false;
			data.diceState.WhiteDice.Add(diceInfo);
		}
	}

	/// <summary>
	/// Replaces parkRandoms with five rolls, each from 1 to 6 inclusive, since Random.Range(1, 7)
	/// excludes 7. Index 0 goes to row 1 column 4, index 1 to row 2 column 1, index 2 to the
	/// center, index 3 to row 4 column 5 and index 4 to row 5 column 2.
	/// </summary>
	private void ParkRandomization()
	{
		GameController.instance.gameData.parkRandoms = new System.Collections.Generic.List<int>();
		for (int i=0;i<5;i++)
		{
			GameController.instance.gameData.parkRandoms.Add(UnityEngine.Random.Range(1,7));
		}
	}
}
