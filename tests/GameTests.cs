// New, continued and deleted pass-and-play games, help, and the roll.
using Newtonsoft.Json.Linq;

namespace Game.Tests;

/// <summary>
/// Holds the shared new-game script and save readers, which EndTests also uses through using
/// static.
/// </summary>
public class GameTests
{
    /// <summary>From a new start to the local player menu with two named slots, then Start.</summary>
    public static readonly string[] NewTwoPlayerGame =
    {
        "tap StartButton", "click MainMenuControl.StartNewGameClicked", "tap LocalPlayButton",
        "tap Player1Name", "answer Ann", "tap AddPlayer2", "tap Player2Name", "answer Bob", "tap StartLocalButton",
    };

    /// <summary>
    /// Returns a new array of the first commands followed by the rest; NewGame in EndTests passes
    /// NewTwoPlayerGame[..^1] to add players before StartLocalButton.
    /// </summary>
    public static string[] Then(string[] first, params string[] more) => first.Concat(more).ToArray();

    /// <summary>The saved data of the only (or first) game in the list.</summary>
    public static JObject SavedGame(HostRun host, int index = 0)
    {
        // The list is a JSON string held in the prefs JSON; each entry's gameId is the prefs key
        // whose string value is that game's saved JSON.
        var list = JObject.Parse((string)host.PrefsFile["PassAndPlayGameList"]!);
        string id = (string)list["GameInfos"]![index]!["gameId"]!;
        return JObject.Parse((string)host.PrefsFile[id]!);
    }

    [Fact]
    public void NewGameOffersHelpThenShowsTheBoardAndTheFirstRoller()
    {
        using var host = new HostRun();
        string output = host.Start(Then(NewTwoPlayerGame, "show", "answer Skip", "show"));
        Assert.Contains("[alert] Help: This is your first game. Show help? [Show Help] [Skip]", output);
        Assert.Contains("[analytics] event category=Matchmaking action=GameCreated label=LocalGame value=2", output);
        // Cuts the output at the echoed answer so that the last show before it is the one read;
        // the scene there is Loading, and the board comes up only after Skip.
        Assert.Contains("scene: Loading", HostRun.LastShow(output[..output.IndexOf("> answer Skip", StringComparison.Ordinal)]));
        string board = HostRun.LastShow(output);
        Assert.Contains("scene: MainBoard", board);
        JObject game = SavedGame(host);
        // Ids are sorted so the check does not depend on player order; the expected first roller
        // is then read from players[0] of the save.
        var ids = game["players"]!.Select(p => (string)p["playerId"]!).OrderBy(x => x);
        Assert.Equal(new[] { "001", "002" }, ids);
        string first = (string)game["players"]![0]!["playerNick"]!;
        Assert.Contains("label playerTurnPopUpCurrentTurnLabel: " + first + " to roll", board);
        Assert.Contains("label PopUpCloseButton: Roll", board);
        Assert.Contains("label PlayerLabels1: " + first, board);
        Assert.Contains("score Ann: 0", board);
        Assert.Contains("score Bob: 0", board);
        Assert.Equal(3, game["diceState"]!["WhiteDice"]!.Count());
        // The fixed layout, with the parks' roads drawn from the five random faces.
        Assert.Matches(@"\n  H +S +T +P:\w\w +S\n  P:\w\w +T +H +S +T\n  T +S +C:\w\w +T +H\n  S +H +T +S +P:\w\w\n  T +P:\w\w +S +H +T\n", board.Replace("\r", ""));
    }

    [Fact]
    public void HelpOpensFromTheFirstGameAndFromTheMenuAndGoesBack()
    {
        using var host = new HostRun();
        string output = host.Start(Then(NewTwoPlayerGame, "answer Show Help", "show", "click HelpScene.ShowOnlineRules",
            "click HelpScene.Exit", "show", "click GUIInteractionControl.ConfirmForfeit", "click MainMenuControl.LoadHelp", "show",
            "click HelpScene.Exit", "show"));
        string[] shows = HostRun.Shows(output);
        Assert.Contains("scene: Help", shows[0]);
        Assert.Contains("[web] http://www.games-studio.example/s/", shows[0]);
        Assert.Contains("scene: MainBoard", shows[1]);
        Assert.Contains("scene: Help", shows[2]);
        Assert.Contains("scene: MainMenu", shows[3]);
    }

    [Fact]
    public void SavedGamesAreListedNewestFirstAndContinueWhereLeft()
    {
        using var host = new HostRun();
        string output = host.Start(Then(NewTwoPlayerGame, "answer Skip", "dice 3 1 2 4", "click GUIInteractionControl.ClosePlayerPopup",
            "show", "click GUIInteractionControl.ConfirmForfeit", "tap StartButton",
            "click MainMenuControl.StartNewGameClicked", "tap LocalPlayButton", "tap Player1Name", "answer Cy", "tap AddPlayer2", "tap StartLocalButton",
            "click GUIInteractionControl.ConfirmForfeit", "tap StartButton", "show", "click GameListPrefab#1.LoadGame", "show", "click GUIInteractionControl.ClosePlayerPopup", "show"));
        string[] shows = HostRun.Shows(output);
        string list = shows[1];
        // Each row lists the player names, a time and date, and Play for a game still going.
        Assert.Matches(@"row: Cy, Bob \| \d\d:\d\d - \d{1,2} \w+ \d{4} \| Play\n", list.Replace("\r", ""));
        // Cy's game, created second, must come before Ann's in the list.
        Assert.True(list.IndexOf("row: Cy", StringComparison.Ordinal) < list.IndexOf("row: Ann, Bob", StringComparison.Ordinal));
        string before = shows[0][shows[0].IndexOf("board of", StringComparison.Ordinal)..];
        string after = shows[3][shows[3].IndexOf("board of", StringComparison.Ordinal)..];
        // Only the board text from the first "board of" up to the tray is compared.
        Assert.Equal(before.Split("tray")[0], after.Split("tray")[0]);
        Assert.Contains("already rolled", shows[2]);
    }

    [Fact]
    public void DeletingAsksFirstAndRemovesTheRowAndItsData()
    {
        using var host = new HostRun();
        string output = host.Start(Then(NewTwoPlayerGame, "answer Skip", "click GUIInteractionControl.ConfirmForfeit", "tap StartButton",
            "click GameListPrefab#1.DeleteGameCheck", "show", "click MainMenuControl.CancelDeleteButton", "show",
            "click GameListPrefab#1.DeleteGameCheck", "click MainMenuControl.ConfirmDeleteButton", "show"));
        string[] shows = HostRun.Shows(output);
        Assert.Contains("ConfirmMatchDelete", shows[0]);
        Assert.DoesNotContain("ConfirmMatchDelete", shows[1]);
        Assert.Contains("row: Ann, Bob", shows[1]);
        Assert.DoesNotContain("row:", shows[2]);
        Assert.Contains("action=GameDeleted", output);
        // The list is left with an empty GameInfos array, and since game data is keyed by a GUID
        // id, no key that parses as a GUID may remain.
        Assert.Equal("{\"GameInfos\":[]}", (string)host.PrefsFile["PassAndPlayGameList"]!);
        Assert.DoesNotContain(host.PrefsFile.Properties(), p => Guid.TryParse(p.Name, out _));
    }

    [Fact]
    public void RollShowsTheDiceByFaceLightsTheirRowsAndIsSaved()
    {
        using var host = new HostRun();
        // The dice command takes the blue face first, then the three whites.
        string output = host.Start(Then(NewTwoPlayerGame, "answer Skip", "dice 3 1 2 4", "click GUIInteractionControl.ClosePlayerPopup", "show"));
        string board = HostRun.LastShow(output).Replace("\r", "");
        Assert.Contains("dice: blue 3 on spot 3, white 1 2 4", board);
        // Only white faces light rows: whites 1, 2 and 4 fill rows 1, 2 and 4, while the blue 3
        // goes to spot 3, so rows 3, 5 and 6 stay empty.
        Assert.Contains("dice in rows: 1:1 2:2 3: 4:4 5: 6:", board);
        Assert.Contains("tray 1: blue 3", board);
        // Stars mark the lit cells, which are grid rows 1, 2 and 4 here, matching the whites.
        Assert.Matches(@"\n  H\* +S\* +T\* +P:\w\w\* +S\*\n  P:\w\w\* +T\* +H\* +S\* +T\*\n  T +S +C:\w\w +T +H\n  S\* +H\* +T\* +S\* +P:\w\w\*\n  T +P:\w\w +S +H +T\n", board);
        JObject dice = (JObject)SavedGame(host)["diceState"]!;
        // The same faces are written to the saved dice state.
        Assert.Equal(3, (int)dice["blueDieFace"]!);
        Assert.Equal(new[] { 1, 2, 4 }, dice["WhiteDice"]!.Select(d => (int)d["face"]!));
    }
}
