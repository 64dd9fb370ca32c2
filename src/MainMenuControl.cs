/*
 * Runs the main menu: it lists saved local games as pooled entries sorted newest first, reacts to
 * taps on menu objects, and hands new local or online games to MatchMaker. The animation timeline
 * carries the screens. The StopOn methods turn tap handling back on and record a position that
 * BackButtonClicked reads, and a tap on a button turns tap handling off until the next StopOn
 * call. Which of the six player seats are filled is held only in the active state of the
 * Player1Name to Player6Name labels. Starting a game counts those labels, and the online flag
 * picks the local or online branch. Seat names are kept in PlayerPrefs under Player1Name to
 * Player6Name and edited through an Android text prompt whose result event is bound to one seat at
 * a time.
 */
using PathologicalGames;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MainMenuControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened menu, giving static access to it.
    /// </summary>
    public static MainMenuControl instance;

    public UIPanel mainMenu;

    public UIPanel MultiplayerMenu;

    public UILabel MatchesLabel;

    public UILabel MultiplayerLabel;

    public GameObject StartButton;

    public GameObject MultiPlayerButton;

    public GameObject LocalPlayButton;

    public GameObject notePad;

    public GameObject StartLocalButton;

    public GameObject GameCenterNeededLabel;

    public GameObject NewVersion;

    public TextMesh Player1Name;

    public TextMesh Player2Name;

    public TextMesh Player3Name;

    public TextMesh Player4Name;

    public TextMesh Player5Name;

    public TextMesh Player6Name;

    public TextMesh AddPlayer2;

    public TextMesh AddPlayer3;

    public TextMesh AddPlayer4;

    public TextMesh AddPlayer5;

    public TextMesh AddPlayer6;

    public string playerinvite1;

    public string playerinvite2;

    public string playerinvite3;

    public string playerinvite4;

    public string playerinvite5;

    public GameObject ConfirmMatchDelete;

    /// <summary>
    /// ConfirmDeleteButton deletes this entry, so it has to be set before the confirm dialog is
    /// accepted.
    /// </summary>
    public GameListPrefab MatchToDelete;

    public GameObject newsPanel;

    public UILabel news;

    public Transform friendInvitePrefab;

    public GameObject invite;

    public UIWidget runningGamesList;

    public Transform gamePrefab;

    /// <summary>
    /// Rebuilt by every DisplayGames call; SortPrefabs lays out these entries and SortNames
    /// refreshes them.
    /// </summary>
    public List<GameListPrefab> GameListPrefabs;

    /// <summary>
    /// Filled by PassAndPlayClicked with the names of the active seats in seat order, 1 to 6.
    /// </summary>
    public List<string> LocalPlayerNames;

    /// <summary>
    /// Cleared by Authenticate and set by ShowCurrentMatches.
    /// </summary>
    public bool MatchesLoaded;

    public GameObject backButton;

    public GameObject LoadingLabel;

    /// <summary>
    /// Either "Local" or "GameType", set by StopOLocalPlayerMenu and StopOnMultiPlayerMenu;
    /// BackButtonClicked ignores any other value.
    /// </summary>
    public string position;

    /// <summary>
    /// True after the multiplayer button is tapped and false after local play. It picks the branch
    /// taken when the start button is tapped, and while it is true the seat names can't be edited.
    /// </summary>
    public bool online;

    public GameObject FriendList;

    public GameObject LoadingFriendNames;

    /// <summary>
    /// Keeps the new-version panel to at most one appearance for the life of this component.
    /// </summary>
    private bool NewVersionShown;

    /// <summary>
    /// Tracks whether the tap handler is subscribed, so EnableTouch never adds it twice and
    /// DisableTouch only removes it when it is present.
    /// </summary>
    private bool touchEnabled;

    public UISprite MusicButton;

    public UISprite SfxButton;

    /// <summary>
    /// The slash objects are shown while music or sound effects are off, marking the buttons as
    /// muted.
    /// </summary>
    public GameObject MusicButtonSlash;

    public GameObject SFXButtonSlash;

    public UIPanel gamePanel;

    private void Awake()
    {
        // Awake runs before any Start, so other objects can reach the menu through instance from
        // their own Start.
        instance = this;
    }

    private void OnDestroy()
    {
        // The tap handler is subscribed to a static EasyTouch event, which would keep calling this
        // component after it is destroyed unless it is removed here.
        DisableTouch();
    }

    private void OnEnable()
    {
        // Runs each time the object is enabled, so the seat names reload from PlayerPrefs and the
        // match flags reset. Start repeats both calls on the first enable.
        this.SetNames();
        this.Authenticate();
    }

    /// <summary>
    /// Only resets the local MatchesLoaded flag and MatchMaker's LoadMatchesCheck to false; nothing
    /// is contacted from here.
    /// </summary>
    public void Authenticate()
    {
        this.MatchesLoaded = false;
        MatchMaker.instance.LoadMatchesCheck = false;
    }

    public void ShowConfirmDeleteDialog()
    {
        this.ConfirmMatchDelete.SetActive(true);
    }

    public void ConfirmDeleteButton()
    {
        if (GameController.instance.SFXEnabled)
        {
            MasterAudio.PlaySound("menu");
        }
        // The entry is deleted before the dialog closes.
        this.MatchToDelete.DeleteGame();
        this.ConfirmMatchDelete.SetActive(false);
    }

    public void CancelDeleteButton()
    {
        if (GameController.instance.SFXEnabled)
        {
            MasterAudio.PlaySound("menu");
        }
        this.ConfirmMatchDelete.SetActive(false);
    }

    /// <summary>
    /// Flips the music setting and then redraws both mute icons from the new state.
    /// </summary>
    public void EnableMusic()
    {
        if (GameController.instance.MusicEnabled)
        {
            GameController.instance.MusicEnable(false);
        }
        else
        {
            GameController.instance.MusicEnable(true);
        }
        this.CheckMusicButtons();
    }

    /// <summary>
    /// Flips the sound-effects setting and then redraws both mute icons through CheckMusicButtons.
    /// </summary>
    public void EnableSFX()
    {
        if (GameController.instance.SFXEnabled)
        {
            GameController.instance.SFXEnable(false);
        }
        else
        {
            GameController.instance.SFXEnable(true);
        }
        this.CheckMusicButtons();
    }

    /// <summary>
    /// Each seat shows its saved name if its PlayerPrefs key exists, or "Player N" otherwise. A key
    /// saved with an empty string shows an empty label, not the default.
    /// </summary>
    private void SetNames()
    {
        if (PlayerPrefs.HasKey("Player1Name"))
        {
            this.Player1Name.text = PlayerPrefs.GetString("Player1Name");
        }
        else
        {
            this.Player1Name.text = "Player 1";
        }
        if (PlayerPrefs.HasKey("Player2Name"))
        {
            this.Player2Name.text = PlayerPrefs.GetString("Player2Name");
        }
        else
        {
            this.Player2Name.text = "Player 2";
        }
        if (PlayerPrefs.HasKey("Player3Name"))
        {
            this.Player3Name.text = PlayerPrefs.GetString("Player3Name");
        }
        else
        {
            this.Player3Name.text = "Player 3";
        }
        if (PlayerPrefs.HasKey("Player4Name"))
        {
            this.Player4Name.text = PlayerPrefs.GetString("Player4Name");
        }
        else
        {
            this.Player4Name.text = "Player 4";
        }
        if (PlayerPrefs.HasKey("Player5Name"))
        {
            this.Player5Name.text = PlayerPrefs.GetString("Player5Name");
        }
        else
        {
            this.Player5Name.text = "Player 5";
        }
        if (PlayerPrefs.HasKey("Player6Name"))
        {
            this.Player6Name.text = PlayerPrefs.GetString("Player6Name");
        }
        else
        {
            this.Player6Name.text = "Player 6";
        }
    }

    /// <summary>
    /// Sets up the first screen. Only seat 1 is left active, so a new local game starts out as one
    /// player, and every invite field is cleared. The intro animation then starts while
    /// DisplayGames fills the list from the locally saved games.
    /// </summary>
    private void Start()
    {
        this.SetNames();
        GameController.instance.playtrack(0);
        this.ConfirmMatchDelete.SetActive(false);
        this.NewVersion.SetActive(false);
        EtceteraAndroid.askForReview(3, 24, 12, "Please leave a review", "If you like the game please leave a review", false);
        this.GameCenterNeededLabel.SetActive(false);
        this.backButton.SetActive(true);
        this.FriendList.SetActive(false);
        this.playerinvite1 = string.Empty;
        this.playerinvite2 = string.Empty;
        this.playerinvite3 = string.Empty;
        this.playerinvite4 = string.Empty;
        this.playerinvite5 = string.Empty;
        this.Authenticate();
        this.LoadingLabel.SetActive(false);
        // The back button ends hidden; the StopOnMultiPlayerMenu and StopOLocalPlayerMenu methods
        // show it again.
        this.backButton.SetActive(false);
        // Seats 2 to 6 are hidden here and come back one at a time through the AddPlayer toggles.
        this.Player2Name.gameObject.SetActive(false);
        this.Player3Name.gameObject.SetActive(false);
        this.Player4Name.gameObject.SetActive(false);
        this.Player5Name.gameObject.SetActive(false);
        this.Player6Name.gameObject.SetActive(false);
        this.notePad.SetActive(false);
        AnimatorTimeline.Play("intro", false);
        this.DisplayGames();
        this.CheckMusicButtons();
    }

    /// <summary>
    /// Each slash is shown exactly when its feature is off, so this can be called after any change
    /// to either setting.
    /// </summary>
    public void CheckMusicButtons()
    {
        Debug.Log(string.Concat("Music ", GameController.instance.MusicEnabled));
        if (!GameController.instance.MusicEnabled)
        {
            this.MusicButtonSlash.SetActive(true);
        }
        else
        {
            this.MusicButtonSlash.SetActive(false);
        }
        Debug.Log(string.Concat("SFX ", GameController.instance.SFXEnabled));
        if (!GameController.instance.SFXEnabled)
        {
            this.SFXButtonSlash.SetActive(true);
        }
        else
        {
            this.SFXButtonSlash.SetActive(false);
        }
    }

    public void showNews()
    {
        // Passing true shows the news even if its version was already seen, as long as news has
        // been loaded.
        this.CheckToShowNews(true);
    }

    public void OpenAppStore()
    {
        // Opens the download link from GameController in a web view and closes the new-version
        // panel.
        EtceteraAndroid.showWebView(GameController.instance.downloadlink);
        this.CloseNewVersion();
    }

    public void LoadSoldarioGames()
    {
        // Each of these methods opens a fixed page in an in-app web view.
        EtceteraAndroid.showWebView("http://www.studio.example");
    }

    public void LoadFb()
    {
        Debug.Log("LoadFB");
        EtceteraAndroid.showWebView("http://www.facebook.com/examplestudio");
    }

    public void LoadHelp()
    {
        Application.LoadLevel("Help");
    }

    public void LoadTwitter()
    {
        EtceteraAndroid.showWebView("https://twitter.com/ExampleStudio");
    }

    public void CloseNewVersion()
    {
        this.NewVersion.SetActive(false);
    }

    /// <summary>
    /// loadednews[0] holds a version number as text and loadednews[1] holds the message. The panel
    /// opens when that version is higher than the stored one or when showold is true. For example,
    /// if "5" is loaded and 4 is stored, the panel shows and 5 is stored, so the next call without
    /// showold shows nothing because 5 &gt; 5 is false. A missing key reads as 0, so the first
    /// positive version always shows. A non-numeric version makes int.Parse throw.
    /// </summary>
    public void CheckToShowNews(bool showold = false)
    {
        if (GameController.instance.loadednews[0] != null && GameController.instance.loadednews[0] != string.Empty && ((int.Parse(GameController.instance.loadednews[0]) > PlayerPrefs.GetInt("newsversion") || showold)))
        {
            this.newsPanel.SetActive(true);
            // The start button stays hidden while the news is open, and CloseNews brings it back.
            this.StartButton.SetActive(false);
            PlayerPrefs.SetInt("newsversion", int.Parse(GameController.instance.loadednews[0]));
            this.news.text = GameController.instance.loadednews[1];
        }
    }

    public void CloseNews()
    {
        this.newsPanel.SetActive(false);
        this.StartButton.SetActive(true);
    }

    /// <summary>
    /// From "Local", the MultiplayerOptions animation plays from a fixed frame and position becomes
    /// "GameType". From "GameType", the intro plays from a fixed frame and position is not changed
    /// in this branch.
    /// </summary>
    public void BackButtonClicked()
    {
        Debug.Log(this.position);
        if (this.position == "Local")
        {
            DebugSettings.DebugLog("Going to gameType");
            AnimatorTimeline.PlayFromFrame("MultiplayerOptions", 41, false);
            this.position = "GameType";
            this.notePad.SetActive(false);
        }
        else if (this.position == "GameType")
        {
            DebugSettings.DebugLog("Going to gameList");
            AnimatorTimeline.PlayFromFrame("intro", 80, false);
        }
    }

    public void RefreshButtonCLicked()
    {
        // Asks MatchMaker to reload matches; the list is redrawn only when something calls
        // DisplayGames or ShowCurrentMatches.
        MatchMaker.instance.LoadMatches();
    }

    /// <summary>
    /// Rebuilds the game list from scratch. Every pooled entry is despawned first so no stale entry
    /// stays on screen. MatchMaker then loads the saved local games into
    /// GameController.currentLocalGames, and one entry is spawned per GameInfo, marked offline,
    /// with its players set. If there are no games the list stays empty and SortPrefabs places
    /// nothing.
    /// </summary>
    public void DisplayGames()
    {
        this.LoadingLabel.SetActive(false);
        this.GameListPrefabs = new List<GameListPrefab>();
        PoolManager.Pools["GameListPrefab"].DespawnAll();
        MatchMaker.instance.LoadLocalGames();
        if (GameController.instance.currentLocalGames != null && GameController.instance.currentLocalGames.GameInfos != null && GameController.instance.currentLocalGames.GameInfos.Count > 0)
        {
            foreach (GameInfo gameInfo in GameController.instance.currentLocalGames.GameInfos)
            {
                Transform spawned = PoolManager.Pools["GameListPrefab"].Spawn(this.gamePrefab);
                GameListPrefab listEntry = spawned.gameObject.GetComponent<GameListPrefab>();
                this.GameListPrefabs.Add(listEntry);
                listEntry.gameInfo = gameInfo;
                listEntry.setOnline(false);
                listEntry.setPlayers();
            }
        }
        this.SortPrefabs();
    }

    /// <summary>
    /// Orders entries by dateModified, newest first, and lays them out 4 units apart on x at y =
    /// -1. Since offset drops by 4 each step and the position uses -offset, three entries land at x
    /// = 0, 4 and 8. Rotation is reset to zero for each entry.
    /// </summary>
    public void SortPrefabs()
    {
        float offset = 0f;
        List<GameListPrefab> sortedPrefabs = (from o in this.GameListPrefabs
                                     orderby o.dateModified.ToLocalTime() descending
                                     select o).ToList<GameListPrefab>();
        foreach (GameListPrefab gameListPrefab in sortedPrefabs)
        {
            gameListPrefab.gameObject.transform.localPosition = new Vector3(-offset, -1f, 0f);
            gameListPrefab.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            offset = offset - 4f;
        }
        DebugSettings.DebugLog(string.Concat("Showing ", sortedPrefabs.Count, " Games"));
        if (sortedPrefabs.Count >= 0)
        {
            this.LoadingLabel.SetActive(false);
        }
    }

    /// <summary>
    /// Updates the player display on the existing entries without spawning or re-sorting them.
    /// </summary>
    public void SortNames()
    {
        foreach (GameListPrefab gameListPrefab in this.GameListPrefabs)
        {
            gameListPrefab.setPlayers();
        }
    }

    /// <summary>
    /// Removes every seat's prompt handler so that the next subscription is the only one bound.
    /// Removing a handler that isn't subscribed has no effect, and a new Action for the same method
    /// and target matches the subscribed one.
    /// </summary>
    private void RemoveNameInputs()
    {
        EtceteraAndroidManager.promptFinishedWithTextEvent -= new Action<string>(this.PlayerName1Input);
        EtceteraAndroidManager.promptFinishedWithTextEvent -= new Action<string>(this.PlayerName2Input);
        EtceteraAndroidManager.promptFinishedWithTextEvent -= new Action<string>(this.PlayerName3Input);
        EtceteraAndroidManager.promptFinishedWithTextEvent -= new Action<string>(this.PlayerName4Input);
        EtceteraAndroidManager.promptFinishedWithTextEvent -= new Action<string>(this.PlayerName5Input);
        EtceteraAndroidManager.promptFinishedWithTextEvent -= new Action<string>(this.PlayerName6Input);
    }

    /// <summary>
    /// Runs when the prompt returns text. It shows the name, unsubscribes itself so later prompts
    /// don't write to this seat, and saves the name under Player1Name so SetNames restores it. The
    /// handlers for seats 2 to 6 below work the same way with their own keys.
    /// </summary>
    private void PlayerName1Input(string text)
    {
        Debug.Log(string.Concat("Name input : ", text));
        this.Player1Name.text = text;
        EtceteraAndroidManager.promptFinishedWithTextEvent -= new Action<string>(this.PlayerName1Input);
        PlayerPrefs.SetString("Player1Name", text);
    }

    private void PlayerName2Input(string text)
    {
        Debug.Log(string.Concat("Name input : ", text));
        this.Player2Name.text = text;
        EtceteraAndroidManager.promptFinishedWithTextEvent -= new Action<string>(this.PlayerName2Input);
        PlayerPrefs.SetString("Player2Name", text);
    }

    private void PlayerName3Input(string text)
    {
        Debug.Log(string.Concat("Name input : ", text));
        this.Player3Name.text = text;
        EtceteraAndroidManager.promptFinishedWithTextEvent -= new Action<string>(this.PlayerName3Input);
        PlayerPrefs.SetString("Player3Name", text);
    }

    private void PlayerName4Input(string text)
    {
        Debug.Log(string.Concat("Name input : ", text));
        this.Player4Name.text = text;
        EtceteraAndroidManager.promptFinishedWithTextEvent -= new Action<string>(this.PlayerName4Input);
        PlayerPrefs.SetString("Player4Name", text);
    }

    private void PlayerName5Input(string text)
    {
        Debug.Log(string.Concat("Name input : ", text));
        this.Player5Name.text = text;
        EtceteraAndroidManager.promptFinishedWithTextEvent -= new Action<string>(this.PlayerName5Input);
        PlayerPrefs.SetString("Player5Name", text);
    }

    private void PlayerName6Input(string text)
    {
        Debug.Log(string.Concat("Name input : ", text));
        this.Player6Name.text = text;
        EtceteraAndroidManager.promptFinishedWithTextEvent -= new Action<string>(this.PlayerName6Input);
        PlayerPrefs.SetString("Player6Name", text);
    }

    /// <summary>
    /// The StopOn methods call this each time the timeline stops on a screen; the touchEnabled
    /// guard makes repeated calls harmless.
    /// </summary>
    public void EnableTouch()
    {
        if (!this.touchEnabled)
        {
            EasyTouch.On_SimpleTap += new EasyTouch.SimpleTapHandler(this.HandleEasyTouchOn_SimpleTap);
            this.touchEnabled = true;
        }
    }

    public void DisableTouch()
    {
        if (this.touchEnabled)
        {
            DebugSettings.DebugLog("Disabling MainMenu Control Touch");
            EasyTouch.On_SimpleTap -= new EasyTouch.SimpleTapHandler(this.HandleEasyTouchOn_SimpleTap);
            this.touchEnabled = false;
        }
    }

    /// <summary>
    /// A tap is matched by comparing the name of the picked object with the name of each menu
    /// object, so those objects need distinct names. The checks are separate if statements, so
    /// every one that matches runs. Taps that pick nothing are ignored. Most checks apply only
    /// while the friend list is hidden, but the AddPlayer3 to AddPlayer6 checks sit outside that
    /// test.
    /// </summary>
    private void HandleEasyTouchOn_SimpleTap(Gesture gesture)
    {
        if (gesture.pickObject)
        {
            if (!this.FriendList.activeSelf)
            {
                DebugSettings.DebugLog(string.Concat("Clicked on ", gesture.pickObject));
                // Turns tap handling off and resumes the paused timeline. Taps stay off until a
                // StopOn method calls EnableTouch again.
                if (gesture.pickObject.name == this.StartButton.name)
                {
                    if (GameController.instance.SFXEnabled)
                    {
                        MasterAudio.PlaySound("menu");
                    }
                    DebugSettings.DebugLog("Start Clicked");
                    Analytics.gua.sendAppScreenHit("GameList");
                    GameController.instance.JustLaunched = false;
                    this.DisableTouch();
                    AnimatorTimeline.Resume();
                }
                // Switches to online setup: it shows the invite object, opens the notepad, and
                // labels seats 2 to 6 for auto-matching.
                if (gesture.pickObject.name == this.MultiPlayerButton.name)
                {
                    DebugSettings.DebugLog("Multiplayer Clicked");
                    if (GameController.instance.SFXEnabled)
                    {
                        MasterAudio.PlaySound("menu");
                    }
                    Analytics.gua.sendAppScreenHit("CreateMultiplayer");
                    this.DisableTouch();
                    this.backButton.SetActive(false);
                    this.DisableTouch();
                    this.online = true;
                    this.invite.SetActive(true);
                    AnimatorTimeline.Play("StartLocalGame", false);
                    this.notePad.SetActive(true);
                    this.Player2Name.text = "Auto Match";
                    this.Player3Name.text = "Auto Match";
                    this.Player4Name.text = "Auto Match";
                    this.Player5Name.text = "Auto Match";
                    this.Player6Name.text = "Auto Match";
                }
                // Switches to local setup: it hides the invite object and shows the first add-seat
                // toggle so players can be added one at a time.
                if (gesture.pickObject.name == this.LocalPlayButton.name)
                {
                    this.backButton.SetActive(false);
                    if (GameController.instance.SFXEnabled)
                    {
                        MasterAudio.PlaySound("menu");
                    }
                    DebugSettings.DebugLog("Local Play Clicked");
                    Analytics.gua.sendAppScreenHit("CreateLocal");
                    this.DisableTouch();
                    AnimatorTimeline.Play("StartLocalGame", false);
                    this.online = false;
                    this.invite.SetActive(false);
                    this.AddPlayer2.gameObject.SetActive(true);
                    this.notePad.SetActive(true);
                }
                if (gesture.pickObject.name == this.StartLocalButton.name)
                {
                    if (GameController.instance.SFXEnabled)
                    {
                        MasterAudio.PlaySound("menu");
                    }
                    // For local play every active seat counts, including seat 1. For example, with
                    // seats 1, 2 and 3 active, 3 is passed.
                    if (!this.online)
                    {
                        this.backButton.SetActive(false);
                        this.DisableTouch();
                        int playerCount = 0;
                        if (this.Player1Name.gameObject.activeSelf)
                        {
                            playerCount++;
                        }
                        if (this.Player2Name.gameObject.activeSelf)
                        {
                            playerCount++;
                        }
                        if (this.Player3Name.gameObject.activeSelf)
                        {
                            playerCount++;
                        }
                        if (this.Player4Name.gameObject.activeSelf)
                        {
                            playerCount++;
                        }
                        if (this.Player5Name.gameObject.activeSelf)
                        {
                            playerCount++;
                        }
                        if (this.Player6Name.gameObject.activeSelf)
                        {
                            playerCount++;
                        }
                        this.PassAndPlayClicked(playerCount);
                    }
                    else
                    {
                        // The online count starts at 1 for the local player and adds each active
                        // seat from 2 to 6. With seats 2 and 3 active it reaches 3, and an empty
                        // invite list is passed with that count.
                        int onlinePlayerCount = 1;
                        if (this.Player2Name.gameObject.activeSelf)
                        {
                            onlinePlayerCount++;
                        }
                        if (this.Player3Name.gameObject.activeSelf)
                        {
                            onlinePlayerCount++;
                        }
                        if (this.Player4Name.gameObject.activeSelf)
                        {
                            onlinePlayerCount++;
                        }
                        if (this.Player5Name.gameObject.activeSelf)
                        {
                            onlinePlayerCount++;
                        }
                        if (this.Player6Name.gameObject.activeSelf)
                        {
                            onlinePlayerCount++;
                        }
                        List<string> invitedPlayers = new List<string>();
                        MatchMaker.instance.CreateJoinOnlineGame(invitedPlayers, onlinePlayerCount);
                    }
                }
                // Seat names can be edited only in local setup. Each seat clears any handler left
                // behind, binds its own handler and opens a prompt filled with the current name.
                if (!this.online)
                {
                    if (gesture.pickObject.name == this.Player1Name.name)
                    {
                        if (GameController.instance.SFXEnabled)
                        {
                            MasterAudio.PlaySound("menu");
                        }
                        DebugSettings.DebugLog("Name Input");
                        RemoveNameInputs();
                        EtceteraAndroidManager.promptFinishedWithTextEvent += new Action<string>(this.PlayerName1Input);
                        // The handler is subscribed before the prompt opens. A handler left by a
                        // cancelled prompt is removed first, so only this slot takes the name.
                        EtceteraAndroid.showAlertPrompt("Name:", "Enter Player Name:", "player", this.Player1Name.text, "Ok", "Cancel");
                    }
                    if (gesture.pickObject.name == this.Player2Name.name)
                    {
                        if (GameController.instance.SFXEnabled)
                        {
                            MasterAudio.PlaySound("menu");
                        }
                        DebugSettings.DebugLog("Name Input");
                        RemoveNameInputs();
                        EtceteraAndroidManager.promptFinishedWithTextEvent += new Action<string>(this.PlayerName2Input);
                        EtceteraAndroid.showAlertPrompt("Name:", "Enter Player Name:", "player", this.Player2Name.text, "Ok", "Cancel");
                    }
                    if (gesture.pickObject.name == this.Player3Name.name)
                    {
                        if (GameController.instance.SFXEnabled)
                        {
                            MasterAudio.PlaySound("menu");
                        }
                        DebugSettings.DebugLog("Name Input");
                        RemoveNameInputs();
                        EtceteraAndroidManager.promptFinishedWithTextEvent += new Action<string>(this.PlayerName3Input);
                        EtceteraAndroid.showAlertPrompt("Name:", "Enter Player Name:", "player", this.Player3Name.text, "Ok", "Cancel");
                    }
                    if (gesture.pickObject.name == this.Player4Name.name)
                    {
                        if (GameController.instance.SFXEnabled)
                        {
                            MasterAudio.PlaySound("menu");
                        }
                        DebugSettings.DebugLog("Name Input");
                        RemoveNameInputs();
                        EtceteraAndroidManager.promptFinishedWithTextEvent += new Action<string>(this.PlayerName4Input);
                        EtceteraAndroid.showAlertPrompt("Name:", "Enter Player Name:", "player", this.Player4Name.text, "Ok", "Cancel");
                    }
                    if (gesture.pickObject.name == this.Player5Name.name)
                    {
                        if (GameController.instance.SFXEnabled)
                        {
                            MasterAudio.PlaySound("menu");
                        }
                        DebugSettings.DebugLog("Name Input");
                        RemoveNameInputs();
                        EtceteraAndroidManager.promptFinishedWithTextEvent += new Action<string>(this.PlayerName5Input);
                        EtceteraAndroid.showAlertPrompt("Name:", "Enter Player Name:", "player", this.Player5Name.text, "Ok", "Cancel");
                    }
                    if (gesture.pickObject.name == this.Player6Name.name)
                    {
                        if (GameController.instance.SFXEnabled)
                        {
                            MasterAudio.PlaySound("menu");
                        }
                        DebugSettings.DebugLog("Name Input");
                        RemoveNameInputs();
                        EtceteraAndroidManager.promptFinishedWithTextEvent += new Action<string>(this.PlayerName6Input);
                        EtceteraAndroid.showAlertPrompt("Name:", "Enter Player Name:", "player", this.Player6Name.text, "Ok", "Cancel");
                    }
                }
                else if (gesture.pickObject.name == this.invite.name)
                {
                    if (GameController.instance.SFXEnabled)
                    {
                        MasterAudio.PlaySound("menu");
                    }
                }
                // Toggles seat 2. Adding it shows the AddPlayer3 toggle so the next seat can be
                // added. Removing it hides only seat 2, and later seats stay as they are. For
                // example, add seats 2 and 3 and then remove 2: seats 1 and 3 stay active, two
                // players are counted, and the names are passed as seat 1's then seat 3's.
                if (gesture.pickObject.name == this.AddPlayer2.name)
                {
                    if (GameController.instance.SFXEnabled)
                    {
                        MasterAudio.PlaySound("menu");
                    }
                    DebugSettings.DebugLog("AddPlayer");
                    if (!this.Player2Name.gameObject.activeSelf)
                    {
                        this.Player2Name.gameObject.SetActive(true);
                        this.AddPlayer2.text = "-";
                        this.AddPlayer3.gameObject.SetActive(true);
                    }
                    else
                    {
                        this.Player2Name.gameObject.SetActive(false);
                        this.AddPlayer2.text = "+";
                    }
                }
            }
            // The seat 3 to 5 toggles follow the same pattern, each one revealing the next toggle
            // when its seat is added.
            if (gesture.pickObject.name == this.AddPlayer3.name)
            {
                if (GameController.instance.SFXEnabled)
                {
                    MasterAudio.PlaySound("menu");
                }
                DebugSettings.DebugLog("AddPlayer");
                if (!this.Player3Name.gameObject.activeSelf)
                {
                    this.Player3Name.gameObject.SetActive(true);
                    this.AddPlayer3.text = "-";
                    this.AddPlayer4.gameObject.SetActive(true);
                }
                else
                {
                    this.Player3Name.gameObject.SetActive(false);
                    this.AddPlayer3.text = "+";
                }
            }
            if (gesture.pickObject.name == this.AddPlayer4.name)
            {
                if (GameController.instance.SFXEnabled)
                {
                    MasterAudio.PlaySound("menu");
                }
                DebugSettings.DebugLog("AddPlayer");
                if (!this.Player4Name.gameObject.activeSelf)
                {
                    this.Player4Name.gameObject.SetActive(true);
                    this.AddPlayer5.gameObject.SetActive(true);
                    this.AddPlayer4.text = "-";
                }
                else
                {
                    this.Player4Name.gameObject.SetActive(false);
                    this.AddPlayer4.text = "+";
                }
            }
            if (gesture.pickObject.name == this.AddPlayer5.name)
            {
                if (GameController.instance.SFXEnabled)
                {
                    MasterAudio.PlaySound("menu");
                }
                DebugSettings.DebugLog("AddPlayer");
                if (!this.Player5Name.gameObject.activeSelf)
                {
                    this.Player5Name.gameObject.SetActive(true);
                    this.AddPlayer6.gameObject.SetActive(true);
                    this.AddPlayer5.text = "-";
                }
                else
                {
                    this.Player5Name.gameObject.SetActive(false);
                    this.AddPlayer5.text = "+";
                    // In online setup a removed seat has its label reset to the auto-match text.
                    if (this.online)
                    {
                        this.Player5Name.text = "AutoMatch";
                    }
                }
            }
            // The seat 6 toggle reveals no further toggle, so six seats is the most there can be.
            if (gesture.pickObject.name == this.AddPlayer6.name)
            {
                if (GameController.instance.SFXEnabled)
                {
                    MasterAudio.PlaySound("menu");
                }
                DebugSettings.DebugLog("AddPlayer");
                if (!this.Player6Name.gameObject.activeSelf)
                {
                    this.Player6Name.gameObject.SetActive(true);
                    this.AddPlayer6.text = "-";
                }
                else
                {
                    this.Player6Name.gameObject.SetActive(false);
                    this.AddPlayer6.text = "+";
                    if (this.online)
                    {
                        this.Player6Name.text = "AutoMatch";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pauses the timeline on the logo and turns taps back on so the start button can resume it.
    /// </summary>
    public void StopOnLogo()
    {
        this.CheckToShowNews(false);
        AnimatorTimeline.Pause();
        this.EnableTouch();
    }

    public void StopOnMainMenu()
    {
        this.CheckToShowNews(false);
        // The loaded version is parsed as an unsigned number and compared with the running build's
        // number. For example, a loaded "12" against 11 shows the panel once. An empty or missing
        // version skips the check.
        if (!this.NewVersionShown && GameController.instance.loadedversionnumber != null && GameController.instance.loadedversionnumber != string.Empty && uint.Parse(GameController.instance.loadedversionnumber) > GameController.instance.DCVersionNumberUint)
        {
            this.NewVersion.SetActive(true);
            this.NewVersionShown = true;
        }
        // Hides the multiplayer and back buttons, asks MatchMaker to load matches and turns taps
        // back on.
        this.MultiPlayerButton.SetActive(false);
        this.backButton.SetActive(false);
        MatchMaker.instance.LoadMatches();
        this.EnableTouch();
    }

    public void StopOnMultiPlayerMenu()
    {
        // Records the screen that BackButtonClicked will act on and shows the back button.
        this.position = "GameType";
        this.backButton.SetActive(true);
        this.EnableTouch();
    }

    public void StopOLocalPlayerMenu()
    {
        this.position = "Local";
        this.backButton.SetActive(true);
        this.EnableTouch();
    }

    private void Update()
    {
    }

    /// <summary>
    /// Plays the MultiplayerOptions animation from the start with the back button hidden.
    /// </summary>
    public void StartNewGameClicked()
    {
        if (GameController.instance.SFXEnabled)
        {
            MasterAudio.PlaySound("menu");
        }
        DebugSettings.DebugLog("User selected multiplayer");
        this.backButton.SetActive(false);
        AnimatorTimeline.Play("MultiplayerOptions", false);
    }

    public void NoMatchesFound()
    {
    }

    /// <summary>
    /// Marks matches as loaded and rebuilds the list, which DisplayGames fills from the saved local
    /// games.
    /// </summary>
    public void ShowCurrentMatches()
    {
        this.MatchesLoaded = true;
        this.DisplayGames();
    }

    public void ShowCurrentMatchesDetails()
    {
        // Disables the button component on the matches label so it no longer reacts to input.
        this.MatchesLabel.GetComponent<UIButton>().enabled = false;
    }

    /// <summary>
    /// The names are rebuilt from the active seats just before the MatchMaker call, so the list
    /// holds only this game's seats, in order. The players argument is passed on separately; from
    /// the tap handler it equals the number of names collected.
    /// </summary>
    public void PassAndPlayClicked(int players)
    {
        this.LocalPlayerNames = new List<string>();
        if (this.Player1Name.gameObject.activeSelf)
        {
            this.LocalPlayerNames.Add(this.Player1Name.text);
        }
        if (this.Player2Name.gameObject.activeSelf)
        {
            this.LocalPlayerNames.Add(this.Player2Name.text);
        }
        if (this.Player3Name.gameObject.activeSelf)
        {
            this.LocalPlayerNames.Add(this.Player3Name.text);
        }
        if (this.Player4Name.gameObject.activeSelf)
        {
            this.LocalPlayerNames.Add(this.Player4Name.text);
        }
        if (this.Player5Name.gameObject.activeSelf)
        {
            this.LocalPlayerNames.Add(this.Player5Name.text);
        }
        if (this.Player6Name.gameObject.activeSelf)
        {
            this.LocalPlayerNames.Add(this.Player6Name.text);
        }
        MatchMaker.instance.CreatePassAndPlayGame(players);
    }

    public void FriendsLoaded()
    {
        // Does nothing unless the friend list is on screen; otherwise it hides the loading label
        // and despawns every pooled friend entry.
        if (this.FriendList.activeSelf)
        {
            DebugSettings.DebugLog("Friends Loaded");
            this.LoadingFriendNames.SetActive(false);
            PoolManager.Pools["FriendListPool"].DespawnAll();
        }
    }

    /// <summary>
    /// Sends a Matchmaking / Inviting analytics event, then resets seats 2 to 6 to the auto-match
    /// label.
    /// </summary>
    public void PopulatePlayers()
    {
        Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Event);
        Analytics.gua.addEventCategory("Matchmaking");
        Analytics.gua.addEventAction("Inviting");
        Analytics.gua.sendHit();
        this.Player2Name.text = "AutoMatch";
        this.Player3Name.text = "AutoMatch";
        this.Player4Name.text = "AutoMatch";
        this.Player5Name.text = "AutoMatch";
        this.Player6Name.text = "AutoMatch";
    }

    public void CloseFriendsList()
    {
        if (GameController.instance.SFXEnabled)
        {
            MasterAudio.PlaySound("menu");
        }
        // Closing the friend list brings the back button back, and the tap checks that depend on
        // the friend list being hidden resume.
        this.backButton.SetActive(true);
        this.FriendList.SetActive(false);
    }
}
