/*
 * Live state of one match: the game type, the indices of the player who rolls and the player who
 * picks dice, the players, dice state, round counter and score data, and the flags and reason text
 * used once the game is set to end.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurrentGameData {
    public GameTypeEnum.GameType gameType { get; set; }

    public int currentPlayer { get; set; }
    public int currentDicePlayer { get; set; }
    public int playerToRoll { get; set; }
    public int numPlayers { get; set; }
    public bool playerRolled { get; set; }
    public List<PlayerInfo> players { get; set; }
    public DiceState diceState { get; set; }
    public int RoundNumber { get; set; }
    public List<int> parkRandoms { get; set; }
    public ScoreData scoreData { get; set; }
    public bool DiceRolledThisRound { get; set; }
    public bool GameToEnd { get; set; }
    public string LastRoundWarningReasonString { get; set; }
    public string playerWhoEnded { get; set; }
}
