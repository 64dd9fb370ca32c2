/*
 * Rebuilds the board scene from GameController's game data. Start hides every player label, score
 * label and score shield, then calls LoadData, then shows either the end of game or the current
 * player. LoadData can first re-read the game from PlayerPrefs (pass and play) or from the online
 * state string. It then builds the current dice player's board and score display and generates the
 * dice. CreateBoard spawns pooled tiles row by row, restores trees, clears cars and rechecks
 * roads, and loadPlayer repeats this for whichever player is being viewed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Newtonsoft.Json;
public class LoadGameData : MonoBehaviour
{
	public static LoadGameData instance;
	/// <summary>
	/// Taken from GUIInteractionControl in Start and indexed by player order; LoadPlayerNames needs
	/// at least one label per player.
	/// </summary>
	private List<UILabel> PlayerLabels;
	private List<UILabel> ScoreLabels;

    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start ()
	{		
		// Must be set before LoadData, because LoadPlayerNames indexes these lists.
		PlayerLabels = GUIInteractionControl.instance.PlayerLabels;
		ScoreLabels = GUIInteractionControl.instance.ScoreLabels;
		GUIInteractionControl.instance.RemoveAllPlayerDiceIcons();
		// Everything starts hidden so that only the seated players' labels are turned back on by
		// LoadPlayerNames.
		foreach (UILabel label in PlayerLabels) {
			label.gameObject.SetActive(false);
		}
		foreach (UILabel label in ScoreLabels) {
			label.gameObject.SetActive(false);
		}
		foreach (List<GameObject> list in GUIInteractionControl.instance.ScoreShields) {
			foreach (GameObject go in list) {
				go.SetActive(false);
			}
		}		
		// false keeps the gameData already held by GameController instead of re-reading a saved
		// copy.
		LoadData(false);
		DebugSettings.DebugLog("Game End Check " + GameController.instance.MatchOver);
		// Pass and play ends on gameInfo.GameEnded; other game types end on MatchOver or
		// MatchEnding.
		if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.PassAndPlay)
        {
			if(GameController.instance.gameInfo.GameEnded)
			{
				TurnControl.instance.GameEnd();
			}
			else
			{
				GUIInteractionControl.instance.DisplayCurrentPlayer ();
			}
        } else {
			Debug.Log("CHECK FOR GAME END" + GameController.instance.MatchEnding);
			if(GameController.instance.MatchOver || GameController.instance.MatchEnding)
			{
				Debug.Log("Matchover");
				TurnControl.instance.GameEnd();
			}
			else
			{
				GUIInteractionControl.instance.DisplayCurrentPlayer ();
			}
		}
	}	
	
	public void LoadPlayerNames()
    {				
		// Rebuilt on every call in player order, so index n in PlayerIds, PlayerLabels,
		// ScoreLabels and ProfilePics names the same player.
		GUIInteractionControl.instance.PlayerIds = new List<string>();		
		int count = 0;		
		foreach (PlayerInfo player in GameController.instance.gameData.players)
        {
			PlayerLabels[count].gameObject.SetActive(true);
			ScoreLabels[count].gameObject.SetActive(true);
			GUIInteractionControl.instance.ProfilePics[count].gameObject.SetActive(false);
			GUIInteractionControl.instance.PlayerIds.Add(player.playerId);

			// Runs before TotalScore is read, so the label shows the value as it stands after that
			// call.
			ScoreControl.instance.GetTotalScoreForPlayer(player);

			ScoreLabels[count].text = player.playerBoard.scoreBoard.TotalScore.ToString();
            if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.PassAndPlay)
            {
                // Only pass and play writes nicknames; for GameCenter the label text is left as it
                // was.
                PlayerLabels[count].text = player.playerNick;
            }
			else if(GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter)
			{
			}
			count++;
				
        }	
		GUIInteractionControl.instance.SetShowingPlayer(GameController.instance.GetPlayer(GameController.instance.gameData.currentDicePlayer));		
		if(GameController.instance.isRollTurn())
        {
			GUIInteractionControl.instance.RollTurn(true);
        } else {
			GUIInteractionControl.instance.RollTurn(false);
		}
		DebugSettings.DebugLog("Highlight board?");
		if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter)
        {
		}
	}

	/// <summary>
	/// reset true replaces gameData with the stored copy, dropping unsaved changes; false builds
	/// from the data already in memory.
	/// </summary>
	public void LoadData (bool reset)
	{
		DebugSettings.DebugLog("Loading Game State");
		// The old tiles are removed first, so a rebuild never stacks a second board on the first.
		BoardController.instance.RemoveBoard();

		if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.PassAndPlay)
        {
			if(reset == true)
			{
				// Reads the JSON that SaveGameState writes under this game's id.
				String savedData = PlayerPrefs.GetString(GameController.instance.gameInfo.gameId);
        		GameController.instance.gameData = JsonConvert.DeserializeObject<CurrentGameData>(savedData);
			}
            // Player names and score labels are filled only for pass and play.
            LoadPlayerNames();
        }
		else
		{
			DebugSettings.DebugLog("Loading player info from gamecenter");
			if(reset == true)
			{
				String savedData = GameController.instance.OnlineGameState;
				GameController.instance.gameData = JsonConvert.DeserializeObject<CurrentGameData>(savedData);
			}
			MatchMaker.instance.invitePlayers = false;
		}
        // Copies the roll flag of the data just loaded, so a resumed turn knows whether dice were
        // already thrown.
        if (GameController.instance.gameData.playerRolled)
            GameController.instance.diceRolledThisTurn = true;
        else
            GameController.instance.diceRolledThisTurn = false;
        
		// Only the current dice player's board is built; other boards are built on demand by
		// loadPlayer. The dice follow the loaded data first, since the board lights their rows.
		DiceControl.instance.SetCurrentDice();
		// Example: currentDicePlayer 2 builds GetPlayer(2)'s board and loads player 2's score
		// marks.
		CreateBoard(GameController.instance.GetPlayer(GameController.instance.gameData.currentDicePlayer).playerBoard);		
		LoadPlayerScores(GameController.instance.gameData.currentDicePlayer);
		SetupDice(GameController.instance.gameData);
		// On a first turn that is not a reset, the state is saved at once and the game started;
		// otherwise only the camera view mode is set with false.
		if(GameController.instance.firstTurn && !reset)
		{
			SaveGameData.instance.SaveGameState();
			GameController.instance.StartGame(true);
        }
        else
        {
            Camera.main.GetComponent<CameraControl>().SetviewMode(false);
        }
    }
	
	/// <summary>
	/// Rows run toward negative z and columns toward positive x, 5 units apart; row and column
	/// numbers start at 1 while positions start at 0. Example: the third square of the second row
	/// gets column 3, row 2 and position (10, 0, -5).
	/// </summary>
	public void CreateBoard (PlayerBoard playerBoard)
	{
		int row = 1;
		int z = 0;
        // Replaces the previous board's list; initTile adds each new tile in row-major order.
        GameController.instance.currentTiles = new List<Tile>();
        foreach(List<BoardSquare> list in playerBoard.RowList)
        {
            int column = 0;
            int columnPos = 1;
            foreach(BoardSquare boardSquare in list)
            {
                // A square type without a case spawns nothing, but columnPos and column still
                // advance, so later squares keep their places.
                switch(boardSquare.boardSquareType)
                {
                    case BoardSquareTypeEnum.BoardSquareType.Hotel:
                        Transform hotel = BoardController.instance.tilePool.Spawn(BoardController.instance.HotelTilePrefab);
						hotel.GetChild(0).gameObject.GetComponent<HotelTilePrefab>().Reset();
						// The Tile component is on the spawned prefab's first child, while
						// setTilePosition moves the spawned root.
						initTile(hotel.GetChild(0).gameObject.GetComponent<Tile>(), columnPos, row, boardSquare);
						setTilePosition(hotel, column, z, boardSquare);
                        break;
                    case BoardSquareTypeEnum.BoardSquareType.Shop:
                        Transform shop = BoardController.instance.tilePool.Spawn(BoardController.instance.ShopTilePrefab);
						shop.GetChild(0).gameObject.GetComponent<ShopTilePrefab>().Reset();
						initTile(shop.GetChild(0).gameObject.GetComponent<Tile>(), columnPos, row, boardSquare);
						setTilePosition(shop, column, z, boardSquare);
                        break;
                    case BoardSquareTypeEnum.BoardSquareType.Park:
                        Transform park = BoardController.instance.tilePool.Spawn(BoardController.instance.ParkTilePrefab);												
						initTile(park.GetChild(0).gameObject.GetComponent<Tile>(), columnPos, row, boardSquare);
						setTilePosition(park, column, z, boardSquare);                        
                        break;
                    case BoardSquareTypeEnum.BoardSquareType.CenterPark:
                        Transform centerPark = BoardController.instance.tilePool.Spawn(BoardController.instance.CenterParkTilePrefab);												
						initTile(centerPark.GetChild(0).gameObject.GetComponent<Tile>(), columnPos, row, boardSquare);
						setTilePosition(centerPark, column, z, boardSquare);
                        break;
                    case BoardSquareTypeEnum.BoardSquareType.Taxi:
                        Transform taxi = BoardController.instance.tilePool.Spawn(BoardController.instance.TaxiTilePrefab);
						
						taxi.GetChild(0).gameObject.GetComponent<TaxiTilePrefab>().Reset();
						initTile(taxi.GetChild(0).gameObject.GetComponent<Tile>(), columnPos, row, boardSquare);
						setTilePosition(taxi, column, z, boardSquare);
						
                        break;
                }                
                columnPos++;
                column += 5;
            }
            row++;
            z -= 5;
        }			
		int count = 0;
        // Entry n of treeData drives tree widget n, so there must be at least as many widgets as
        // entries.
        foreach (TreeData tree in playerBoard.treeData)
        {            
            if (tree.marked == true)
			{
				GUIInteractionControl.instance.trees[count].TreeChecked(false);                
			}
			else
			{
				GUIInteractionControl.instance.trees[count].TreeUnChecked();
			}			
			count++;
		}
		
		// Every car is reset and then despawned, so no car carries over between boards; each
		// tile's CarsOnTile list is emptied to match.
		foreach(Transform car in BoardController.instance.carPool)
		{
			car.GetComponent<CarControl>().Reset();
		}
		BoardController.instance.carPool.DespawnAll();
		
		foreach (Tile Tile in GameController.instance.currentTiles)
		{
			Tile.roadControl.CarsOnTile = new List<Transform>();
			// Runs only after every tile is placed and listed in currentTiles.
			Tile.roadControl.CheckRoadConnectionByRoadType(false,true);
        }

        // Called at the end of every build, including when loadPlayer shows another player's
        // board.
        TurnControl.instance.NewPlayer();
	}
	
	private void initTile(Tile tile, int columnPos, int rowPos, BoardSquare boardSquare)
	{
		GameController.instance.currentTiles.Add(tile);
		tile.highlight.SetActive(false);
		tile.ResetTileColor ();
		tile.SetTileState(boardSquare);

		// Road tiles get the Zoomed material in 3D view mode and Normal otherwise; tiles without a
		// road get Fade.
		if(tile.currentTileData.road)
			if(DCSettings.instance.ViewMode3d)
				tile.ChangeTileMaterial("Zoomed", false);
			else
				tile.ChangeTileMaterial("Normal", false);
		else
			tile.ChangeTileMaterial("Fade", false);
			
		tile.column = columnPos;
		tile.row = rowPos;
	}
	
	private void setTilePosition(Transform tilePrefab, int x, int z, BoardSquare boardSquare)
	{
		tilePrefab.transform.position = new Vector3(x, 0, z);
		// The square data keeps the world position its tile was placed at.
		boardSquare.boardSquarePosition = tilePrefab.transform.position;
	}
	
	private void SetupDice(CurrentGameData gameData)
	{
		DiceControl.instance.GenerateDice();
	}
	
	/// <summary>
	/// Shows any player's board and scores; turn controls are hidden when that player is not the
	/// current dice player.
	/// </summary>
	public void loadPlayer(int playerNum)
	{
		DebugSettings.DebugLog("Loading Player : " + playerNum);
        if (GUIInteractionControl.instance.ScoreTrayOpen)
        {
        }
		GUIInteractionControl.instance.SetShowingPlayer(GameController.instance.GetPlayer(playerNum));
		BoardController.instance.RemoveBoard();
		CreateBoard(GameController.instance.GetPlayer(playerNum).playerBoard);
        
		if(GameController.instance.isRollTurn())
				GUIInteractionControl.instance.RollTurn(true);
			else
				GUIInteractionControl.instance.RollTurn(false);
		
		LoadPlayerScores(playerNum);
		// Example: with player 1 to play, viewing player 0 calls TurnControlsVisible(false,
		// false).
		if(playerNum != GameController.instance.gameData.currentDicePlayer)
		{
			GUIInteractionControl.instance.TurnControlsVisible(false, false);
		}
		else
		{
			// For the current player, turn controls are shown again only outside GameCenter games.
			if(GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter)
			{
            }
            else
            {
                GUIInteractionControl.instance.TurnControlsVisible(true, true);				
            }            
			if(GameController.instance.isRollTurn() && !GameController.instance.diceRolledThisTurn)
			{
			}
		}
		
		Camera.main.GetComponent<CameraControl>().SetviewMode(false);
    }
	
	/// <summary>
	/// Each section comes from this player's scoreboard, except the first-shop crosses, which
	/// LoadFirstShopScores gathers from all players.
	/// </summary>
	private void LoadPlayerScores(int playerNum)
	{
		LoadHotelScores(GameController.instance.GetPlayer(playerNum).playerBoard.scoreBoard, playerNum);
        LoadShopScores(GameController.instance.GetPlayer(playerNum).playerBoard.scoreBoard, playerNum);
        LoadFirstShopScores(GameController.instance.GetPlayer(playerNum).playerBoard.scoreBoard, playerNum);
        LoadTaxiScores(GameController.instance.GetPlayer(playerNum).playerBoard.scoreBoard, playerNum);
	}
	
	private void LoadHotelScores(ScoreBoard scoreBoard, int playerNum)
	{
        // Highlights are cleared first, so only the true entries show; entry i of the list lights
        // score slot i.
        ScoreUIControl.instance.UnHighlightHotelScores();
        int i = 0;
        foreach (bool hs in scoreBoard.hotelScores)
        {
            if (hs == true)
            {
				ScoreUIControl.instance.HighLightHotelScore(i, false);
            }
            i++;
		}
	}
	
	private void LoadTaxiScores(ScoreBoard scoreBoard, int playerNum)
	{
		// Example: TaxiScore 12 makes the label read "= 12".
		ScoreUIControl.instance.TaxiMultiplier.text = "= " + scoreBoard.TaxiScore;
	}
	
	private void LoadShopScores(ScoreBoard scoreBoard, int playerNum)
	{
        ScoreUIControl.instance.UnHighlightShopScores();
        int i = 0;
		
        foreach (bool ss in scoreBoard.shopScores)
        {
            if (ss == true)
            {
            	ScoreUIControl.instance.HighLightShopScore(i, false);
            }
            i++;
		}
	}
	
	
	private void LoadFirstShopScores(ScoreBoard scoreBoard, int playerNum)
	{
        ScoreUIControl.instance.UnHighlightFirstShopScores();
        // A first-shop slot from 0 to 3 is crossed if any player holds it. Example: player 0 holds
        // slot 1 and player 2 holds slot 3, so slots 1 and 3 are crossed. Each player's
        // shopFirstScores needs at least four entries.
        for (int counter = 0; counter < GameController.instance.gameData.players.Count; counter++)
        {
            if (GameController.instance.GetPlayer(counter).playerBoard.scoreBoard.shopFirstScores[0] == true)
            {
				ScoreUIControl.instance.HighLightFirstShopScoreCross(0);
            }
            if(GameController.instance.GetPlayer(counter).playerBoard.scoreBoard.shopFirstScores[1] == true)
            {
				ScoreUIControl.instance.HighLightFirstShopScoreCross(1);
		   	}
		   	if(GameController.instance.GetPlayer(counter).playerBoard.scoreBoard.shopFirstScores[2] == true)
			{
				ScoreUIControl.instance.HighLightFirstShopScoreCross(2);
		   	}
		   	if(GameController.instance.GetPlayer(counter).playerBoard.scoreBoard.shopFirstScores[3] == true)
			{
				ScoreUIControl.instance.HighLightFirstShopScoreCross(3);
		   	}
		}
        // This player's own first-shop slots are then highlighted on top of the crosses.
        int i = 0;
        foreach (bool fss in scoreBoard.shopFirstScores)
        {
            if (fss == true)
            {
				ScoreUIControl.instance.HighLightFirstShopScore(i, false);
            }
            i++;
		}
		
	}
	
}

/// <summary>
/// RowList holds rows, each a list of squares; CreateBoard takes a tile's row and column from its
/// position in these lists.
/// </summary>
public class PlayerBoard
{
    public ScoreBoard scoreBoard { get; set; }
    public List<List<BoardSquare>> RowList { get; set; }
	public List<TreeData> treeData { get; set; }	
	public bool quit;
}

public class PlayerInfo
{
    public string playerId { get; set; }    
    public string playerNick { get; set; }
    public PlayerBoard playerBoard { get; set; }
}
