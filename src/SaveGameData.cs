/*
 * Writes out the current game. Pass and play games store gameData as JSON under the game's id in
 * PlayerPrefs, and the list of local games under the "PassAndPlayGameList" key. Other game types
 * go to TurnControl.GameCenterSend("save"). DeleteLocalGame removes a game's entry, rewrites the
 * list and redraws the menu. ScoreBoard and ScoreData are plain data shapes.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;

public class SaveGameData : MonoBehaviour {
    public static SaveGameData instance;
    void Awake()
    {
        instance = this;
    }

	public void SaveGameState ()
	{
		DebugSettings.DebugLog("SAVING GAME!");        
        CurrentGameData gameData = GameController.instance.gameData;
        if(GameController.instance.gameData.gameType == GameTypeEnum.GameType.PassAndPlay)
        {
			// The timestamp is set before the list is serialized on the next lines.
			GameController.instance.gameInfo.dateModified = DateTime.Now;
			
			string modifiedData = JsonConvert.SerializeObject(gameData);
			String serializedData = JsonConvert.SerializeObject(GameController.instance.currentLocalGames);
			PlayerPrefs.SetString("PassAndPlayGameList", serializedData);
			PlayerPrefs.SetString(GameController.instance.gameInfo.gameId, modifiedData);

            DebugSettings.DebugLog("GAME SAVED!");
			
			if(DebugSettings.instance.AlwaysLoad)
			{
				
				// Swaps the in-memory gameData for a copy read back from the JSON just written, so
				// play continues on exactly what was stored.
				GameController.instance.gameData = JsonConvert.DeserializeObject<CurrentGameData>(modifiedData);
			}
		}
		else
		{
            TurnControl.instance.GameCenterSend("save");			
		}		
	}

    public void DeleteLocalGame(GameInfo gameInfo)
    {
        PlayerPrefs.DeleteKey(gameInfo.gameId);
        GameController.instance.currentLocalGames.GameInfos.Remove(gameInfo);
        String serializedData = JsonConvert.SerializeObject(GameController.instance.currentLocalGames);
        // The list is rewritten after the removal, so the stored list no longer names the deleted
        // game.
        PlayerPrefs.SetString("PassAndPlayGameList", serializedData);
        MainMenuControl.instance.DisplayGames();
    }
}
/// <summary>
/// Each flag list is indexed by score slot, and LoadGameData highlights slot i when entry i is
/// true; shopFirstScores is read at indices 0 to 3.
/// </summary>
public class ScoreBoard
{
    public List<bool> hotelScores { get; set; }
    public int hotelScore { get; set; }
    public List<bool> shopScores { get; set; }
    public int shopScore { get; set; }
    public List<bool> shopFirstScores { get; set; }
    public int shopbonus { get; set; }
    public int TaxiScore { get; set; }
    public int TaxiCount { get; set; }
	public int TaxiCountPrev { get; set; }
    public int TotalScore { get; set; }
    public int trees { get; set; }    
    public int treeBonus { get; set; }
}

public class ScoreData
{
    public List<int> HotelBaseScoresDefaults { get; set; }
    public List<int> ShopScoresDefaults { get; set; }
    public List<int> ShopBonusesDefaults { get; set; }
    public int TaxiScoreDefault { get; set; }
}
