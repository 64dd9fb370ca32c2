/*
 * Works out board-game scores from tile placement, both during play and at match end.
 * CheckForScoringOptions claims a hotel tier from a road length, or a shop tier from the houses in
 * connected parks. It then rescores the taxi routes and rebuilds the current player's total.
 * Claims are stored as boolean flags on each player's ScoreBoard, and GetTotalScoreForPlayer turns
 * those flags into points through the value tables in the game's ScoreData. DetermineFinalScores
 * applies the tree bonus, ranks the players and fills the final panel; in single-player it updates
 * the saved high score and achievement states in PlayerPrefs instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ScoreControl : MonoBehaviour
{

	/// <summary>
	/// Static handle set in Awake; all other code in this class reaches the game through the other
	/// singletons in the same way.
	/// </summary>
	public static ScoreControl instance;
	/// <summary>
	/// Rebuilt on every ScoreShop call with the Park and CenterPark squares on the shop's road
	/// network, so it holds only the last shop checked.
	/// </summary>
	public List<BoardSquare> connectedParks;
	/// <summary>
	/// Set to true whenever a hotel or shop tier is claimed; nothing in this class sets it back to
	/// false.
	/// </summary>
	public bool scored;
	public bool six;
	/// <summary>
	/// Set to true, with scoredFirstNo holding the bonus index, when CheckForFirstShopScore grants
	/// a shop bonus; never cleared here.
	/// </summary>
	public bool scoredFirst;
	public int scoredFirstNo;
	/// <summary>
	/// Index of the shop tier claimed by the last shop check, or 0 when nothing was claimed, so it
	/// cannot tell tier 0 apart from no claim without ScoreShop's return value.
	/// </summary>
	public int ShopScoreToHighlight;
	/// <summary>
	/// Index of the hotel tier claimed by the last ScoreHotel call; 0 both for tier 0 and for no
	/// claim, so read it together with the return value.
	/// </summary>
	public int HotelScoreToHighlight;
	
	/// <summary>
	/// Five saved achievement states, one per PlayerPrefs key. 0 means not earned, 3 means earned
	/// during the current match, and 1 means earned and already shown once.
	/// </summary>
	public List<int> singlePlayerAchievements;
	
	void Awake () {
		instance = this;
	}

	void Start () 
	{

		// PlayerPrefs.GetInt returns 0 for a key that was never saved, so a fresh install starts
		// with all five achievements unearned.
		singlePlayerAchievements = new List<int>();
		singlePlayerAchievements.Add(PlayerPrefs.GetInt("singlePlayerAchievement1"));
		singlePlayerAchievements.Add(PlayerPrefs.GetInt("singlePlayerAchievement2"));
		singlePlayerAchievements.Add(PlayerPrefs.GetInt("singlePlayerAchievement3"));
		singlePlayerAchievements.Add(PlayerPrefs.GetInt("singlePlayerAchievement4"));
		singlePlayerAchievements.Add(PlayerPrefs.GetInt("singlePlayerAchievement5"));
		
	}
	/// <summary>
	/// Expects a non-empty list sorted ascending by trees, so the first entry holds the fewest
	/// trees and the last the most. Ties share the bonus: with trees 2, 5, 5 the first player gets
	/// +4 and both others get -4. If everyone has the same count, each gets 4 + -4 = 0.
	/// </summary>
	private static void ScoreTrees(List<PlayerInfo> Ranking)
	{
		int minTrees = Ranking[0].playerBoard.scoreBoard.trees;
		int maxTrees = Ranking[(Ranking.Count-1)].playerBoard.scoreBoard.trees;
		
		foreach(PlayerInfo info in Ranking)
		{
			info.playerBoard.scoreBoard.treeBonus =0;
			if(info.playerBoard.scoreBoard.trees == minTrees)
				info.playerBoard.scoreBoard.treeBonus = 4;
			if(info.playerBoard.scoreBoard.trees == maxTrees)
				info.playerBoard.scoreBoard.treeBonus += -4;
		}
		
	}

	public void DetermineFinalScores() 
	{
		Debug.Log("Setting outcome for self");
		DebugSettings.DebugLog ("Calcing final scores");
	
		// The match is marked over and the turn controls are hidden before any panel is filled, so
		// no further moves can change the scores read below.
		GameController.instance.MatchOver = true;
		GUIInteractionControl.instance.TurnControlsVisible (false, false);
		
		if(GameController.instance.gameData.numPlayers > 1)
		{
			GUIInteractionControl.instance.ShowFinalScorePanel();
			
			// Every row and shield is hidden first; only one row per player is shown again below,
			// so unused rows stay hidden when there are fewer players than rows.
			foreach (PlayerFinalScoreUI row in GUIInteractionControl.instance.ScoreRows)
			{
				row.transform.gameObject.SetActive(false);
				foreach(GameObject g in row.ScoreShields)
				{
					g.SetActive(false);
				}
			}
			
			DebugSettings.DebugLog ("Checking final scores");
			
			List<PlayerInfo> Ranking = new List<PlayerInfo>();
			
			int count=0;
			foreach (PlayerInfo player in GameController.instance.gameData.players)
			{
				// Rows are switched on by the player's position in the players list, while their
				// contents are filled later in rank order; both use the first numPlayers rows.
				GUIInteractionControl.instance.ScoreRows[count].transform.gameObject.SetActive(true);
				if(!player.playerBoard.quit)
				{
					Ranking.Add(player);	
				}
				else
				{
					// A player who quit keeps no points, but the trees count is left alone;
					// quitters are kept out of the tree ranking and are added back only after the
					// tree bonus is applied.
					player.playerBoard.scoreBoard.hotelScore = 0;
					player.playerBoard.scoreBoard.shopbonus = 0;
					player.playerBoard.scoreBoard.shopScore = 0;
					player.playerBoard.scoreBoard.TaxiScore = 0;
					player.playerBoard.scoreBoard.TotalScore = 0;
				}
				
				DebugSettings.DebugLog (player.playerNick + ":  " + player.playerBoard.scoreBoard.trees + "/" + player.playerBoard.scoreBoard.TotalScore);
				count++;
			}
			
			// Sorting ascending by trees is the order ScoreTrees relies on to find the minimum and
			// maximum.
			Ranking.Sort(delegate (PlayerInfo i1, PlayerInfo i2) { return i1.playerBoard.scoreBoard.trees.CompareTo(i2.playerBoard.scoreBoard.trees); });
			
			if (GameController.instance.gameData.numPlayers > 1)
				ScoreTrees(Ranking);
			
			foreach(PlayerInfo player in GameController.instance.gameData.players){
				if(player.playerBoard.quit){
					Ranking.Add(player);	
				}
			}
			
			// The final order uses TotalScore plus treeBonus, sorted ascending and then reversed,
			// so rank 0 is the highest score. List.Sort is not stable, so players on equal points
			// may appear in either order.
			Ranking.Sort(delegate (PlayerInfo i1, PlayerInfo i2) { return (i1.playerBoard.scoreBoard.TotalScore + i1.playerBoard.scoreBoard.treeBonus).CompareTo
			                                                     (i2.playerBoard.scoreBoard.TotalScore + i2.playerBoard.scoreBoard.treeBonus); });
																	 
			Ranking.Reverse();	
			
			int rank = 0;
			foreach (PlayerInfo player in Ranking)
			{
				// ScoreRows is indexed by rank here, so the list must hold at least as many rows
				// as players.
				var scorerow = GUIInteractionControl.instance.ScoreRows[rank];
				if(!player.playerBoard.quit)
				{
					scorerow.PlayerName.color = Color.black;
					scorerow.PlayerName.text = player.playerNick;
				}
				else
				{
					scorerow.PlayerName.color = Color.red;
					scorerow.PlayerName.text = player.playerNick+" quit";
				}
				scorerow.TotalScore.text = (player.playerBoard.scoreBoard.TotalScore +  player.playerBoard.scoreBoard.treeBonus).ToString();
				scorerow.HotelScore.text = player.playerBoard.scoreBoard.hotelScore.ToString();
				scorerow.ShopScore.text = player.playerBoard.scoreBoard.shopScore.ToString();
				scorerow.TaxiScore.text = player.playerBoard.scoreBoard.TaxiScore.ToString();
				scorerow.TreeScore.text = player.playerBoard.scoreBoard.treeBonus.ToString();

				var shipfirsts = scorerow.ScoreShields;
				int shieldIndex = 0;
				// Shield i mirrors shopFirstScores[i], so each row needs as many ScoreShields as
				// there are bonus flags.
				foreach (bool winner in player.playerBoard.scoreBoard.shopFirstScores)
				{
					shipfirsts[shieldIndex].SetActive(false);
					if (winner)
						shipfirsts[shieldIndex].SetActive(true);
					shieldIndex++;
				}

				rank++;
				DebugSettings.DebugLog ( rank + ": " + player.playerNick + ":  " + player.playerBoard.scoreBoard.trees + "/" + player.playerBoard.scoreBoard.TotalScore);
			}
		}
		else if(GameController.instance.gameData.numPlayers == 1)
		{
			GUIInteractionControl.instance.ShowFinalScorePanelSinglePlayer();

			// With one player the current player is the only one, and no tree bonus is computed,
			// so treeBonus is the 0 left by GetTotalScoreForPlayer.
			PlayerInfo player = GameController.instance.GetCurrentPlayer();
			
			GUIInteractionControl.instance.SinglePlayerScoreUI.TotalScore.text = (player.playerBoard.scoreBoard.TotalScore +  player.playerBoard.scoreBoard.treeBonus).ToString();
			GUIInteractionControl.instance.SinglePlayerScoreUI.HotelScore.text = player.playerBoard.scoreBoard.hotelScore.ToString();
			GUIInteractionControl.instance.SinglePlayerScoreUI.ShopScore.text = player.playerBoard.scoreBoard.shopScore.ToString();
			GUIInteractionControl.instance.SinglePlayerScoreUI.TaxiScore.text = player.playerBoard.scoreBoard.TaxiScore.ToString();
			
			int count =0;
			foreach(bool winner in player.playerBoard.scoreBoard.shopFirstScores)
			{
				GUIInteractionControl.instance.SinglePlayerScoreUI.ScoreShields[count].SetActive(false);
				if(winner)
				{
					GUIInteractionControl.instance.SinglePlayerScoreUI.ScoreShields[count].SetActive(true);
				}
				count++;
			}

			// The comparison and the saved value use TotalScore alone. A score equal to the stored
			// best takes the else branch and rewrites the same value.
			if(PlayerPrefs.GetInt("singlPlayerHighestScore") > player.playerBoard.scoreBoard.TotalScore)
			{
				ScoreUIControl.instance.SinglePlayerHighScore.text = PlayerPrefs.GetInt("singlPlayerHighestScore").ToString();
			}
			else
			{
				ScoreUIControl.instance.SinglePlayerHighScore.text = player.playerBoard.scoreBoard.TotalScore.ToString();
				PlayerPrefs.SetInt("singlPlayerHighestScore", player.playerBoard.scoreBoard.TotalScore);
			}

			//achievements
			singlePlayerAchievements.Clear();
			singlePlayerAchievements.Add(PlayerPrefs.GetInt("singlePlayerAchievement1"));
			singlePlayerAchievements.Add(PlayerPrefs.GetInt("singlePlayerAchievement2"));
			singlePlayerAchievements.Add(PlayerPrefs.GetInt("singlePlayerAchievement3"));
			singlePlayerAchievements.Add(PlayerPrefs.GetInt("singlePlayerAchievement4"));
			singlePlayerAchievements.Add(PlayerPrefs.GetInt("singlePlayerAchievement5"));
			//Check achievenments
			//No trees
			if(player.playerBoard.scoreBoard.trees == 0)
			{
				// Earning an achievement writes 3 to both PlayerPrefs and the list; the display
				// code below shows the animated tick for it and then lowers the stored value to 1.
				PlayerPrefs.SetInt("singlePlayerAchievement1", 3);
				singlePlayerAchievements[0] = 3;
			}
			
			//All building no park
			bool allBuildingsHaveRoads = true;
			// Every tile that is not a park or centre park must have a road; a single tile without
			// one fails the check.
			foreach(Tile tile in GameController.instance.currentTiles)
			{
				if(!tile.currentTileData.road && tile.m_type != Tile.TileType.park && tile.m_type != Tile.TileType.centerPark)
				{
					allBuildingsHaveRoads = false;
				}
			}
			if(allBuildingsHaveRoads)
			{
				PlayerPrefs.SetInt("singlePlayerAchievement2", 3);
				singlePlayerAchievements[1] = 3;
			}
			//Level7 hotel
			if(player.playerBoard.scoreBoard.hotelScore >= 42)
			{
				PlayerPrefs.SetInt("singlePlayerAchievement3", 3);
				singlePlayerAchievements[2] = 3;
			}
			
			//Level 7 shop
			if(player.playerBoard.scoreBoard.shopScore >= 74)
			{
				PlayerPrefs.SetInt("singlePlayerAchievement4", 3);
				singlePlayerAchievements[3] = 3;
			}

			//end achievements
			if(singlePlayerAchievements[0] == 1)
			{
				ScoreUIControl.instance.AchievementTicks[0].SetActive(true);
				ScoreUIControl.instance.AchievementTicks[0].GetComponent<TweenScale>().enabled = false;
			}
			else if(singlePlayerAchievements[0] == 0)
			{
				ScoreUIControl.instance.AchievementTicks[0].SetActive(false);
			}
			else
			{
				ScoreUIControl.instance.AchievementTicks[0].SetActive(true);
				ScoreUIControl.instance.AchievementTicks[0].GetComponent<TweenScale>().enabled = true;
				PlayerPrefs.SetInt("singlePlayerAchievement1", 1);
			}
			if(singlePlayerAchievements[1] == 1)
			{
				ScoreUIControl.instance.AchievementTicks[1].SetActive(true);
				ScoreUIControl.instance.AchievementTicks[1].GetComponent<TweenScale>().enabled = false;
			}
			else if(singlePlayerAchievements[1] == 0)
			{
				ScoreUIControl.instance.AchievementTicks[1].SetActive(false);
			}
			else
			{
				ScoreUIControl.instance.AchievementTicks[1].SetActive(true);
				ScoreUIControl.instance.AchievementTicks[1].GetComponent<TweenScale>().enabled = true;
				PlayerPrefs.SetInt("singlePlayerAchievement2", 1);
			}
			if(singlePlayerAchievements[2] == 1)
			{
				ScoreUIControl.instance.AchievementTicks[2].SetActive(true);
				ScoreUIControl.instance.AchievementTicks[2].GetComponent<TweenScale>().enabled = false;
			}
			else if(singlePlayerAchievements[2] == 0)
			{
				ScoreUIControl.instance.AchievementTicks[2].SetActive(false);
			}
			else
			{
				ScoreUIControl.instance.AchievementTicks[2].SetActive(true);
				ScoreUIControl.instance.AchievementTicks[2].GetComponent<TweenScale>().enabled = true;
				PlayerPrefs.SetInt("singlePlayerAchievement3", 1);
			}
			if(singlePlayerAchievements[3] == 1)
			{
				ScoreUIControl.instance.AchievementTicks[3].SetActive(true);
				ScoreUIControl.instance.AchievementTicks[3].GetComponent<TweenScale>().enabled = false;
			}
			else if(singlePlayerAchievements[3] == 0)
			{
				ScoreUIControl.instance.AchievementTicks[3].SetActive(false);
			}
			else
			{
				ScoreUIControl.instance.AchievementTicks[3].SetActive(true);
				ScoreUIControl.instance.AchievementTicks[3].GetComponent<TweenScale>().enabled = true;
				PlayerPrefs.SetInt("singlePlayerAchievement4", 1);
			}
			// Achievement 5 is written only by CheckForShopScores during play, never set in this
			// list here, so its index 4 reflects the value read back above.
			if(singlePlayerAchievements[4] == 1)
			{
				ScoreUIControl.instance.AchievementTicks[4].SetActive(true);
				ScoreUIControl.instance.AchievementTicks[4].GetComponent<TweenScale>().enabled = false;
			}
			else if(singlePlayerAchievements[4] == 0)
			{
				ScoreUIControl.instance.AchievementTicks[4].SetActive(false);
			}
			else
			{
				ScoreUIControl.instance.AchievementTicks[4].SetActive(true);
				ScoreUIControl.instance.AchievementTicks[4].GetComponent<TweenScale>().enabled = true;
				PlayerPrefs.SetInt("singlePlayerAchievement5", 1);
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the player's TotalScore from scratch each call, so it can be run any number of
	/// times. Each claimed flag at index i adds entry i of the matching ScoreData table. Taxi
	/// points are added as they stand, so ScoreTaxis must run first for them to be current. Trees
	/// are counted but not added; their bonus is applied only at match end.
	/// </summary>
	public void GetTotalScoreForPlayer(PlayerInfo player)
	{
		ScoreBoard currentScores = player.playerBoard.scoreBoard;
		ScoreData scoreData = GameController.instance.gameData.scoreData;
		currentScores.TotalScore = 0;
		// treeBonus is cleared here, so any final tree bonus must be applied after the last call
		// to this method.
		currentScores.treeBonus=0;
		//Calc hotel scores
		int hotelTotal =0;
		
		int count =0;
		foreach(bool scored in currentScores.hotelScores)
		{
			if(scored)
			{
				hotelTotal += scoreData.HotelBaseScoresDefaults[count];
			}
			count++;
		}
		
		// Example: if only hotelScores[0] and [2] are set, hotelScore is
		// HotelBaseScoresDefaults[0] + HotelBaseScoresDefaults[2].
		currentScores.hotelScore =  hotelTotal;
		currentScores.TotalScore = currentScores.TotalScore + hotelTotal;
		//End calc hotel scores

		//Calc shop scores
		int shopTotal =0;
		
		count =0;
		foreach(bool scored in currentScores.shopScores)
		{
			if(scored)
			{
				shopTotal += scoreData.ShopScoresDefaults[count];
			}
			count++;
		}
		
		currentScores.shopScore = shopTotal;
		currentScores.TotalScore = currentScores.TotalScore + shopTotal;
		
		//Shop bonus
		int shopBonusTotal =0;
		
		count =0;
		foreach(bool scored in currentScores.shopFirstScores)
		{
			if(scored)
			{
				shopBonusTotal += scoreData.ShopBonusesDefaults[count];
		
				int playerCount =0;
				// Finds the HUD row whose player id matches and turns on that row's shield for
				// this bonus. Shields are only switched on here, never off.
				foreach(string id in GUIInteractionControl.instance.PlayerIds)
				{
					DebugSettings.DebugLog(playerCount.ToString());
					if(id == player.playerId)
					{
						GUIInteractionControl.instance.ScoreShields[playerCount][count].SetActive(true);
					}
					playerCount++;
				}
			}
			count++;
		}
		
		
		//End calc shop bonus
		currentScores.shopbonus = shopBonusTotal;
		currentScores.TotalScore = currentScores.TotalScore + shopBonusTotal;
		
		
		//Calc tree scores
		int treeTotal =0;
		
		// Only trees whose marked flag is set count toward the total.
		foreach(TreeData data in player.playerBoard.treeData)
		{
			if(data.marked)
				treeTotal++;
		}
		
		currentScores.trees = treeTotal;

		//End calc tree scores
		
		
		//Calc Taxi scores
		currentScores.TotalScore = currentScores.TotalScore + player.playerBoard.scoreBoard.TaxiScore;
		

		//Determine where to place top scorecounter
		int playerCounter=0;
		foreach(string id in GUIInteractionControl.instance.PlayerIds)
		{
			if(id == player.playerId)
			{
				// All crosses are hidden first and then the first trees of them are shown again,
				// so the list must hold at least as many crosses as the player can have trees.
				List<GameObject> playerCrosses = GUIInteractionControl.instance.PlayerCrosses[playerCounter];
				foreach( GameObject cross in playerCrosses){
					cross.SetActive(false);
				}
				for(int i =0; i < currentScores.trees; i++)
				{
					playerCrosses[i].SetActive(true);
				}
				GUIInteractionControl.instance.ScoreLabels[playerCounter].text = player.playerBoard.scoreBoard.TotalScore.ToString();
				
			}
			playerCounter++;
		}

	}
	
	/// <summary>
	/// Returns true only when a hotel or shop tier was claimed; other tile types return false. Taxi
	/// scores and the current player's total are always recomputed, and ScoreTaxis runs before
	/// GetTotalScoreForPlayer because the total reads TaxiScore.
	/// </summary>
	public bool CheckForScoringOptions(Tile tile) 
	{
		bool buildingScored = false;
		DebugSettings.DebugLog("Check for scoring");
		
		if(tile.currentTileData.boardSquareType == BoardSquareTypeEnum.BoardSquareType.Hotel)
		{
			DebugSettings.DebugLog("Scoring as Hotel");
			// The road length passed on is the number of connected road squares plus one;
			// ScoreHotel turns this into a tier.
			buildingScored = ScoreHotel(tile.roadControl.connectedRoads.Count+1);
		}
		else if(tile.currentTileData.boardSquareType == BoardSquareTypeEnum.BoardSquareType.Shop)
		{
			DebugSettings.DebugLog("Scoring as Shop");
			buildingScored = ScoreShop(tile);
		}
		
		ScoreTaxis();
		GetTotalScoreForPlayer(GameController.instance.GetCurrentPlayer());
		return buildingScored;
	}
	
	/// <summary>
	/// Rebuilds the current player's TaxiScore from the whole board each call. Road tiles are
	/// grouped into networks, and each network with at least two taxi squares earns 4 points per
	/// taxi. Example: a network holding 3 taxis adds 12, and a network holding 1 taxi adds nothing
	/// and has its sign unlit.
	/// </summary>
	public void ScoreTaxis()
	{
		DebugSettings.DebugLog("Scoring taxis");
		//Reset
		foreach(Tile t in GameController.instance.currentTiles)
		{
			// Every taxi sign is switched off first, so only the signs on routes that score this
			// time end up lit.
			if(t.m_type == Tile.TileType.taxi)
				t.GetComponent<TaxiTilePrefab>().HighLightSign(false);
		}
		
		List<BoardSquare> includedSquares = new List<BoardSquare>();
		List<List<BoardSquare>> taxiRoutes = new List<List<BoardSquare>>();
		
		int count =0;
		foreach(Tile t in GameController.instance.currentTiles)
		{
			DebugSettings.DebugLog(GameController.instance.currentTiles.Count.ToString());
			// A road square already gathered into an earlier network is skipped, so each network
			// is built once, starting from its first tile in currentTiles order.
			if(!includedSquares.Contains(t.currentTileData)  && t.currentTileData.road)
			{
				includedSquares.Add(t.currentTileData);
				// GetRoadLength runs for the starting tile before its connectedRoads list is read
				// for the count and squares below.
				t.roadControl.GetRoadLength(t.gameObject.transform.position);
				int connections = t.roadControl.connectedRoads.Count;
				count++;
				// A network with only one connected square forms no route and so can earn no taxi
				// points.
				if(connections >1)
				{
					List<BoardSquare> routeTiles = new List<BoardSquare>();
					//add all connected tiles
					foreach(BoardSquare square in t.roadControl.connectedRoads)
					{
						includedSquares.Add(square);
						if(!routeTiles.Contains(square))
						{
							routeTiles.Add(square);
						}
					}
					
					//add current tile
					if(!routeTiles.Contains(t.currentTileData))
					{
						routeTiles.Add(t.currentTileData);
					}
					
					if(!taxiRoutes.Contains(routeTiles))
					{
						taxiRoutes.Add(routeTiles);
					}
				}
			}
		}
		
		PlayerInfo player = GameController.instance.GetCurrentPlayer();
		// Reset before summing, so points are not carried over from the previous call.
		player.playerBoard.scoreBoard.TaxiScore = 0;
		
		foreach(List<BoardSquare> route in taxiRoutes)
		{
			int taxis = 0;
			List<BoardSquare> valideTaxis = new List<BoardSquare>();
			foreach(BoardSquare square in route)
			{
				if(square.boardSquareType == BoardSquareTypeEnum.BoardSquareType.Taxi)
				{
					taxis++;
					valideTaxis.Add(square);
				}
			}
			
			if(taxis >= 2)
			{
				foreach(BoardSquare taxi in valideTaxis)
				{
					Tile tile = TileInteractionControl.instance.ReturnTileById(taxi.tileId);
					tile.GetComponent<TaxiTilePrefab>().HighLightSign(true);
				}
				//Calc scores
				player.playerBoard.scoreBoard.TaxiScore = player.playerBoard.scoreBoard.TaxiScore + (4 * taxis);
				player.playerBoard.scoreBoard.TaxiCount = taxis;
				ScoreUIControl.instance.TaxiMultiplier.text = "= " + player.playerBoard.scoreBoard.TaxiScore;
			}
			else
			{
				foreach(BoardSquare taxi in valideTaxis)
				{
					Tile tile = TileInteractionControl.instance.ReturnTileById(taxi.tileId);
					tile.GetComponent<TaxiTilePrefab>().HighLightSign(false);
				}
			}
		}
		DebugSettings.DebugLog("Taxi Scoring Complete" + player.playerBoard.scoreBoard.TaxiScore);
		
	}
	
	/// <summary>
	/// Claims the highest unclaimed tier whose threshold roadLength reaches; a claimed tier falls
	/// through to the next lower one. Example: roadLength 9 with hotelScores[3] already set fails
	/// the 15 and 11 tests, finds tier 3 taken, and claims tier 2. Below 2, or when every reachable
	/// tier is taken, it returns false.
	/// </summary>
	public bool ScoreHotel(int roadLength)
	{
		bool tierScored = true;
		DebugSettings.DebugLog("Checking for hotel score with road length " + roadLength);
		if(roadLength >= 15 && !GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.hotelScores[5])
		{
			//score 15
			DebugSettings.DebugLog("Hotel Score : 15");
			GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.hotelScores[5] = true;
			HotelScoreToHighlight = 5;
			scored = true;
		}
		else if(roadLength >= 11 && !GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.hotelScores[4])
		{
			DebugSettings.DebugLog("Hotel Score : 11");
			GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.hotelScores[4] = true;
			HotelScoreToHighlight = 4;
			scored = true;
		}
		else if(roadLength >= 8 && !GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.hotelScores[3])
		{
			DebugSettings.DebugLog("Hotel Score : 8");
			GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.hotelScores[3] = true;
			HotelScoreToHighlight = 3;
			scored = true;
		}
		else if(roadLength >= 5 && !GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.hotelScores[2])
		{
			DebugSettings.DebugLog("Hotel Score : 5");
			GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.hotelScores[2] = true;
			HotelScoreToHighlight = 2;
			scored = true;
		}
		else if(roadLength >= 3 && !GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.hotelScores[1])
		{
			DebugSettings.DebugLog("Hotel Score : 3");
			GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.hotelScores[1] = true;
			HotelScoreToHighlight = 1;
			scored = true;
		}
		else if(roadLength >= 2 && !GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.hotelScores[0])
		{
			DebugSettings.DebugLog("Hotel Score : 2");
			GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.hotelScores[0] = true;
			HotelScoreToHighlight = 0;
			scored = true;
		}
		else
		{
			tierScored = false;
			HotelScoreToHighlight = 0;
		}
		return tierScored;
	}
	
	/// <summary>
	/// Counts the houses on every Park (up to three) and CenterPark (up to four) square in the
	/// shop's road network and tries to claim a shop tier with them. It returns true whenever any
	/// house was found, even if every tier at or below that count is already taken.
	/// </summary>
	public bool ScoreShop(Tile tile)
	{
		bool isHouse = false;
		DebugSettings.DebugLog("Scoring shop");
		int houses = 0;
		connectedParks = new List<BoardSquare>();
		
		foreach(BoardSquare square in tile.roadControl.connectedRoads)
		{
			if(square.boardSquareType == BoardSquareTypeEnum.BoardSquareType.Park)
			{
				if(square.parkTile.House1)
					houses++;
				if(square.parkTile.House2)
					houses++;
				if(square.parkTile.House3)
					houses++;
				connectedParks.Add(square);
			}
			else if(square.boardSquareType == BoardSquareTypeEnum.BoardSquareType.CenterPark)
			{
				if(square.centerParkTile.House1)
					houses++;
				if(square.centerParkTile.House2)
					houses++;
				if(square.centerParkTile.House3)
					houses++;
				if(square.centerParkTile.House4)
					houses++;
				connectedParks.Add(square);
			}
		}
		DebugSettings.DebugLog("Shop is connected to " + houses + " houses");
		
		
		if(houses >0)
		{
			isHouse = true;
			CheckForShopScores(houses);
		}
		return isHouse;
	}
	
	/// <summary>
	/// Claims the shop tier at index houses-1, taking one fewer house each time a tier is taken.
	/// Example: 7 houses with indexes 6 and 5 taken recurses to 6 and then to 5, claims index 4 and
	/// passes 5 on to the bonus check. If every index down to 0 is taken, nothing is claimed and
	/// ShopScoreToHighlight stays 0.
	/// </summary>
	private void CheckForShopScores(int houses)
	{
		if(houses >= 16)
		{
			// got all the houses
			PlayerPrefs.SetInt("singlePlayerAchievement5", 3);
		}

		if(houses > 10)
		{
			// The count is capped at 10, so shopScores must have at least ten entries; any count
			// above 10 competes for the last tier.
			houses = 10;
		}

		if(GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.shopScores[houses-1])
		{
			DebugSettings.DebugLog("taken");
			//score zero
			ShopScoreToHighlight=0;
			houses--;
			if(houses >0)
			{
				CheckForShopScores(houses);
			}
		}
		else
		{
			DebugSettings.DebugLog("untaken");
			
			GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.shopScores[houses-1] = true;
			ShopScoreToHighlight = houses-1;
			scored = true;
			// The bonus check receives the count after any step-down, not the number of houses
			// actually connected.
			CheckForFirstShopScore(houses);
		}
	}
	
	/// <summary>
	/// Each bonus index 0 to 3 can be held by only one player across the game. All players' flags
	/// are checked first, and then the current player gets the highest free index their count
	/// allows. Thresholds are 10 for index 3, 7 for index 2, 5 for index 1 and 3 for index 0.
	/// Example: 10 houses with index 3 already held elsewhere gives index 2.
	/// </summary>
	private void CheckForFirstShopScore(int houses)
	{
		DebugSettings.DebugLog("Check for shop bonus");
		bool four = false;
		bool three = false;
		bool two = false;
		bool one = false;
		for( int i=0; i < GameController.instance.gameData.players.Count; i++)
		{
			if(GameController.instance.GetPlayer(i).playerBoard.scoreBoard.shopFirstScores[0])
			{
				one = true;
			}
			if(GameController.instance.GetPlayer(i).playerBoard.scoreBoard.shopFirstScores[1])
			{
				two = true;
			}
			if(GameController.instance.GetPlayer(i).playerBoard.scoreBoard.shopFirstScores[2])
	  		{
				three = true;
			}
			if(GameController.instance.GetPlayer(i).playerBoard.scoreBoard.shopFirstScores[3])
			{
				four = true;
			}
		}
		
		// After the cap in CheckForShopScores, a count that reaches this branch is exactly 10.
		if(houses >= 10)
		{
			if(!four)
			{
				scoredFirst = true;
				scoredFirstNo = 3;
				GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.shopFirstScores[3] = true;
			}
			else if(!three)
			{
				
				scoredFirst = true;
				scoredFirstNo = 2;
				GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.shopFirstScores[2] = true;
			}
			else if(!two)
			{
				scoredFirst = true;
				scoredFirstNo = 1;
				GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.shopFirstScores[1] = true;
			}
			else if(!one)
			{
				scoredFirst = true;
				scoredFirstNo = 0;
				GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.shopFirstScores[0] = true;
			}
		}
		else if(houses >= 7)
		{
			if(!three)
			{
				scoredFirst = true;
				scoredFirstNo = 2;
				GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.shopFirstScores[2] = true;
			}
			else if(!two)
			{
				scoredFirst = true;
				scoredFirstNo = 1;
				GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.shopFirstScores[1] = true;
			}
			else if(!one)
			{
				scoredFirst = true;
				scoredFirstNo = 0;
				GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.shopFirstScores[0] = true;
			}
		}
		else if(houses >= 5)
		{
			if(!two)
			{
				scoredFirst = true;
				scoredFirstNo = 1;
				GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.shopFirstScores[1] = true;
			}
			else if(!one)
			{
				scoredFirst = true;
				scoredFirstNo = 0;
				GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.shopFirstScores[0] = true;
			}
		}
		else if(houses >= 3)
		{
			// Below 3 houses no bonus can be claimed, and scoredFirst is left as it was.
			if(!one)
			{
				scoredFirst = true;
				scoredFirstNo = 0;
				GameController.instance.GetCurrentPlayer().playerBoard.scoreBoard.shopFirstScores[0] = true;
			}
		}
	}
}
