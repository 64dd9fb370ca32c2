// The end of a game, single-player play, online match data, the log viewer and analytics; then the rules
// where a fault would hide: ranking with the tree bonus, ties, quitters, the end reasons, achievement states.
using Newtonsoft.Json.Linq;
using static Game.Tests.GameTests;
using static Game.Tests.HostRun;

namespace Game.Tests;

/// <summary>
/// Each test starts a fresh HostRun, feeds it scripted commands and reads back the printed text and
/// the prefs file. SetUp edits a saved game in that file, so a later run continues from a chosen
/// board instead of playing up to it.
/// </summary>
public class EndTests
{
    /// <summary>A turn that takes no die: roll (or close the popup), End Turn, confirm the lost tree.</summary>
    static readonly string[] Skip =
        { "click GUIInteractionControl.ClosePlayerPopup", "click GUIInteractionControl.EndTurn", "click GUIInteractionControl.HideTreeWarningAndEndTurn" };

    /// <summary>
    /// Opens the first row of the saved game list from the main menu; after SetUp, that row loads
    /// the edited save.
    /// </summary>
    static readonly string[] Continue = { "tap StartButton", "click GameListPrefab#1.LoadGame" };

    /// <summary>Commands and lists of commands, in order, as one list.</summary>
    static string[] Seq(params object[] parts) => parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();

    /// <summary>
    /// Repeats the same commands in order and flattens them, so Repeat(Skip, 6) gives 18 commands,
    /// which is six skipped turns.
    /// </summary>
    static string[] Repeat(string[] commands, int times) => Enumerable.Repeat(commands, times).SelectMany(c => c).ToArray();

    /// <summary>
    /// One player takes a short path with no named slots. More players reuse the two-player path
    /// without its final StartLocalButton, add slots 3 to n, then start and skip help: for 3
    /// players Range(3, 1) adds only AddPlayer3, and for 2 it adds nothing.
    /// </summary>
    static string[] NewGame(int players) => players == 1
        ? new[] { "tap StartButton", "click MainMenuControl.StartNewGameClicked", "tap LocalPlayButton", "tap StartLocalButton", "answer Skip" }
        : Then(NewTwoPlayerGame[..^1], Enumerable.Range(3, players - 2).Select(i => "tap AddPlayer" + i).Append("tap StartLocalButton").Append("answer Skip").ToArray());

    /// <summary>
    /// Creates a game of that many players, then sets each player's saved board (in turn order): name, trees
    /// lost, hotel and shop marks taken from the lowest, the first shop shield, taxi score, quit.
    /// </summary>
    static void SetUp(HostRun host, int players, params (string nick, int trees, int hotels, int shops, bool shield, int taxi, bool quit)[] boards)
    {
        // Runs game creation first, so the prefs file holds both the game list and the new game's
        // saved data for the edits below.
        host.Start(NewGame(players));
        JObject prefs = host.PrefsFile, game = SavedGame(host);
        // Only the boards given are changed; any further players, and every player when none is
        // passed, keep the boards the new game saved.
        for (int i = 0; i < boards.Length; i++)
        {
            var (nick, trees, hotels, shops, shield, taxi, quit) = boards[i];
            JToken p = game["players"]![i]!, board = p["playerBoard"]!, score = board["scoreBoard"]!;
            p["playerNick"] = nick;
            board["quit"] = quit;
            score["TaxiScore"] = taxi;
            score["shopFirstScores"]![0] = shield;
            // Marks go from index 0 upward, so each count must fit the matching array in the save
            // or the JArray indexer throws.
            for (int t = 0; t < trees; t++) board["treeData"]![t]!["marked"] = true;
            for (int h = 0; h < hotels; h++) score["hotelScores"]![h] = true;
            for (int s = 0; s < shops; s++) score["shopScores"]![s] = true;
        }
        // The game list is a JSON string stored inside the prefs JSON, and the first entry's
        // gameId is the prefs key of the game's own string, so the edited game is written back
        // there in compact form.
        var list = JObject.Parse((string)prefs["PassAndPlayGameList"]!);
        prefs[(string)list["GameInfos"]![0]!["gameId"]!] = game.ToString(Newtonsoft.Json.Formatting.None);
        // Writing the whole prefs object back is what makes the next host.Start load the edited
        // board.
        File.WriteAllText(host.Prefs, prefs.ToString());
    }

    /// <summary>
    /// Keeps the final-score lines in printed order, so comparing them with an array also checks
    /// the ranking; carriage returns are dropped first so the split works with either line ending.
    /// </summary>
    static string[] Finals(string show) => show.Replace("\r", "").Split('\n').Where(l => l.StartsWith("final: ")).ToArray();

    [Fact]
    public void GameEndsAfterTheRoundWithRankedScoresAndIsViewedFromTheList()
    {
        using var host = new HostRun();
        // Ann's single Skip loses her seventh tree, which starts the last round. Bob then skips
        // too and ends on 1 tree lost against her 7, hence trees 4 and -4; her total of 1 is 5
        // hotel points less 4.
        SetUp(host, 2, ("Ann", 6, 2, 0, false, 0, false), ("Bob", 0, 0, 3, true, 0, false));
        // After the final panel, hiding it leaves a ShowScoresButton; ConfirmForfeit from the
        // reopened panel goes back to the menu, where the list row now offers View, and loading
        // that row shows the same finals.
        string output = host.Start(Seq(Continue, Skip, "show", "click GUIInteractionControl.HideLastRoundWarning", "show",
            "click GUIInteractionControl.HideLastRoundWarning", Skip, "show", "click GUIInteractionControl.HideFinalScorePanel", "show",
            "click GUIInteractionControl.ShowFinalScorePanel", "click GUIInteractionControl.ConfirmForfeit", "tap StartButton", "show",
            "click GameListPrefab#1.LoadGame", "show"));
        string[] shows = Shows(output);
        Assert.Contains("label LastRoundWarningReason: You lost the last tree", shows[0]);
        Assert.Contains("label LastRoundWarningReason: Ann lost their last tree", shows[1]);
        Assert.Contains("label playerTurnPopUpCurrentTurnLabel: Bob: Choose a space to draw", shows[1]);
        Assert.Contains("[analytics] event category=GamePlay action=GameEnded", output);
        // Listed highest total first; the shield column shows the first-shop shield that SetUp
        // gave Bob.
        string[] expected = { "final: Bob | hotel 0, shop 6, taxi 0, trees 4, total 13 | shields 1000", "final: Ann | hotel 5, shop 0, taxi 0, trees -4, total 1 | shields 0000" };
        Assert.Equal(expected, Finals(shows[2]));
        Assert.DoesNotContain("ShowScoresButton", shows[2]);
        Assert.DoesNotContain("finalScorePopup", shows[3]);
        Assert.Contains("ShowScoresButton", shows[3]);
        Assert.Matches(@"row: Ann, Bob \| [^|]+ \| View \| completed", shows[4]);
        Assert.Equal(expected, Finals(shows[5]));
        Assert.True((bool)JObject.Parse((string)host.PrefsFile["PassAndPlayGameList"]!)["GameInfos"]![0]!["GameEnded"]!);
    }

    [Fact]
    public void RankingUsesTheTreeBonusAndQuittersAndTiesDoNotMoveIt()
    {
        // Ann ends it; each skips a die in the last round, so trees lost end at Ann 7, Bob 1, Cy 4.
        // Raw totals Ann 22 > Bob 18, but the bonus (+4 fewest, -4 most, 0 between) turns it round.
        using var host = new HostRun();
        // One script serves both three-player saves, since in each of them Ann's skip takes her
        // trees lost to 7 and starts the last round; the last show holds the finals.
        string[] lastRound = Seq(Continue, Skip, "click GUIInteractionControl.HideLastRoundWarning", "click GUIInteractionControl.HideLastRoundWarning",
            Skip, "click GUIInteractionControl.HideLastRoundWarning", Skip, "show");
        // Cy loses 3 + 1 = 4 trees, which lies between the other two, so his tree score is 0, and
        // his 29 hotel points alone put him first.
        SetUp(host, 3, ("Ann", 6, 4, 0, false, 4, false), ("Bob", 0, 0, 5, true, 0, false), ("Cy", 3, 5, 0, false, 0, false));
        Assert.Equal(new[]
        {
            "final: Cy | hotel 29, shop 0, taxi 0, trees 0, total 29 | shields 0000",
            "final: Bob | hotel 0, shop 15, taxi 0, trees 4, total 22 | shields 1000",
            "final: Ann | hotel 18, shop 0, taxi 4, trees -4, total 18 | shields 0000",
        }, Finals(HostRun.LastShow(host.Start(lastRound))));

        // Bob quit: his scores are zeroed, he is last, and his fewest trees set no bonus; Ann and Cy tie
        // on trees lost (7), fewest and most at once: +4 and -4.
        using var quit = new HostRun();
        SetUp(quit, 3, ("Ann", 6, 2, 0, false, 0, false), ("Bob", 0, 5, 0, false, 0, true), ("Cy", 6, 3, 0, false, 0, false));
        // Ann's and Cy's +4 and -4 cancel, so only hotel points separate them, 10 against 5.
        Assert.Equal(new[]
        {
            "final: Cy | hotel 10, shop 0, taxi 0, trees 0, total 10 | shields 0000",
            "final: Ann | hotel 5, shop 0, taxi 0, trees 0, total 5 | shields 0000",
            "final: Bob quit | hotel 0, shop 0, taxi 0, trees 0, total 0 | shields 0000",
        }, Finals(HostRun.LastShow(quit.Start(lastRound))));
    }

    [Fact]
    public void TheLastRoundWarningGivesTheReason()
    {
        // The top hotel mark alone, then the top shop mark with the last tree.
        string[] turn = Seq(Continue, Skip, "click GUIInteractionControl.HideLastRoundWarning", "show");
        using var hotel = new HostRun();
        SetUp(hotel, 2, ("Ann", 0, 6, 0, false, 0, false), ("Bob", 0, 0, 0, false, 0, false));
        Assert.Contains("label LastRoundWarningReason: Ann scored the highest hotel", HostRun.LastShow(hotel.Start(turn)));
        using var shop = new HostRun();
        SetUp(shop, 2, ("Ann", 6, 0, 10, false, 0, false), ("Bob", 0, 0, 0, false, 0, false));
        Assert.Contains("label LastRoundWarningReason: Ann lost their last tree by scoring the highest shop", HostRun.LastShow(shop.Start(turn)));
    }

    [Fact]
    public void SinglePlayerShowsEachTutorialOnceThenTheSinglePlayerPanelAndResets()
    {
        using var host = new HostRun();
        // The first roll opens the blue-six and white-six tutorials, the tile and the draw open
        // the zoom and hotel ones, then the end-turn one. On the second turn, Skip loses a first
        // tree and six more Skips lose the other six, 7 in all, which ends the single-player game.
        string output = host.Start(Seq(NewGame(1), "dice 6 6 2 3", "click GUIInteractionControl.ClosePlayerPopup", "show",
            "click TutorialControl.HideBlueSixTutorial", "show", "click TutorialControl.HideWhiteSixTutorial", "show",
            "click TutorialControl.HideFirstTurnTutorial", "tile 2 3", "show", "click TutorialControl.HideFirstZoomTutorial", "draw E W", "show",
            "click TutorialControl.HideHotelTutorialNoScore", "show", "click TutorialControl.HideEndTurnTutorial", "click GUIInteractionControl.EndTurn",
            "dice 6 2 2 2", Skip, "show", "click TutorialControl.HideLoseTreeTutorial", Repeat(Skip, 6), "show"));
        string[] shows = Shows(output);
        string[] tutorials = { "blueSixTutorial", "whiteSixTutorial", "firstTurnTutorial", "firstZoomTutorial", "hotelTutorialNoScore", "endTurnTutorial", "loseTreeTutorial" };
        // Single fails unless exactly one panel other than the container has Tutorial in its name,
        // so each show proves that one tutorial is open at a time, in this order.
        for (int i = 0; i < tutorials.Length; i++)
            Assert.Equal(tutorials[i], Open(shows[i]).Single(o => o.Contains("Tutorial") && o != "TutorialContainer"));
        Assert.Contains("dice: blue 6 on spot 6, white 2 2 2", shows[6]);
        Assert.Contains("finalScorePopupSinglePlayer", shows[7]);
        Assert.Contains("label SinglePlayerHighScore: 0", shows[7]);
        Assert.Contains("achievements: - - - - -", shows[7]);
        Assert.Contains("score Player 1: 0 (hotel 0, shop 0, taxi 0, trees lost 7)", shows[7]);

        JObject prefs = host.PrefsFile;
        // Seeds a stored achievement and a high score so the reset has values to clear and Cancel
        // can be seen to keep them.
        prefs["singlePlayerAchievement2"] = 1;
        prefs["singlPlayerHighestScore"] = 9;
        File.WriteAllText(host.Prefs, prefs.ToString());
        Assert.Contains("[alert] Reset: Reset all single player scores? [Confirm] [Cancel]",
            host.Start(Seq(Continue, "click ScoreUIControl.ResetSinglePlayerScores", "answer Cancel")));
        Assert.Equal(9, (int)host.PrefsFile["singlPlayerHighestScore"]!);
        string reset = host.Start(Seq(Continue, "click ScoreUIControl.ResetSinglePlayerScores", "answer Confirm", "click TutorialControl.ResetTutorials"));
        Assert.Contains("[alert] Tutorials: Tutorials reset [OK]", reset);
        prefs = host.PrefsFile;
        Assert.Equal(0, (int)prefs["singlPlayerHighestScore"]! + (int)prefs["singlePlayerAchievement2"]!);
        // ResetTutorials stores 0 under each tutorial key, some of which are named differently
        // from their panels, such as endTurn for endTurnTutorial.
        Assert.All(new[] { "firstTurnTutorial", "firstZoomTutorial", "hotelTutorialNoScore", "endTurn", "blueSix", "whiteSix", "loseTreeTutorial" },
            key => Assert.Equal(0, (int)prefs[key]!));

        // The taxi popup, once the end-turn one was seen, leaves no popup base behind when it closes.
        using var taxi = new HostRun();
        SetUp(taxi, 1);
        prefs = taxi.PrefsFile;
        // Marks the first-turn, zoom and end-turn tutorials as seen so none of them opens ahead of
        // the taxi tutorial under test.
        foreach (string key in new[] { "firstTurnTutorial", "firstZoomTutorial", "endTurn" }) prefs[key] = 1;
        File.WriteAllText(taxi.Prefs, prefs.ToString());
        string[] taxiShows = Shows(taxi.Start(Seq(Continue, "dice 1 2 2 2", "click GUIInteractionControl.ClosePlayerPopup", "tile 2 2", "draw W E", "show",
            "click TutorialControl.HideTaxiTutorial", "show")));
        Assert.Contains("taxiTutorial", Open(taxiShows[0]));
        Assert.DoesNotContain("tutorialBasesmall", Open(taxiShows[1]));
    }

    /// <summary>
    /// Takes the first line starting "open: ", drops those six characters and splits the rest on ",
    /// " into the names of the open panels; First throws when no such line exists.
    /// </summary>
    static string[] Open(string show) => show.Replace("\r", "").Split('\n').First(l => l.StartsWith("open: "))[6..].Split(", ");

    [Fact]
    public void SinglePlayerAchievementsAreNewEarnedOrHiddenAndAHigherHighScoreIsKept()
    {
        // Every hotel mark (44 points, the top one ends the game) and no tree lost: achievements 1 and 3
        // are new, 2 was earned before, 4 and 5 are not; the stored high score 50 stays.
        using var host = new HostRun();
        SetUp(host, 1, ("Solo", 0, 6, 0, false, 0, false));
        JObject prefs = host.PrefsFile;
        // Marks the tutorials this turn would open as seen, so the script reaches EndTurn without
        // closing any.
        foreach (string key in new[] { "firstTurnTutorial", "firstZoomTutorial", "shopTutorialNoScore", "endTurn" }) prefs[key] = 1;
        prefs["singlePlayerAchievement2"] = 1;
        prefs["singlPlayerHighestScore"] = 50;
        File.WriteAllText(host.Prefs, prefs.ToString());
        string show = HostRun.LastShow(host.Start(Seq(Continue, "dice 1 1 1 1", "click GUIInteractionControl.ClosePlayerPopup", "tile 1 2", "draw E W",
            "click GUIInteractionControl.EndTurn", "show")));
        Assert.Contains("label TotalScore: 44", show);
        Assert.Contains("label SinglePlayerHighScore: 50", show);
        Assert.Contains("achievements: new earned new - -", show);
        prefs = host.PrefsFile;
        // A key missing from the prefs reads as 0 through the nullable cast, so achievement 4
        // passes whether it was stored as 0 or never stored.
        Assert.Equal(new[] { 1, 1, 1, 0, 50 }, new[] { "singlePlayerAchievement1", "singlePlayerAchievement2", "singlePlayerAchievement3", "singlePlayerAchievement4", "singlPlayerHighestScore" }
            .Select(k => (int?)prefs[k] ?? 0));
    }

    [Fact]
    public void MatchDataLoadsFromItsBytesButNotOnARematchOrWhenShort()
    {
        using var host = new HostRun();
        // Creates a three-player match, passes x to LoadGameCenterGame, skips help, then asks
        // TurnControl for the match data, which the host prints after "[host] returned ".
        string first = host.Start("tap StartButton", "click GenerateGameData.CreateGameCenterGame 3", "click MatchMaker.LoadGameCenterGame x",
            "answer Skip", "show", "click TurnControl.matchDataStringAsBytes");
        Assert.Contains("scene: MainBoard", HostRun.LastShow(first));
        Assert.Contains("dice: blue 1, white 1 1 1 1", HostRun.LastShow(first));
        // The JSON starts 16 characters after the marker, which is the length of "[host] returned
        // ", and runs to the end of that line.
        JObject match = JObject.Parse(first[(first.IndexOf("[host] returned ", StringComparison.Ordinal) + 16)..].Split('\n')[0]);
        Assert.Equal(1, (int)match["gameType"]!);
        Assert.Equal(3, (int)match["numPlayers"]!);
        Assert.Equal(new[] { "002", "003" }, match["players"]!.Select(p => (string)p["playerId"]!));

        // The edited data sets the nick Zed and one lost tree; once it is captured as loaded, the
        // nick is changed to Other for the rematch load only.
        match["players"]![0]!["playerNick"] = "Zed";
        match["players"]![0]!["playerBoard"]!["treeData"]![0]!["marked"] = true;
        string loaded = match.ToString(Newtonsoft.Json.Formatting.None);
        match["players"]![0]!["playerNick"] = "Other";
        string output = host.Start("tap StartButton", "click MatchMaker.LoadGameCenterGame " + loaded, "show",
            "click MatchMaker.RematchGame", "click MatchMaker.LoadGameCenterGame " + match.ToString(Newtonsoft.Json.Formatting.None), "show");
        string[] shows = Shows(output);
        Assert.Contains("score Zed: 0 (hotel 0, shop 0, taxi 0, trees lost 1)", shows[0]);
        Assert.Contains("[analytics] event category=Matchmaking action=GameCRematched", output);
        Assert.Contains("scene: MainBoard", shows[1]);
        // Zed rather than Other in the second show means the load after RematchGame kept the board
        // instead of taking the new bytes.
        Assert.Contains("score Zed:", shows[1]);
    }

    [Fact]
    public void TheLogViewerDrawsOnEveryGuiPassAndARefusedConsentSendsNoHits()
    {
        using var host = new HostRun();
        // Reads the count printed after "log viewer: " in each show; the two shows sit on either
        // side of wait 1.
        int[] draws = Shows(host.Start("show", "wait 1", "show"))
            .Select(s => int.Parse(s.Split("log viewer: ")[1].Split(' ')[0])).ToArray();
        Assert.Equal(60, draws[1] - draws[0]);

        // The consent dialog's refusal is stored as 2 and holds at the next start.
        JObject prefs = host.PrefsFile;
        // Writes the refusal value straight into prefs so the next start runs with consent
        // refused; no analytics line may appear, and the value must stay 2.
        prefs["Analytics"] = 2;
        File.WriteAllText(host.Prefs, prefs.ToString());
        Assert.DoesNotContain("[analytics]", host.Start("tap StartButton"));
        Assert.Equal(2, (int)host.PrefsFile["Analytics"]!);
    }
}
