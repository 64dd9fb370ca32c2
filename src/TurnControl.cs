/*
 * Runs the turn cycle of a match by calling the GameController, DiceControl, ScoreControl and GUI
 * singletons, with the shared state kept in GameController.instance.gameData and the flags beside
 * it. DiceRolled records the roll for the turn's roller. Each turn ends through EndTurn,
 * EndTurnConfirmed and CheckForNextPlayer, which moves currentDicePlayer on. Once isRollTurn
 * reports true again, EndOfRound moves the roller on and counts the round, or calls GameEnd if
 * GameToEnd was set. CheckForGameEnd runs after each confirmed turn and can first raise a
 * last-round warning. CancelTurn and ResetTurn undo the turn's pick and, when ScoreControl.six is
 * set, also unmark one tree.
 */
using UnityEngine;

public class TurnControl : MonoBehaviour {
    /// <summary>
    /// Set in Awake and reached by other code as TurnControl.instance; each Awake overwrites it, so
    /// with several TurnControl objects the last one awakened is the one used.
    /// </summary>
    public static TurnControl instance = null;

    private void Awake() {
        instance = this;
    }
    void Start() {
    }

    /// <summary>
    /// Prepares the UI for the player whose turn begins: it clears the warning and score flags,
    /// hides the six buttons, blocks tile touch and moves the player highlight to
    /// currentDicePlayer.
    /// </summary>
    public void NewPlayer() {
        // Cleared for each player so that EndTurnConfirmed's warning, tree-loss and tutorial tests
        // start unset.
        GameController.instance.lastRoundWarning = false;
        // Once the game is set to end and the match is not over, the warning is shown again to the
        // player who is both current player and dice picker.
        if (GameController.instance.gameData.GameToEnd &&
            !GameController.instance.MatchOver &&
            GameController.instance.GetCurrentPlayer().playerId ==
                GameController.instance.GetPlayer(GameController.instance.gameData.currentDicePlayer).playerId) {
            GUIInteractionControl.instance.ShowLastRoundWarning();
        }
        DebugSettings.DebugLog("New Player");
        BoardController.instance.HideSixButtons();
        TileInteractionControl.instance.DisableTouch();
        // Tiles are lit on pick turns, or on roll turns after the roll; Game Center games never
        // take this step.
        if (!GameController.instance.isRollTurn() || GameController.instance.diceRolledThisTurn) {
            if (GameController.instance.gameData.gameType != GameTypeEnum.GameType.GameCenter) {
                BoardController.instance.HighLightAndActivateTiles(false);
            }
        }
        if (GameController.instance.isRollTurn()) {
            GUIInteractionControl.instance.RemoveAllPlayerDiceIcons();
        }
        // These flags belong to the previous player's scoring, so they are cleared before the new
        // player can score.
        ScoreControl.instance.scored = false;
        ScoreControl.instance.scoredFirst = false;
        ScoreControl.instance.six = false;
        SetPlayerHighlight();
    }

    /// <summary>
    /// Marks the roll in both the turn-level flag and the saved game data, so it holds after a save
    /// and reload, then places the dice and allows tile touch.
    /// </summary>
    public void DiceRolled() {
        GameController.instance.diceRolledThisTurn = true;
        GameController.instance.gameData.playerRolled = true;
        GameController.instance.gameData.DiceRolledThisRound = true;
        GameController.instance.gameData.diceState.rolled = true;
        DiceControl.instance.CheckDiceValues();
        GUIInteractionControl.instance.PlaceDice(GameController.instance.gameData.diceState.blueDieFace);
        TileInteractionControl.instance.EnableTouch();
        // count ends up as the position of the current player's id in PlayerIds, which is the row
        // of that player's blue-die score icons.
        int count = 0;
        foreach (string id in GUIInteractionControl.instance.PlayerIds) {
            if (id == GameController.instance.GetCurrentPlayer().playerId) {
                // The face's integer value minus one is the icon index, so a face with value 1
                // lights icon 0 and a face with value 6 lights icon 5.
                GUIInteractionControl.instance.ScoreBlueDice[count][(int) GameController.instance.gameData.diceState
                    .blueDieFace - 1].SetActive(true);
            }
            count++;
        }
    }

    /// <summary>
    /// Undoes the picked die. When a six was scored in this turn, it also unmarks one tree and
    /// redraws the tree icons.
    /// </summary>
    public void CancelTurn() {
        if (ScoreControl.instance.six) {
            int count = 0;
            bool treeCancelled = false;
            // This clears the tree just before the first unmarked one. With the list [marked,
            // marked, unmarked, unmarked], the loop first finds an unmarked tree at index 2 and
            // clears index 1. treeCancelled stops any later unmarked tree from clearing another.
            foreach (TreeData data in GameController.instance.GetCurrentPlayer().playerBoard.treeData) {
                if (!data.marked && !treeCancelled) {
                    treeCancelled = true;
                    GameController.instance.GetCurrentPlayer().playerBoard.treeData[count - 1].marked = false;
                }
                count++;
            }
            // If no tree was unmarked, the loop ran to the end and count equals the list size. It
            // is clamped to the last index, so with four trees all marked, index 3 is cleared
            // below.
            if (count > GameController.instance.GetCurrentPlayer().playerBoard.treeData.Count - 1) {
                count = GameController.instance.GetCurrentPlayer().playerBoard.treeData.Count - 1;
            }
            Debug.Log(count);
            Debug.Log(GameController.instance.GetCurrentPlayer().playerBoard.treeData.Count);
            if (!treeCancelled) {
                GameController.instance.GetCurrentPlayer().playerBoard.treeData[count].marked = false;
            }
            count = 0;
            // Redraws every tree icon from the updated marks, so each icon index must match its
            // treeData index.
            foreach (TreeData data in GameController.instance.GetCurrentPlayer().playerBoard.treeData) {
                if (data.marked) {
                    GUIInteractionControl.instance.trees[count].TreeChecked(false);
                }
                else {
                    GUIInteractionControl.instance.trees[count].TreeUnChecked();
                }
                count++;
            }
        }

        // All three score flags are cleared before untaking, so a new pick in this turn starts
        // from no score.
        ScoreControl.instance.scored = false;
        ScoreControl.instance.scoredFirst = false;
        ScoreControl.instance.six = false;
        Debug.Log("Untaking " + DiceControl.instance.takenDie.diceInfo.face);
        DiceControl.instance.takenDie.unTake();
        Camera.main.gameObject.GetComponent<CameraControl>().ReturnToOrigin(true);
    }

    /// <summary>
    /// Only a roll turn clears the roll flags, so the next roller must roll again; a pick turn
    /// keeps the roll for the remaining pickers.
    /// </summary>
    private static void CheckEndOfRollTurn() {
        if (GameController.instance.isRollTurn()) {
            GameController.instance.diceRolledThisTurn = false;
            GameController.instance.gameData.playerRolled = false;
            DebugSettings.DebugLog("End of roll turn");
        }
        else {
            DebugSettings.DebugLog("End of Dice Pick Turn");
        }
    }

    /// <summary>
    /// Ending a turn with no die taken shows the tree warning instead of ending it. Every other
    /// case goes straight to EndTurnConfirmed.
    /// </summary>
    public void EndTurn() {
        if (!GameController.instance.dieTakenThisRound || ScoreControl.instance.six) {
            if (!GameController.instance.dieTakenThisRound) {
                GUIInteractionControl.instance.ShowTreeWarning();
            }
            else if (ScoreControl.instance.six) {
                EndTurnConfirmed();
            }
        }
        else {
            EndTurnConfirmed();
        }
    }

    /// <summary>
    /// skip lets a caller pass over the lose-tree tutorial and go on to end the turn.
    /// </summary>
    public void EndTurnConfirmed(bool skip = false) {

        Debug.Log(PlayerPrefs.GetInt("loseTreeTutorial"));
        Debug.Log(GameController.instance.dieTakenThisRound);
        Debug.Log(GameController.instance.lastRoundWarning);
        // The tutorial shows while the loseTreeTutorial pref is 0 and the turn would lose a tree.
        // In that case the turn is not ended here.
        if (PlayerPrefs.GetInt("loseTreeTutorial") == 0 && !GameController.instance.dieTakenThisRound && !GameController.instance.lastRoundWarning && !skip) {
            Debug.Log("show tut");
            TutorialControl.instance.ShowLoseTreeTutorial();
        }
        else {
            GUIInteractionControl.instance.EndTurnHighlight.SetActive(false);
            if (GameController.instance.selectedTile != null) {
                GameController.instance.selectedTile.SelectedTile.SetActive(false);
            }
            // A player who took no die loses a tree. This is skipped on the second confirm after a
            // last-round warning, so the tree is not taken twice.
            if (!GameController.instance.dieTakenThisRound && !GameController.instance.lastRoundWarning) {
                SmogControl.instance.TakeTree();
            }

            // CheckForGameEnd sets playerWhoEnded to the current player whenever it returns true,
            // so the id test holds on that path. With more than one player, the first confirm of
            // an ending turn only raises the warning and sets lastRoundWarning, leaving the turn
            // open. The next call fails this test and goes to the else branch.
            if (CheckForGameEnd() &&
                !GameController.instance.lastRoundWarning &&
                GameController.instance.GetCurrentPlayer().playerId ==
                    GameController.instance.gameData.playerWhoEnded &&
                    GameController.instance.gameData.numPlayers != 1) {
                GameController.instance.lastRoundWarning = true;
                GUIInteractionControl.instance.ShowLastRoundWarning();
            }
            else {
                // Running the check again is what sets GameToEnd; a single-player game comes here
                // straight away. After GameToEnd is set, the later check in CheckForNextPlayer
                // returns false early.
                if (CheckForGameEnd()) {
                    GameController.instance.gameData.GameToEnd = true;
                }
                GameController.instance.firstTurn = false;
                // Cleared so that the next player's EndTurn tests only their own pick.
                GameController.instance.dieTakenThisRound = false;
                CheckEndOfRollTurn();
                // The ending player's total is computed before the player index moves on.
                ScoreControl.instance.GetTotalScoreForPlayer(GameController.instance.GetCurrentPlayer());
                // For SinglePlayer neither branch runs, so no next player is chosen here.
                if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.PassAndPlay) {
                    CheckForNextPlayer();
                    DebugSettings.DebugLog("End Turn Pass And Play");
                }
                else if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter) {
                    CheckForNextPlayer();
                    DebugSettings.DebugLog("End Turn GameCenter");
                }
            }
        }
    }

    /// <summary>
    /// Puts the current turn back to its start: it clears the tile selection and white-dice icons,
    /// reloads saved data, undoes a six's tree mark and re-enables controls where the turn allows
    /// it.
    /// </summary>
    public void ResetTurn() {
        GUIInteractionControl.instance.ResetTurnButton.SetActive(false);
        if (GameController.instance.selectedTile != null) {
            GameController.instance.selectedTile.highlight.SetActive(false);
            GameController.instance.selectedTile.ResetTileColor();
        }
        // Only the white-dice icon row of the current dice picker is hidden.
        foreach (GameObject whitediceicon in
            GUIInteractionControl.instance.ScoreWhiteDice[GameController.instance.gameData.currentDicePlayer]) {
            whitediceicon.SetActive(false);
        }
        GUIInteractionControl.instance.EndTurnHighlight.SetActive(false);
        DiceControl.instance.SetCurrentDice();
        GameController.instance.dieTakenThisRound = false;
        // The data is reloaded after dieTakenThisRound is cleared and before the six undo and the
        // flag resets below.
        LoadGameData.instance.LoadData(true);
        // This is the same tree undo as in CancelTurn: the tree before the first unmarked one is
        // cleared, or the last tree if all are marked, and then every icon is redrawn.
        if (ScoreControl.instance.six) {
            int count = 0;
            bool treeCancelled = false;
            foreach (TreeData data in GameController.instance.GetCurrentPlayer().playerBoard.treeData) {
                if (!data.marked && !treeCancelled) {
                    treeCancelled = true;
                    GameController.instance.GetCurrentPlayer().playerBoard.treeData[count - 1].marked = false;
                }
                count++;
            }
            if (count > GameController.instance.GetCurrentPlayer().playerBoard.treeData.Count - 1) {
                count = GameController.instance.GetCurrentPlayer().playerBoard.treeData.Count - 1;
            }
            if (!treeCancelled) {
                GameController.instance.GetCurrentPlayer().playerBoard.treeData[count].marked = false;
            }
            count = 0;
            foreach (TreeData data in GameController.instance.GetCurrentPlayer().playerBoard.treeData) {
                if (data.marked) {
                    GUIInteractionControl.instance.trees[count].TreeChecked(false);
                }
                else {
                    GUIInteractionControl.instance.trees[count].TreeUnChecked();
                }
                count++;
            }
        }
        ScoreControl.instance.scored = false;
        ScoreControl.instance.scoredFirst = false;
        ScoreControl.instance.six = false;
        // On a roll turn that has not been rolled yet, controls stay off until DiceRolled.
        if (!GameController.instance.isRollTurn()) {
            GUIInteractionControl.EnableControl();
        }
        else {
            if (GameController.instance.diceRolledThisTurn) {
                GUIInteractionControl.EnableControl();
            }
            else {
                //don't enable control, wait for roll
            }
        }
        // Whites go back to position only after the dice reset and data reload above.
        DiceControl.instance.MoveWhitesToPosition(false);
    }

    //    *************END TURN FUNCTIONS

    private static void SetNextDicePlayer(bool resigned = false) {
        // Moves the pick to the next player and clears both roll flags. The index wraps, so with 3
        // players index 2 goes on to 0.
        DiceControl.instance.SetCurrentDice();
        GameController.instance.diceRolledThisTurn = false;
        GameController.instance.gameData.DiceRolledThisRound = false;
        GameController.instance.gameData.currentDicePlayer++;
        if (GameController.instance.gameData.currentDicePlayer >= GameController.instance.gameData.numPlayers) {
            GameController.instance.gameData.currentDicePlayer = 0;
        }
        SetPlayerHighlight();
    }

    /// <summary>
    /// Moves the roller to the next player, wrapping at numPlayers, and makes that player the dice
    /// picker too, so the new round begins with the roller.
    /// </summary>
    private static void SetNextPlayer() {
        GameController.instance.diceRolledThisTurn = false;
        GameController.instance.gameData.currentPlayer++;
        if (GameController.instance.gameData.currentPlayer >= GameController.instance.gameData.numPlayers) {
            GameController.instance.gameData.currentPlayer = 0;
        }
        GameController.instance.gameData.playerToRoll = GameController.instance.gameData.currentPlayer;
        GameController.instance.gameData.currentDicePlayer = GameController.instance.gameData.currentPlayer;
        SetPlayerHighlight();
    }

    /// <summary>
    /// Places the highlight 0.1 units left of the current dice picker's label, keeping the label's
    /// y and z.
    /// </summary>
    private static void SetPlayerHighlight() {
        GUIInteractionControl.instance.playerHighlight.transform.position = new Vector3(
            GUIInteractionControl.instance.PlayerLabels[GameController.instance.gameData.currentDicePlayer].gameObject
                .transform.position.x - 0.1f,
            GUIInteractionControl.instance.PlayerLabels[GameController.instance.gameData.currentDicePlayer].gameObject
                .transform.position.y,
            GUIInteractionControl.instance.PlayerLabels[GameController.instance.gameData.currentDicePlayer].gameObject
                .transform.position.z);
    }

    /// <summary>
    /// Returns true only while GameToEnd is unset and the current player meets an end condition. As
    /// it runs, it rewrites the reason strings and sets playerWhoEnded to the current player even
    /// when nothing ends.
    /// </summary>
    private bool CheckForGameEnd() {
        if (!GameController.instance.gameData.GameToEnd) {
            DebugSettings.DebugLog("Checking for gameEnd");
            bool gameEnding = false;
            int markedTreeCount = 0;
            // The stored reason starts with the player's nick, while the on-screen text starts
            // with "You ". The same endings are then added to both.
            GameController.instance.gameData.LastRoundWarningReasonString =
                GameController.instance.GetCurrentPlayer().playerNick + " ";
            GUIInteractionControl.instance.LastRoundWarningReason.text = "You ";
            GameController.instance.gameData.playerWhoEnded = GameController.instance.GetCurrentPlayer().playerId;
            PlayerBoard board = GameController.instance.GetCurrentPlayer().playerBoard;
            foreach (TreeData data in board.treeData) {
                if (data.marked) {
                    markedTreeCount++;
                }
            }
            bool treeEnd = false;
            //			Check for 0 trees
            if (markedTreeCount >= DebugSettings.instance.gameEndTrees) {
                // Marked trees are counted, and reaching DebugSettings.gameEndTrees ends the game.
                treeEnd = true;
                gameEnding = true;
                GameController.instance.gameData.LastRoundWarningReasonString += "lost their last tree";
                GUIInteractionControl.instance.LastRoundWarningReason.text += "lost the last tree";
            }

            //			check for hotal row score
            if (board.scoreBoard.hotelScores[5]) {
                // The hotel score at index 5, which the reason text calls the highest hotel, ends
                // the game.
                gameEnding = true;
                // After a tree ending, the text is joined as a cause, for example "Nick lost their
                // last tree by scoring the highest hotel".
                if (treeEnd) {
                    GameController.instance.gameData.LastRoundWarningReasonString +=
                        " by scoring the highest hotel";
                    GUIInteractionControl.instance.LastRoundWarningReason.text += " by scoring the highest hotel";
                }
                else {
                    GameController.instance.gameData.LastRoundWarningReasonString += "scored the highest hotel";
                    GUIInteractionControl.instance.LastRoundWarningReason.text += "scored the highest hotel";
                }
            }

            //			Check for shop row score
            if (board.scoreBoard.shopScores[9]) {
                // The shop score at index 9, which the reason text calls the highest shop, ends
                // the game in the same way.
                gameEnding = true;
                if (treeEnd) {
                    GameController.instance.gameData.LastRoundWarningReasonString +=
                        " by scoring the highest shop";
                    GUIInteractionControl.instance.LastRoundWarningReason.text += " by scoring the highest shop";
                }
                else {
                    GameController.instance.gameData.LastRoundWarningReasonString += "scored the highest shop";
                    GUIInteractionControl.instance.LastRoundWarningReason.text += "scored the highest shop";
                }
            }

            return gameEnding;
        }
        return false;
    }

    /// <summary>
    /// Sends a GamePlay/GameEnded analytics event and then works out the final scores.
    /// </summary>
    public void GameEnd() {
        Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Event);
        Analytics.gua.addEventCategory("GamePlay");
        Analytics.gua.addEventAction("GameEnded");
        Analytics.gua.sendHit();
        // Only pass-and-play games are flagged as ended and saved locally before scoring.
        if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.PassAndPlay) {
            GameController.instance.gameInfo.GameEnded = true;
        }
        DebugSettings.DebugLog("GameOver");
        if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.PassAndPlay)
        {
            SaveGameData.instance.SaveGameState();
        }
        ScoreControl.instance.DetermineFinalScores();
    }

    /// <summary>
    /// Sets GameToEnd if the current player meets an end condition, then moves the pick on.
    /// </summary>
    private void CheckForNextPlayer() {
        if (CheckForGameEnd()) {
            GameController.instance.gameData.GameToEnd = true;
        }
        SetNextDicePlayer();
        // When isRollTurn is true after the pick moves on, the round is treated as finished.
        if (GameController.instance.isRollTurn()) {
            DebugSettings.DebugLog("EndOfRound");
            EndOfRound();
        }
        else {
            // In pass-and-play, the state is saved before the next picker's data is loaded and
            // shown, so the new player sees the latest board.
            if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.PassAndPlay) {
                SaveGameData.instance.SaveGameState();
                LoadGameData.instance.loadPlayer(GameController.instance.gameData.currentDicePlayer);
                GUIInteractionControl.instance.SetCurrentPlayer(
                    GameController.instance.GetPlayer(GameController.instance.gameData.currentDicePlayer));
                GUIInteractionControl.instance.DisplayCurrentPlayer();
            }
            else if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter) {
                // Game Center turns only call GameCenterSend, which logs the next picker.
                GameCenterSend("dice");
            }
        }
    }

    /// <summary>
    /// A round closes either by ending the game, if GameToEnd was set during it, or by counting the
    /// round, resetting the dice and moving on to the next roller.
    /// </summary>
    private void EndOfRound() {
        if (GameController.instance.gameData.GameToEnd) {
            GameEnd();
        }
        else {
            GameController.instance.gameData.RoundNumber++;
            GameController.instance.gameData.diceState.rolled = false;
            DiceControl.instance.ResetDice();
            SetNextPlayer();
            // The same save, load and display as in CheckForNextPlayer, here for the new roller.
            if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.PassAndPlay) {
                SaveGameData.instance.SaveGameState();
                LoadGameData.instance.loadPlayer(GameController.instance.gameData.currentPlayer);
                GUIInteractionControl.instance.SetCurrentPlayer(
                    GameController.instance.GetPlayer(GameController.instance.gameData.currentPlayer));
                GUIInteractionControl.instance.DisplayCurrentPlayer();
            }
            else if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter) {
                GameController.instance.gameData.playerToRoll = GameController.instance.gameData.currentPlayer;
                GameController.instance.gameData.currentDicePlayer = GameController.instance.gameData.currentPlayer;
                GameCenterSend("roll");
            }
        }
    }

    private void EndTurnGC() {
    }

    /// <summary>
    /// Only logs whether the next player's id is non-empty. "roll" checks the roller at
    /// currentPlayer, "dice" checks the picker at currentDicePlayer, and "save" does nothing.
    /// </summary>
    public void GameCenterSend(string type) {
        if (type == "roll") {
            if (GameController.instance.gameData.players[GameController.instance.gameData.currentPlayer].playerId.Length > 0) {
                DebugSettings.DebugLog("Next player known");
                DebugSettings.DebugLog(
                        "Next player is " + GameController.instance.gameData.players[GameController.instance.gameData.currentPlayer].playerNick);
            } else {
                DebugSettings.DebugLog("Next player null");
            }
        }
        else if (type == "dice") {
            if (GameController.instance.gameData.players[GameController.instance.gameData.currentDicePlayer].playerId.Length > 0) {
                DebugSettings.DebugLog("Next player known");
                DebugSettings.DebugLog(
                        "Next player is " + GameController.instance.gameData.players[GameController.instance.gameData.currentDicePlayer].playerNick);
            } else {
                DebugSettings.DebugLog("Next player null");
            }
        }
        else if (type == "save") {
        }
    }

    /// <summary>
    /// Serializes gameData to JSON with Json.NET and keeps the string in OnlineGameState. It
    /// returns the same JSON as UTF-8 bytes.
    /// </summary>
    public byte[] matchDataStringAsBytes() {
        string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(GameController.instance.gameData);
        GameController.instance.OnlineGameState = jsonString;
        return System.Text.Encoding.UTF8.GetBytes(jsonString);
    }

    /// <summary>
    /// Always shows the info popup. For a Game Center match that is over, it also writes a log
    /// line.
    /// </summary>
    public void EndGameCenterGame() {
        Debug.Log("Ending gc game");
        GUIInteractionControl.instance.infoPopup.SetActive(true);
        if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter &&
            GameController.instance.MatchOver) {
            Debug.Log("CALL");
        }
    }

    public void QuitMatch() {
        foreach (PlayerInfo player in GameController.instance.gameData.players) {
        }
    }
}
