/*
 * Drives the in-game interface of a dice-and-tile board game. It shows and hides popups, menus and
 * turn buttons, forwards button presses to the turn, dice and board controllers, and sequences the
 * camera tour used for scoring. A single instance is published through the static instance field
 * in Awake, and most methods read shared state on GameController.instance: game type, dice state,
 * current and showing player, and the audio flags. Popups pair a Show method, which hides the turn
 * controls and disables tile touch, with a Hide method that restores both. Scoring runs as a chain
 * of callbacks: connected parks are scored one at a time before the camera moves to shop scoring,
 * and road scoring walks connected road tiles through delayed coroutines until two road ends are
 * counted, then moves the camera to hotel scoring.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class GUIInteractionControl : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake. Other classes and several methods here reach the interface through it rather
	/// than through a direct reference.
	/// </summary>
	public static GUIInteractionControl instance;
	public Camera mainCam;
	public GameObject ScoreTray;
	/// <summary>
	/// Captured in Start before the tray is first moved. Both OpenScoreTray and CloseScoreTray snap
	/// back to this position rather than subtracting the offset.
	/// </summary>
	Vector3 ScoreTrayOriginalPosition;
	/// <summary>
	/// Toggled only by OpenScoreTray. Its inspector value decides whether the call in Start slides
	/// the tray out or back.
	/// </summary>
	public bool ScoreTrayOpen;
	public GameObject ScoreTrayButton;
	public GameObject endTurnButton;
	public UIButton viewModeButton;
	public GameObject ResetTurnButton;
	public GameObject unZoomButton;
	/// <summary>
	/// Stored by RollTurn and read by ClosePlayerPopup to choose between spinning the dice and
	/// starting the move phase.
	/// </summary>
	private bool rollTurn;
	public GameObject finalScorePopup;
	public GameObject finalScorePopupSinglePlayer;
	public GameObject infoPopup;
	public GameObject NoPossibleMovesPopup;
	public UILabel infoPopupLabel;
	public GameObject playerTurnPopUp;
	public GameObject settingsMenu;
	public GameObject treeWarning;
    public GameObject treeWarningSixes;
    public GameObject settingsQuitLabel;
    public GameObject SettingsButton;
	public TextMeshPro ShowingPlayersName;
	public List<UILabel> PlayerLabels = new List<UILabel>();

    public List<GameObject> Player1TreeCrosses = new List<GameObject>();
    public List<GameObject> Player2TreeCrosses = new List<GameObject>();
    public List<GameObject> Player3TreeCrosses = new List<GameObject>();
    public List<GameObject> Player4TreeCrosses = new List<GameObject>();
    public List<GameObject> Player5TreeCrosses = new List<GameObject>();
    public List<GameObject> Player6TreeCrosses = new List<GameObject>();

    /// <summary>
    /// Built in Awake from the six per-player lists. Index 0 is player 1, matching the 0-based
    /// indexes used by LoadPlayer1 to LoadPlayer6.
    /// </summary>
    public List<List<GameObject>> PlayerCrosses;
        
	public List<UILabel> ScoreLabels = new List<UILabel>();
	public List<string> PlayerIds = new List<string>();
	public GameObject playerHighlight;

	public List<PlayerFinalScoreUI> ScoreRows;
    public PlayerFinalScoreUI SinglePlayerScoreUI;
    public List<GameObject> ScoreShieldsPlayer1;
    public List<GameObject> ScoreShieldsPlayer2;
    public List<GameObject> ScoreShieldsPlayer3;
    public List<GameObject> ScoreShieldsPlayer4;
    public List<GameObject> ScoreShieldsPlayer5;
    public List<GameObject> ScoreShieldsPlayer6;
	/// <summary>
	/// Per-player lists indexed like PlayerCrosses. ScoreWhiteDice and ScoreBlueDice below follow
	/// the same order.
	/// </summary>
	public List<List<GameObject>> ScoreShields;
    public List<GameObject> ScoreWhiteDicePlayer1;
    public List<GameObject> ScoreWhiteDicePlayer2;
    public List<GameObject> ScoreWhiteDicePlayer3;
    public List<GameObject> ScoreWhiteDicePlayer4;
    public List<GameObject> ScoreWhiteDicePlayer5;
    public List<GameObject> ScoreWhiteDicePlayer6;
    public List<GameObject> ScoreBlueDicePlayer1;
    public List<GameObject> ScoreBlueDicePlayer2;
    public List<GameObject> ScoreBlueDicePlayer3;
    public List<GameObject> ScoreBlueDicePlayer4;
    public List<GameObject> ScoreBlueDicePlayer5;
    public List<GameObject> ScoreBlueDicePlayer6;
    public List<UITexture> ProfilePics;
	public List<List<GameObject>> ScoreWhiteDice;
    public List<List<GameObject>> ScoreBlueDice;
	public UILabel playerTurnPopUpCurrentTurnLabel; 
	public UILabel PopUpCloseButton; 
	public List<GameObject> BoardBlueDice;
	public List<DicePositioner> BoardWhiteDice;
	public List<Tree3dControl> trees;
	public List<RoadControl> ScoredRoads;
    public GameObject EndTurnHighlight;
    public GameObject MusicButtonSlash;
    public GameObject SFXButtonSlash;
    public GameObject LastRoundWarning;
    public UILabel LastRoundWarningReason;
    public GameObject ShowScoresButton;
    public GameObject ShowScoresButtonSinglePlayer;
    public GameObject ConfirmForfeitDialog;
    /// <summary>
    /// When true, TurnControlsVisible does nothing at all. This class only clears it in Start, so
    /// callers elsewhere must set it around zoomed views.
    /// </summary>
    public bool zoomed = false;
    Bounds CurrentRoadBounds;
    /// <summary>
    /// Counts road ends reached during one road-scoring pass. ScoreRoadsAnimation resets it, and
    /// ScoreRoad moves the camera on when it reaches 2.
    /// </summary>
    int roadEndCount;

    void Awake() {
        // The nested lists hold the same list objects as the inspector fields, so they are only
        // valid once this runs. Any code that indexes them by player needs Awake to have happened
        // first.
        PlayerCrosses = new List<List<GameObject>>();
        PlayerCrosses.Add(Player1TreeCrosses);
        PlayerCrosses.Add(Player2TreeCrosses);
        PlayerCrosses.Add(Player3TreeCrosses);
        PlayerCrosses.Add(Player4TreeCrosses);
        PlayerCrosses.Add(Player5TreeCrosses);
        PlayerCrosses.Add(Player6TreeCrosses);

        // Every popup starts hidden here, whatever its state in the scene, so the first visible
        // one is the one some method explicitly shows.
        ShowScoresButton.SetActive(false);
        finalScorePopup.gameObject.SetActive(false);
        finalScorePopupSinglePlayer.SetActive(false);
        ShowScoresButtonSinglePlayer.SetActive(false);
        infoPopup.SetActive(false);
        settingsMenu.SetActive(false);
        NoPossibleMovesPopup.SetActive(false);
        treeWarning.SetActive(false);
        treeWarningSixes.SetActive(false);
        instance = this;
        ScoreShields = new List<List<GameObject>>();
        ScoreWhiteDice = new List<List<GameObject>>();
        ScoreBlueDice = new List<List<GameObject>>();
        ScoreShields.Add(ScoreShieldsPlayer1);
        ScoreShields.Add(ScoreShieldsPlayer2);
        ScoreShields.Add(ScoreShieldsPlayer3);
        ScoreShields.Add(ScoreShieldsPlayer4);
        ScoreShields.Add(ScoreShieldsPlayer5);
        ScoreShields.Add(ScoreShieldsPlayer6);
        ScoreWhiteDice.Add(ScoreWhiteDicePlayer1);
        ScoreWhiteDice.Add(ScoreWhiteDicePlayer2);
        ScoreWhiteDice.Add(ScoreWhiteDicePlayer3);
        ScoreWhiteDice.Add(ScoreWhiteDicePlayer4);
        ScoreWhiteDice.Add(ScoreWhiteDicePlayer5);
        ScoreWhiteDice.Add(ScoreWhiteDicePlayer6);
        ScoreBlueDice.Add(ScoreBlueDicePlayer1);
        ScoreBlueDice.Add(ScoreBlueDicePlayer2);
        ScoreBlueDice.Add(ScoreBlueDicePlayer3);
        ScoreBlueDice.Add(ScoreBlueDicePlayer4);
        ScoreBlueDice.Add(ScoreBlueDicePlayer5);
        ScoreBlueDice.Add(ScoreBlueDicePlayer6);
        // Relies on TutorialControl.instance already being assigned when this Awake runs.
        TutorialControl.instance.tutorialBase.SetActive(false);
    }
    void OnEnable()
    {
        Authenticate();
    }
    public void Authenticate()
    {
    }

    void Start()
	{
        zoomed = false;
        GameController.instance.playtrack(1);
        // The quit label in the settings menu is shown only for GameCenter matches.
        if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter)
        {
            settingsQuitLabel.SetActive(true);

        }
        else
        {
            settingsQuitLabel.SetActive(false);
        }
        unZoomButton.gameObject.SetActive(false);
		// Must be captured before OpenScoreTray, because that call moves the tray by 220 units on
		// x. For example, from x = 0 the tray goes to 220, and the stored 0 is what closing
		// restores.
		ScoreTrayOriginalPosition = ScoreTray.transform.localPosition;
        OpenScoreTray();
        EndTurnHighlight.SetActive(false);
    }


  
    public void EnableMusic()
    {
        // The click plays before the toggle, so it depends on the SFX setting only, never on the
        // music state being changed.
        if(GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        // Flips the music setting; CheckMusicButtons then redraws the slash icons from the new
        // values.
        if (GameController.instance.MusicEnabled)
        {
            GameController.instance.MusicEnable(false);
        }
        else
        {
            GameController.instance.MusicEnable(true);
        }
        CheckMusicButtons();
    }
    public void EnableSFX()
    {
        // Because the click is checked before the toggle, turning SFX off still plays it, while
        // turning SFX on is silent. For example, with SFX enabled the click plays and SFX then
        // becomes disabled.
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        if (GameController.instance.SFXEnabled)
        {
            GameController.instance.SFXEnable(false);
        }
        else
        {
            GameController.instance.SFXEnable(true);
        }
        CheckMusicButtons();
    }

    /// <summary>
    /// Each slash overlay is shown when its setting is off and hidden when it is on. ShowMenu calls
    /// this before opening so the icons match the current flags.
    /// </summary>
    public void CheckMusicButtons()
    {
        Debug.Log("Music " + GameController.instance.MusicEnabled);
        if (GameController.instance.MusicEnabled)
        {
            MusicButtonSlash.SetActive(false);
        }
        else
        {
            MusicButtonSlash.SetActive(true);
        }
        Debug.Log("SFX " + GameController.instance.SFXEnabled);
        if (GameController.instance.SFXEnabled)
        {
            SFXButtonSlash.SetActive(false);
        }
        else
        {
            SFXButtonSlash.SetActive(true);
        }
    }

    public void ShowConfirmForfeitDialog()
    {
        // The settings menu is closed while the dialog is up; CancelForfeit reopens it.
        ConfirmForfeitDialog.SetActive(true);
        settingsMenu.gameObject.SetActive(false);
    }
    public void ConfirmForfeit()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        // Builds one analytics event, using category, action and a label chosen by game type, and
        // sends it after either branch has run.
        Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Event);

        Analytics.gua.addEventCategory("Matchmaking");
        Analytics.gua.addEventAction("GameQuit");
        if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter)
        {
            Analytics.gua.addEventLabel("Multiplayer");
            // A multiplayer forfeit goes through TurnControl and only closes the dialog. A local
            // game instead loads the main menu scene directly.
            TurnControl.instance.QuitMatch();
            ConfirmForfeitDialog.SetActive(false);
        }
        else
        {
            Analytics.gua.addEventLabel("Local");
            Application.LoadLevel("MainMenu");
        }
        Analytics.gua.sendHit();
    }
    public void CancelForfeit()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        ConfirmForfeitDialog.SetActive(false);
        settingsMenu.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides every white and blue die icon of all six players through the nested lists built in
    /// Awake. Shields and tree crosses are left as they are.
    /// </summary>
    public void RemoveAllPlayerDiceIcons()
    {
        foreach (List<GameObject> DiceList in instance.ScoreWhiteDice)
        {
            foreach(GameObject Die in DiceList)
            {
                Die.SetActive(false);
            }
        }
        foreach (List<GameObject> DiceList in instance.ScoreBlueDice)
        {
            foreach (GameObject Die in DiceList)
            {
                Die.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Any other state string is ignored. Note that this only hides or shows the controls; it does
    /// not set the zoomed field.
    /// </summary>
    public void SetGuiState(string state)
    {
        if (state == "Zoomed")
        {
            TurnControlsVisible(false);
        }
        else if (state == "Normal")
        {
            TurnControlsVisible(true);
        }
    }

    public void ShowUnZoom(bool show)
    {
        if (show)
        {
            unZoomButton.gameObject.SetActive(true);
        }
        else
        {
            unZoomButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Touch is enabled only when all four hold: the viewed player is the one holding the dice, the
    /// dice have been rolled, no die has been taken this round, and the game is not GameCenter.
    /// Otherwise nothing changes, and touch is never disabled here.
    /// </summary>
    public static void EnableControl()
    {
        
        if (GameController.instance.showingPlayer.playerId == GameController.instance.gameData.players[GameController.instance.gameData.currentDicePlayer].playerId && GameController.instance.gameData.diceState.rolled && !GameController.instance.dieTakenThisRound)
        {
            if (GameController.instance.gameData.gameType != GameTypeEnum.GameType.GameCenter)
            {
                TileInteractionControl.instance.EnableTouch();
            }
        }
    }

    /// <summary>
    /// Each LoadPlayerN passes the 0-based index N minus 1 to loadPlayer, so LoadPlayer1 loads
    /// index 0. It then re-checks whether the newly shown player may touch tiles.
    /// </summary>
    public void LoadPlayer1()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        LoadGameData.instance.loadPlayer(0);
        EnableControl();
    }
    public void LoadPlayer2()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        LoadGameData.instance.loadPlayer(1);
        EnableControl();
    }
    public void LoadPlayer3()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        LoadGameData.instance.loadPlayer(2);
        EnableControl();
    }
    public void LoadPlayer4()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        LoadGameData.instance.loadPlayer(3);
        EnableControl();
    }
    public void LoadPlayer5()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        LoadGameData.instance.loadPlayer(4);
        EnableControl();
    }
    public void LoadPlayer6()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        LoadGameData.instance.loadPlayer(5);
        EnableControl();
    }

    public void SetShowingPlayer(PlayerInfo player)
    {
        
        DebugSettings.DebugLog("Setting Showing player");
        // The viewed player can differ from the player whose turn it is. EnableControl and
        // CheckForMove compare the two before allowing input.
        GameController.instance.showingPlayer = player;
       
        instance.ShowingPlayersName.text = player.playerNick;
    }
    public void SetCurrentPlayer(PlayerInfo player)
    {
        DebugSettings.DebugLog("Setting Current PLayer " + player.playerNick);
    }
    /// <summary>
    /// Marks the dice as not rolled only when this is a roll turn and no roll has happened yet this
    /// turn. In every other case rolled is set true, for example when active is true but
    /// diceRolledThisTurn is already true, which lets EnableControl pass its rolled check.
    /// </summary>
    public void RollTurn(bool active)
    {
        rollTurn = active;
        if (active && !GameController.instance.diceRolledThisTurn)
        {
            DebugSettings.DebugLog("This is a roll turn");
            GameController.instance.gameData.diceState.rolled = false;
        }
        else
        {
            DebugSettings.DebugLog("This is not a roll turn");
            GameController.instance.gameData.diceState.rolled = true;
        }
    }
    public void EndTurn()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        DebugSettings.DebugLog("End Turn");
        TurnControl.instance.EndTurn();
    }
    public void ResetTurn()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        TurnControl.instance.ResetTurn();
    }
    public void UnZoom()
    {
        TurnControl.instance.CancelTurn();
    }

    /// <summary>
    /// Restores the position only. ScoreTrayOpen and the button flip are left unchanged, so the
    /// next OpenScoreTray call still acts on the stored flag.
    /// </summary>
    public void CloseScoreTray()
    {
        ScoreTray.transform.localPosition = ScoreTrayOriginalPosition;
    }

    /// <summary>
    /// Works as a toggle: when closed, it slides the tray 220 units along local x and mirrors the
    /// button sprite; when open, it snaps back to the stored position and clears the mirror.
    /// </summary>
    public void OpenScoreTray()
    {
        if (!ScoreTrayOpen)
        {
            ScoreTray.transform.localPosition += new Vector3(220,0,0);

            ScoreTrayButton.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
            ScoreTrayOpen = true;
        }
        else
        {
            ScoreTray.transform.localPosition = ScoreTrayOriginalPosition;
            ScoreTrayButton.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
            ScoreTrayOpen = false;
        }
    }
    
    public void DisplayCurrentPlayer()
    {
        // Touch and turn controls stay off while the popup is up; ClosePlayerPopup restores them.
        TileInteractionControl.instance.DisableTouch();
        playerTurnPopUp.SetActive(true);
        TurnControlsVisible(false);
        // In GameCenter and any other non pass-and-play mode, the popup is shown with whatever
        // text it already holds.
        if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter)
        {
            
        }
        else if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.PassAndPlay)
        {
            playerTurnPopUp.SetActive(true);
            
            // Picks the label and button text from two flags. A roll turn with no roll yet reads
            // "to roll" with a Roll button, a roll turn after rolling reads "already rolled", and
            // a non-roll turn asks the player to choose a space. Both of the last two use a Close
            // button.
            if (GameController.instance.isRollTurn())
            {
                if (!GameController.instance.diceRolledThisTurn)
                {
                    playerTurnPopUpCurrentTurnLabel.text = GameController.instance.GetPlayer(GameController.instance.gameData.currentDicePlayer).playerNick + " to roll";
                    PopUpCloseButton.text = "Roll";
                }
                else
                {
                    playerTurnPopUpCurrentTurnLabel.text = GameController.instance.GetPlayer(GameController.instance.gameData.currentDicePlayer).playerNick + " already rolled";
                    PopUpCloseButton.text = "Close";
                }
            }
            else
            {
                playerTurnPopUpCurrentTurnLabel.text = GameController.instance.GetPlayer(GameController.instance.gameData.currentDicePlayer).playerNick + ": Choose a space to draw";
                PopUpCloseButton.text = "Close";
            }
        }
    }

    /// <summary>
    /// The tree warnings block touch and hide the turn buttons until one of the Hide methods is
    /// pressed.
    /// </summary>
    public void ShowTreeWarning()
    {
        treeWarning.SetActive(true);
        TurnControlsVisible(false);
        TileInteractionControl.instance.DisableTouch();
    }
    public void HideTreeWarning()
    {
        if(GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        treeWarning.SetActive(false);
        TurnControlsVisible(true);
        TileInteractionControl.instance.EnableTouch();
    }
    /// <summary>
    /// Same cleanup as HideTreeWarning, then confirms the end of turn with false passed to
    /// EndTurnConfirmed.
    /// </summary>
    public void HideTreeWarningAndEndTurn()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        treeWarning.SetActive(false);
      
        TurnControlsVisible(true);
        TileInteractionControl.instance.EnableTouch();
        TurnControl.instance.EndTurnConfirmed(false);
    }


    /// <summary>
    /// Mirrors the plain tree warning for the separate sixes popup, with the same pairing of show,
    /// hide, and hide-and-end-turn.
    /// </summary>
    public void ShowTreeWarningSixes()
    {
        treeWarningSixes.SetActive(true);
        TurnControlsVisible(false);
        TileInteractionControl.instance.DisableTouch();
    }
    public void HideTreeWarningSixes()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        treeWarningSixes.SetActive(false);
        TurnControlsVisible(true);
        TileInteractionControl.instance.EnableTouch();
    }
    public void HideTreeWarningAndEndTurnSixes()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        treeWarningSixes.SetActive(false);
        TurnControlsVisible(true);
        TileInteractionControl.instance.EnableTouch();
        TurnControl.instance.EndTurnConfirmed(false);
    }

    /// <summary>
    /// Refreshes the slash icons before opening, so they reflect settings changed outside this
    /// menu.
    /// </summary>
    public void ShowMenu()
    {
        if(GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        CheckMusicButtons();
        settingsMenu.SetActive(true);
        TurnControlsVisible(false);
        TileInteractionControl.instance.DisableTouch();
    }

    public void HideMenu()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        settingsMenu.SetActive(false);
        TurnControlsVisible(true);
        TileInteractionControl.instance.EnableTouch();
    }

    /// <summary>
    /// In GameCenter games nothing is shown and touch is left as it is.
    /// </summary>
    public void ShowNoPossibleMovesPopUp()
    {
        if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter)
        {
           
        }
        else
        {
            
            NoPossibleMovesPopup.SetActive(true);
            TurnControlsVisible(false);
            TileInteractionControl.instance.DisableTouch();
        }
    }
    public void HideNoPossibleMovesPopUp()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        NoPossibleMovesPopup.SetActive(false);
       
        TurnControlsVisible(true);
        
            TileInteractionControl.instance.EnableTouch();
        // After the popup is dismissed, the end-turn highlight is switched on, since no move is
        // possible.
        instance.EndTurnHighlight.SetActive(true);
    }

    public void CheckForMove()
    {
        // First pass: if nothing is highlighted for the current player and no die has been taken,
        // the board is asked to look for moves that use a six.
        if (BoardController.instance.highlightedTiles.Count == 0 && GameController.instance.showingPlayer == GameController.instance.GetCurrentPlayer() && !GameController.instance.dieTakenThisRound)
        {
            BoardController.instance.CheckForPossibleMovesWithSix();
        }
        // Second pass, with the same three conditions re-read after that check and SixTiles also
        // empty: only then does the no-moves popup appear. This order matters, because SixTiles is
        // read after CheckForPossibleMovesWithSix has run.
        if (BoardController.instance.highlightedTiles.Count == 0 && GameController.instance.showingPlayer == GameController.instance.GetCurrentPlayer() && !GameController.instance.dieTakenThisRound && BoardController.instance.SixTiles.Count == 0)
        {
            instance.ShowNoPossibleMovesPopUp();
        }
    }

    /// <summary>
    /// While the last-round warning is up, only this popup is hidden. Controls and touch stay off
    /// until HideLastRoundWarning restores them.
    /// </summary>
    public void ClosePlayerPopup()
    {
        if (!instance.LastRoundWarning.activeSelf)
        {
            if (GameController.instance.SFXEnabled)
                MasterAudio.PlaySound("menu");

            playerTurnPopUp.SetActive(false);
            TurnControlsVisible(true);
            // On a roll turn before any roll, local games spin all dice. Otherwise the move phase
            // begins: the first-turn tutorial, a possible-move check, and touch resuming after 0.2
            // seconds through a coroutine.
            if (rollTurn && !GameController.instance.diceRolledThisTurn)
            {
                if (GameController.instance.gameData.gameType == GameTypeEnum.GameType.GameCenter)
                {

                }
                else
                    DiceControl.instance.spinAllDice();
            }
            else
            {
                TutorialControl.instance.ShowFirstTurnTutorial();
                CheckForMove();
                StartCoroutine(Pause.instance.ResumeTouchAfterSeconds(0.2f));
            }
        }
        else
        {
            playerTurnPopUp.SetActive(false);
        }
    }
    public void ShowFinalScorePanelSinglePlayer()
    {
        Debug.Log("Showing Final Scores");
        // The camera moves to the final-score view only in 3D view mode. The view-mode button is
        // hidden in both modes while the panel is open.
        if (DCSettings.instance.ViewMode3d)
        {
            Camera.main.GetComponent<CameraControl>().GotoFinalScorePos();
        }
        viewModeButton.gameObject.SetActive(false);
        finalScorePopupSinglePlayer.gameObject.SetActive(true);
        ShowScoresButtonSinglePlayer.SetActive(false);
    }
    public void HideFinalScorePanelSinglePlayer()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        finalScorePopupSinglePlayer.gameObject.SetActive(false);
        ShowScoresButtonSinglePlayer.SetActive(true);
        viewModeButton.gameObject.SetActive(true);
        // Passing camera as false hides the end-turn and reset buttons but leaves the view-mode
        // button that was just re-shown, which lets the board be viewed after the match.
        TurnControlsVisible(false, false);
        Camera.main.GetComponent<CameraControl>().ReturnInstantToOrigin(true);
    }
    public void ShowFinalScorePanel()
    {
        Debug.Log("Showing Final Scores");
        if (DCSettings.instance.ViewMode3d)
        {
            Camera.main.GetComponent<CameraControl>().GotoFinalScorePos();
        }
        viewModeButton.gameObject.SetActive(false);
        finalScorePopup.gameObject.SetActive(true);
        ShowScoresButton.SetActive(false);
    }
    public void HideFinalScorePanel()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("menu");
        finalScorePopup.gameObject.SetActive(false);
        // Hiding the panel reveals ShowScoresButton so the final scores can be reopened.
        ShowScoresButton.SetActive(true);
        viewModeButton.gameObject.SetActive(true);
        TurnControlsVisible(false, false);
        Camera.main.GetComponent<CameraControl>().ReturnInstantToOrigin(true);
    }

    public void PlaceDice(DiceEnum.DiceSide diceSide)
    {
        // The die side enum value is cast to an int slot index for the blue die; the white dice
        // are moved as a group.
        DiceControl.instance.MoveBlueToPosition((int)diceSide, true);
        DiceControl.instance.MoveWhitesToPosition(true);

    }
	public void TurnControlsVisible(bool visible, bool camera = true)
	{
        // Showing: the settings button always comes back. While the match is not over, the zoom
        // button returns once a die has been taken, and in non-GameCenter games end turn and view
        // mode return, with reset turn only after a die is taken. Hiding never touches the
        // settings button.
        if (!zoomed)
        {
            if (visible)
            {
                SettingsButton.SetActive(true);
                if (!GameController.instance.MatchOver)
                {
                    // Showing never hides the reset button, so one left visible by an earlier call
                    // stays visible even when no die has been taken.
                    if (GameController.instance.dieTakenThisRound)
                    {
                        ButtonControl.instance.EnableZoomButton();
                    }
                    if (GameController.instance.gameData.gameType != GameTypeEnum.GameType.GameCenter)
                    {
                        endTurnButton.gameObject.SetActive(true);
                        viewModeButton.gameObject.SetActive(true);
                        if (GameController.instance.dieTakenThisRound)
                        {
                            ResetTurnButton.gameObject.SetActive(true);
                        }
                    }
                }
            }
            else
            {
                endTurnButton.gameObject.SetActive(false);
                ResetTurnButton.gameObject.SetActive(false);
                // The camera flag lets callers keep the view-mode button visible while the other
                // turn buttons are hidden.
                if (camera)
                {
                    viewModeButton.gameObject.SetActive(false);
                }

            }
        }
	}
	/// <summary>
	/// Delegates entirely to ScorePark, which starts the park-by-park scoring chain.
	/// </summary>
	public void ScoreHousesAnimation(float delay)
	{
		DebugSettings.DebugLog("ScoreShopsAnimation");
		ScorePark(delay);

	}

    public void ScoreRoadsAnimation()
    {
        DebugSettings.DebugLog("ScoreRoadsAnimation");
        // Both the counter and the scored list must be fresh before a new pass, because ScoreRoad
        // reads them to decide when the walk is finished. The camera is then sent toward the
        // picked road's end.
        roadEndCount = 0;
        ScoredRoads = new List<RoadControl>();
        Camera.main.GetComponent<CameraControl>().GotoRoadScorePosition(TileInteractionControl.instance.pickObject.roadControl.roadEnd.gameObject.transform.position);
    }

    /// <summary>
    /// Walks one step along a road. For each of the two connections that is linked, is not the tile
    /// it came from, and leads to a road not yet in ScoredRoads, it plays a straight or curve
    /// effect on the neighbour's road and schedules the neighbour, after 0.3 seconds, as the next
    /// road with this one as its predecessor.
    /// </summary>
    void ScoreRoad(RoadControl roadControl, RoadControl roadControlPrev, bool first)
    {
        DebugSettings.DebugLog("ScoreRoad " + first);
        bool scoreable = false;
        bool firstScored = false;
        // On a continuation step, firstScored starts true, so only a dead end, where no neighbour
        // was scheduled, counts as a road end. On the first step it starts false and becomes true
        // only if both connections continue.
        if (!first)
        {
            firstScored = true;
        }
        if (roadControl.Connection1 && roadControl.Connection1Tile != null && roadControl.Connection1Tile != roadControlPrev.tile && !ScoredRoads.Contains(roadControl.Connection1Tile.roadControl))
        {

            // The effect is chosen from the neighbour's tile road type: EW or NS uses the straight
            // effect, any other type uses the curve.
            if (roadControl.Connection1Tile.currentTileData.roadType == RoadTypeEnum.RoadType.EW || roadControl.Connection1Tile.currentTileData.roadType == RoadTypeEnum.RoadType.NS)
            {
                roadControl.Connection1Tile.roadControl.ScoreStraight.gameObject.transform.position = roadControl.Connection1Tile.roadControl.Road.transform.position;
                roadControl.Connection1Tile.roadControl.ScoreStraight.gameObject.transform.rotation = roadControl.Connection1Tile.roadControl.Road.transform.rotation;
                roadControl.Connection1Tile.roadControl.ScoreStraight.gameObject.SetActive(true);
                roadControl.Connection1Tile.roadControl.ScoreStraight.Play();
            }
            else
            {
                roadControl.Connection1Tile.roadControl.ScoreCurve.gameObject.transform.position = roadControl.Connection1Tile.roadControl.Road.transform.position;
                roadControl.Connection1Tile.roadControl.ScoreCurve.gameObject.transform.rotation = roadControl.Connection1Tile.roadControl.Road.transform.rotation;
                roadControl.Connection1Tile.roadControl.ScoreCurve.gameObject.SetActive(true);
                roadControl.Connection1Tile.roadControl.ScoreCurve.Play();
            }

            // The road just stepped from is what gets recorded here, not the neighbour.
            ScoredRoads.Add(roadControl);

            scoreable = true;
            StartCoroutine(Pause.instance.RoadScoreDelay(0.3f, roadControl.Connection1Tile.roadControl, roadControl, false));
        }
        if (roadControl.Connection2 && roadControl.Connection2Tile != null && roadControl.Connection2Tile != roadControlPrev.tile)
        {
            if (!ScoredRoads.Contains(roadControl.Connection2Tile.roadControl))
            {
                
                if (roadControl.Connection2Tile.currentTileData.roadType == RoadTypeEnum.RoadType.EW || roadControl.Connection2Tile.currentTileData.roadType == RoadTypeEnum.RoadType.NS)
                {
                    roadControl.Connection2Tile.roadControl.ScoreStraight.gameObject.transform.position = roadControl.Connection2Tile.roadControl.Road.transform.position;
                    roadControl.Connection2Tile.roadControl.ScoreStraight.gameObject.transform.rotation = roadControl.Connection2Tile.roadControl.Road.transform.rotation;
                    roadControl.Connection2Tile.roadControl.ScoreStraight.gameObject.SetActive(true);
                    roadControl.Connection2Tile.roadControl.ScoreStraight.Play();
                    if (GameController.instance.SFXEnabled)
                        MasterAudio.PlaySound("shimmer");
                }
                else
                {
                    roadControl.Connection2Tile.roadControl.ScoreCurve.gameObject.transform.position = roadControl.Connection2Tile.roadControl.Road.transform.position;
                    roadControl.Connection2Tile.roadControl.ScoreCurve.gameObject.transform.rotation = roadControl.Connection2Tile.roadControl.Road.transform.rotation;
                    roadControl.Connection2Tile.roadControl.ScoreCurve.gameObject.SetActive(true);
                    roadControl.Connection2Tile.roadControl.ScoreCurve.Play();
                    if (GameController.instance.SFXEnabled)
                        MasterAudio.PlaySound("shimmer");
                }
                // Only on the first step, and only when Connection1 already continued, does the
                // start count as fully branched, meaning both directions lead away.
                if (first && scoreable)
                {
                    firstScored = true;
                }
                scoreable = true;
                ScoredRoads.Add(roadControl);
                StartCoroutine(Pause.instance.RoadScoreDelay(0.3f, roadControl.Connection2Tile.roadControl, roadControl, false));
            }
            
        }
        // Counting works like this: a start that continues both ways adds nothing, and each branch
        // later adds 1 at its dead end, giving 2. A start that continues one way adds 1
        // immediately, and the single branch adds the second.
        if(!scoreable || !firstScored)
        {
            roadEndCount++;
            Debug.Log(roadEndCount);
            // The second road end ends road scoring and sends the camera to hotel scoring.
            if (roadEndCount >= 2)
            {
                DebugSettings.DebugLog("Scoring Done");
                Camera.main.GetComponent<CameraControl>().GotoHotelScoring();
            }
        }
    }
    /// <summary>
    /// Always targets the first entry of connectedParks, which must not be empty here.
    /// CameraInScorePos scores the same entry, and ParkScored removes it.
    /// </summary>
    void ScorePark(float delay)
    {
        DebugSettings.DebugLog("ScorePark");
        Tile parkTile = TileInteractionControl.instance.ReturnTileById(ScoreControl.instance.connectedParks[0].tileId);
        Camera.main.GetComponent<CameraControl>().GotoScorePosition(parkTile.gameObject.transform.position, delay);
    }
  
    /// <summary>
    /// Starts the road walk from the picked tile's road. It passes that road as both current and
    /// previous road, so only its own tile is excluded from the first step, and marks the step as
    /// first.
    /// </summary>
    public void CameraInRoadScorePoisitionMain()
    {
        DebugSettings.DebugLog("ScoreRoadEnd");
        // The straight effect is chosen when the roadEnd's road, where the effect is placed, is EW
        // or NS; any other case uses the curve effect.
        if (TileInteractionControl.instance.pickObject.roadControl.roadEnd.tile.currentTileData.roadType == RoadTypeEnum.RoadType.EW || TileInteractionControl.instance.pickObject.roadControl.roadEnd.tile.currentTileData.roadType == RoadTypeEnum.RoadType.NS)
        {
            TileInteractionControl.instance.pickObject.roadControl.ScoreStraight.gameObject.transform.position = TileInteractionControl.instance.pickObject.roadControl.roadEnd.Road.transform.position;
            TileInteractionControl.instance.pickObject.roadControl.ScoreStraight.gameObject.transform.rotation = TileInteractionControl.instance.pickObject.roadControl.roadEnd.Road.transform.rotation;
            TileInteractionControl.instance.pickObject.roadControl.ScoreStraight.gameObject.SetActive(true);
            TileInteractionControl.instance.pickObject.roadControl.ScoreStraight.Play();
        }
        else
        {
            TileInteractionControl.instance.pickObject.roadControl.ScoreCurve.gameObject.transform.position = TileInteractionControl.instance.pickObject.roadControl.roadEnd.Road.transform.position;
            TileInteractionControl.instance.pickObject.roadControl.ScoreCurve.gameObject.transform.rotation = TileInteractionControl.instance.pickObject.roadControl.roadEnd.Road.transform.rotation;
            TileInteractionControl.instance.pickObject.roadControl.ScoreCurve.gameObject.SetActive(true);
            TileInteractionControl.instance.pickObject.roadControl.ScoreCurve.Play();
        }
        
        StartCoroutine(Pause.instance.RoadScoreDelay(0.3f, TileInteractionControl.instance.pickObject.roadControl, TileInteractionControl.instance.pickObject.roadControl, true));
    }
    /// <summary>
    /// Forwards a scheduled step to ScoreRoad unchanged.
    /// </summary>
    public void ScoreNextRoad(RoadControl scoringRoadControl, RoadControl scoringRoadControlPrev, bool first)
    {
        DebugSettings.DebugLog("Cam in score pos");
        ScoreRoad(scoringRoadControl, scoringRoadControlPrev, first);
    }
    public void CameraInScorePos()
    {
        DebugSettings.DebugLog("Cam in score pos");
        Tile parkTile = TileInteractionControl.instance.ReturnTileById(ScoreControl.instance.connectedParks[0].tileId);
        // Plain park tiles and center park tiles carry different components, so the one matching
        // the tile type is asked to score its houses.
        if (parkTile.GetTileType() == Tile.TileType.park)
        {
            parkTile.GetComponent<ParkTilePrefab>().ScoreHouses();
        }
        else
        {
            parkTile.GetComponent<CenterParkTilePrefab>().ScoreHouses();
        }
    }


    public void CameraInShopScorePos()
    {
        DebugSettings.DebugLog("Camera in shop score pos");
        ScoreUIControl.instance.HighLightShopScore(ScoreControl.instance.ShopScoreToHighlight, true);
    }

    public void CameraInHotelScorePos()
    {
        DebugSettings.DebugLog("Camera in hotel score pos");
        ScoreUIControl.instance.HighLightHotelScore(ScoreControl.instance.HotelScoreToHighlight, true);
    }

    /// <summary>
    /// Drops the park just scored. While parks remain, the next one is scored with no delay; when
    /// none remain, the camera moves to shop scoring.
    /// </summary>
    public void ParkScored()
    {
        DebugSettings.DebugLog("Park Scored");
        ScoreControl.instance.connectedParks.RemoveAt(0);

        if (ScoreControl.instance.connectedParks.Count > 0)
        {
            ScorePark(0);
        }
        else
        {
            Camera.main.GetComponent<CameraControl>().GotoShopScoring();
        }
    }

    public void ScoreAdded()
    {
        // When a first-score flag is set, the shield tutorial is shown if the "shieldTutorial"
        // preference is still 0 (GetInt also returns 0 when the key is missing); otherwise that
        // shop score is highlighted. With no first score, scoring ends here.
        if (ScoreControl.instance.scoredFirst)
        {
            if (PlayerPrefs.GetInt("shieldTutorial") == 0)
            {
                TutorialControl.instance.ShowShieldTutorial();
            }
            else
            {
                ScoreUIControl.instance.HighLightFirstShopScore(ScoreControl.instance.scoredFirstNo, true);
            }
        }
        else
        {
            EndScoring();
        }
    }

    public void EndScoring()
    {
        // Idles the 3D camera, then returns it to its origin after 0.6 seconds through a
        // coroutine.
        if (DCSettings.instance.ViewMode3d)
        {
            Camera.main.gameObject.GetComponent<CameraControl>().cameraIdle(0.5f);
        }
        StartCoroutine(Pause.instance.ReturnCameraAfterSeconds(0.6f, false));
        foreach (UISprite sprite in ScoreUIControl.instance.Shields)
        {
            sprite.gameObject.SetActive(false);
        }
        // Both scoring flags are cleared so the next turn's scoring starts from a clean state.
        ScoreControl.instance.scored = false;
        ScoreControl.instance.scoredFirst = false;
        // In 2D view the board is redrawn with road tiles in their normal state and every other
        // tile faded.
        if (!DCSettings.instance.ViewMode3d)
        {
            foreach (Tile tile in GameController.instance.currentTiles)
            {
                if (tile.currentTileData.road)
                {
                    tile.ChangeTileState("Normal", true);
                }
                else
                {
                    tile.ChangeTileState("Fade", true);
                }
            }
        }

    }

    public void ShowLastRoundWarning()
    {
        // The reason text is updated only when the current player is not the one who triggered the
        // last round; otherwise the label keeps its previous text.
        if (GameController.instance.GetCurrentPlayer().playerId != GameController.instance.gameData.playerWhoEnded)
        {
            LastRoundWarningReason.text = GameController.instance.gameData.LastRoundWarningReasonString;
        }
        // The warning appears only for the viewer whose turn it is, but controls and touch are
        // turned off in every case.
        if (GameController.instance.GetCurrentPlayer().playerId == GameController.instance.showingPlayer.playerId)
        {
            LastRoundWarning.SetActive(true);
        }
        instance.TurnControlsVisible(false);
        TileInteractionControl.instance.DisableTouch();
    }
    public void HideLastRoundWarning()
    {
        LastRoundWarning.SetActive(false);
        instance.TurnControlsVisible(true);
        TileInteractionControl.instance.EnableTouch();
        // If the last-round flag is set, dismissing the warning also confirms the end of turn.
        if (GameController.instance.lastRoundWarning)
        {
            TurnControl.instance.EndTurnConfirmed(false);
        }
    }
}
