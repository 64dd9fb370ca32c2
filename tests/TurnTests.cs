// The steps of a turn on the board, and the scoring rules where a fault would hide.
using Newtonsoft.Json.Linq;
using static Game.Tests.GameTests;
using static Game.Tests.HostRun;

namespace Game.Tests;

/// <summary>
/// The tests build a game in one of two ways. Play rolls a fresh two-player game with fixed dice.
/// PlaySetUp first edits the saved boards in prefs, then reloads the game. Results are read from
/// the printed shows and from the saved game in prefs.
/// </summary>
public class TurnTests
{
    /// <summary>
    /// EndTurn and ClosePopup are host commands that click the named handler, kept here because
    /// most tests repeat them.
    /// </summary>
    const string EndTurn = "click GUIInteractionControl.EndTurn", ClosePopup = "click GUIInteractionControl.ClosePlayerPopup";

    /// <summary>A new two-player game rolled with these faces (blue first), then the commands.</summary>
    static string Play(HostRun host, string dice, params string[] more) =>
        host.Start(Then(NewTwoPlayerGame, Then(new[] { "answer Skip", "dice " + dice, ClosePopup }, more)));

    /// <summary>
    /// A new two-player game whose saved boards edit changes first (roller, other player), then continued from the list,
    /// rolled with these faces, then the commands. Returns the output and the two players' names.
    /// </summary>
    static (string output, string roller, string other) PlaySetUp(HostRun host, Action<JObject, JObject> edit, string dice, params string[] more)
    {
        // This first start only creates and saves the game; its output is thrown away.
        host.Start(Then(NewTwoPlayerGame, "answer Skip"));
        JObject prefs = host.PrefsFile;
        // PassAndPlayGameList is a JSON string inside the prefs JSON, so it is parsed again. The
        // first game's id is the prefs key of that game, whose value is again a JSON string.
        string id = (string)JObject.Parse((string)prefs["PassAndPlayGameList"]!)["GameInfos"]![0]!["gameId"]!;
        JObject game = JObject.Parse((string)prefs[id]!);
        // currentDicePlayer is an index into players, and 1 - roller picks the other one, so this
        // only holds for two players.
        int roller = (int)game["currentDicePlayer"]!;
        JObject first = (JObject)game["players"]![roller]!, second = (JObject)game["players"]![1 - roller]!;
        // edit changes the two player objects in place, and they belong to game, so writing game
        // back keeps the edits.
        edit(first, second);
        // The game goes back as a one-line string under its id, the same nested form it was read
        // in.
        prefs[id] = game.ToString(Newtonsoft.Json.Formatting.None);
        File.WriteAllText(host.Prefs, prefs.ToString());
        // The second start continues the saved game from the list's first entry, then fixes the
        // dice.
        string output = host.Start(Then(new[] { "tap StartButton", "click GameListPrefab#1.LoadGame", "dice " + dice, ClosePopup }, more));
        // The names come from the edited objects, which are still part of the saved game.
        return (output, (string)first["playerNick"]!, (string)second["playerNick"]!);
    }

    /// <summary>Roads on a player's saved board, each "row,column,ROAD" with the park's houses after it ("110").</summary>
    static void Roads(JObject player, params string[] squares)
    {
        foreach (string square in squares)
        {
            string[] p = square.Split(',');
            // Row and column are counted from 1 in the strings, so "1,2,EW" edits RowList[0][1].
            JToken s = player["playerBoard"]!["RowList"]![int.Parse(p[0]) - 1]![int.Parse(p[1]) - 1]!;
            s["road"] = true;
            // roadType is the index in this list, so NS is 0, EW 1 and SW 5. A name that is not in
            // the list gives -1.
            s["roadType"] = Array.IndexOf(new[] { "NS", "EW", "NE", "NW", "SE", "SW" }, p[2]);
            // Three characters fill parkTile and any other length fills centerParkTile. Each '1'
            // sets House1, House2 and so on to true, so "110" gives true, true, false.
            if (p.Length > 3)
                s[p[3].Length == 3 ? "parkTile" : "centerParkTile"] = new JObject(p[3].Select((h, i) => new JProperty("House" + (i + 1), h == '1')));
        }
    }

    /// <summary>
    /// The scoreBoard holds the boolean mark lists, such as hotelScores and shopScores, that the
    /// tests preset.
    /// </summary>
    static JToken Scores(JObject player) => player["playerBoard"]!["scoreBoard"]!;

    /// <summary>The cells of one row of the board grid a show printed.</summary>
    static string[] Row(string show, int row) => show.Replace("\r", "").Split('\n')
        .SkipWhile(l => !l.StartsWith("board of")).Skip(row).First().Split(' ', StringSplitOptions.RemoveEmptyEntries);

    [Fact]
    public void TakingADieZoomsThenTheDrawnRoadJoinsItsNeighbourScoresAndGetsACar()
    {
        using var host = new HostRun();
        // Dice "3 1 2 6" mean blue 3 and whites 1, 2 and 6. The only board edit is an EW road at
        // row 1, column 2, beside the hotel at 1,1.
        var (output, roller, _) = PlaySetUp(host, (me, _) => Roads(me, "1,2,EW"), "3 1 2 6", "show", "tile 1 1", "show", "draw W E", "wait 5", "show");
        string[] shows = Shows(output);
        // With a white 6 rolled, the turn buttons include five six buttons next to endTurnButton.
        Assert.Contains("buttons: endTurnButton SixButton1 SixButton2 SixButton3 SixButton4 SixButton5\n", shows[0].Replace("\r", ""));
        // Zoomed: nothing lit, no six to choose, only the way back.
        Assert.DoesNotContain("*", shows[1][shows[1].IndexOf("board of", StringComparison.Ordinal)..]);
        Assert.Contains("buttons: unZoomButton\n", shows[1].Replace("\r", ""));
        // The taken white 1 is printed with the player number that took it.
        Assert.Matches(@"white 1\(taken by 00\d\) 2 6", shows[1]);
        // Row 1 now begins with the drawn hotel and the preset shop, both EW.
        Assert.Equal(new[] { "H:EW", "S:EW" }, Row(shows[2], 1)[..2]);
        // With white 1 taken, row 1 lists no die, while rows 2 and 6 keep theirs.
        Assert.Contains("dice in rows: 1: 2:2 3: 4: 5: 6:6", shows[2]);
        Assert.Contains("buttons: endTurnButton EndTurnHighlight ResetTurnButton\n", shows[2].Replace("\r", ""));
        // The tray holds the blue 3 and the taken white 1.
        Assert.Matches(@"tray \d: blue 3, white 1", shows[2]);
        Assert.Matches(@"cars: 1,1 1,2 1,4 ", shows[2]);
        // After "wait 5" no car is still marked as driving.
        Assert.DoesNotContain("(driving)", shows[2]);
        // The hotel and the shop beside it make a road of two: the lowest hotel mark.
        Assert.Contains("score " + roller + ": 2 (hotel 2, shop 0, taxi 0", shows[2]);
    }

    [Fact]
    public void HotelTakesTheHighestFreeMarkItsRoadReaches()
    {
        using var host = new HostRun();
        // With the drawn hotel at 1,1, these four cells make a road of five.
        string[] row1 = { "1,2,EW", "1,3,EW", "1,4,EW", "1,5,EW" };
        var (output, roller, other) = PlaySetUp(host, (me, you) =>
        {
            Roads(me, row1);
            Roads(you, row1);
            // Both boards get the same road, but only the roller's board starts with index 2 of
            // hotelScores taken.
            Scores(me)["hotelScores"]![2] = true;
        }, "3 1 1 4", "tile 1 1", "draw W E", "wait 10", EndTurn, ClosePopup, "tile 1 1", "draw W E", "wait 10", "show");
        // A road of five: the 5 mark, or the 3 below it when the 5 is already taken.
        Assert.Contains("score " + roller + ": 8 (hotel 8,", output);
        // With no mark preset, the other player gets 5 for the same road of five.
        Assert.Contains("score " + other + ": 5 (hotel 5,", output);
    }

    [Fact]
    public void ShopTakesTheNextFreeLowerMarkAndTheFirstFreeShield()
    {
        using var host = new HostRun();
        var (output, roller, other) = PlaySetUp(host, (me, you) =>
        {
            // Drawing at 1,2 closes the gap at 1,2 and joins the roller's row, whose park at 1,4
            // has all three houses.
            Roads(me, "1,1,EW", "1,3,EW", "1,4,EW,111", "1,5,EW");
            Scores(me)["shopScores"]![2] = true;
            Scores(me)["shopFirstScores"]![1] = true;
            // The other player's stroke at 1,5 joins the row-1 park to the column down to the park
            // at 4,5, which has two houses.
            Roads(you, "1,4,EW,111", "2,5,NS", "3,5,NS", "4,5,NS,110");
        }, "3 1 1 4", "tile 1 2", "draw W E", "wait 10", EndTurn, ClosePopup, "tile 1 5", "draw S W", "wait 10", EndTurn, "show");
        // Three houses with the 3 mark taken: the 2 mark, and no shield for the two houses it stands for.
        Assert.Contains("score " + roller + ": 10 (hotel 0, shop 5,", output);
        // Five houses over two parks: the 5 mark; the five-house shield is taken, so the three-house one (3 points).
        Assert.Contains("score " + other + ": 8 (hotel 0, shop 5,", output);
        // SavedGame reads the game as last saved in prefs.
        JObject game = SavedGame(host);
        JToken you = game["players"]!.First(p => (string)p["playerNick"]! == other)!;
        // The other player's board records only the first shield as taken.
        Assert.Equal(new[] { true, false, false, false }, Scores((JObject)you)["shopFirstScores"]!.Select(b => (bool)b));
    }

    [Fact]
    public void ParkTakesItsFirstFreeHouse()
    {
        using var host = new HostRun();
        // The tile at 1,4 is only tapped, with no stroke, and EndTurn then saves the board.
        var (_, roller, _) = PlaySetUp(host, (me, _) => Roads(me, "1,4,EW,010"), "3 1 2 4", "tile 1 4", "wait 5", EndTurn);
        JToken park = SavedGame(host)["players"]!.First(p => (string)p["playerNick"]! == roller)["playerBoard"]!["RowList"]![0]![3]!["parkTile"]!;
        // The park started with only House2 taken, so its first free house is House1.
        Assert.Equal(new[] { true, true, false }, new[] { "House1", "House2", "House3" }.Select(h => (bool)park[h]!));
    }

    [Fact]
    public void RoadJoiningTwoRoutesScoresAllTheirTaxisTogether()
    {
        using var host = new HostRun();
        // The drawn road at 2,4 fills the only gap in row 2. The SW turn at 2,5 leads down column
        // 5 to the NW at 5,5.
        var (output, roller, _) = PlaySetUp(host, (me, _) => Roads(me, "2,1,EW,100", "2,2,EW", "2,3,EW", "2,5,SW", "3,5,NS", "4,5,NS,100", "5,5,NW"),
            "3 2 1 4", "tile 2 4", "draw W E", "wait 10", "show");
        string show = Shows(output)[0];
        // Three taxis on one route, 4 each; the shop reaches the two parks' houses.
        Assert.Contains("label TaxiMultiplier: = 12", show);
        // 14 is shop 2 plus taxi 12, with no hotel.
        Assert.Contains("score " + roller + ": 14 (hotel 0, shop 2, taxi 12,", show);
    }

    [Fact]
    public void WhiteSixOpensAColumnAndBuildsThereForATree()
    {
        using var host = new HostRun();
        // A white 6 lets the player choose a column; SixButton3 lights column 3, where the drawing
        // goes at 5,3.
        string output = Play(host, "3 6 2 4", "show", "tap SixButton3", "show", "tile 5 3", "draw N S", "wait 5", "show", EndTurn);
        string[] shows = Shows(output);
        Assert.Equal(new[] { "T", "S" }, new[] { Row(shows[0], 1)[2], Row(shows[0], 5)[2] });
        // Tapping SixButton3 lights the column's cells, so each one gains "*".
        Assert.Equal(new[] { "T*", "S*" }, new[] { Row(shows[1], 1)[2], Row(shows[1], 5)[2] });
        Assert.Equal("S:NS", Row(shows[2], 5)[2]);
        Assert.Matches(@"white 6\(taken by 00\d\) 2 4", shows[2]);
        // Using the six costs a tree: one is lost, and the trees line marks the first of seven
        // with X.
        Assert.Matches(@"score \w+: 0 \(hotel 0, shop 0, taxi 0, trees lost 1\)", shows[2]);
        Assert.Contains("view: 3D, trees: X o o o o o o", shows[2]);
        JObject game = SavedGame(host);
        // Exactly one player's saved trees have one marked.
        Assert.Single(game["players"]!, p => p["playerBoard"]!["treeData"]!.Count(t => (bool)t["marked"]!) == 1);
    }

    [Fact]
    public void BackingOutOfASixGivesTheTreeBack()
    {
        using var host = new HostRun();
        // UnZoom after the six and the tile backs out of the whole choice.
        string show = Shows(Play(host, "3 6 2 4", "tap SixButton3", "tile 5 3", "click GUIInteractionControl.UnZoom", "show"))[0];
        Assert.Contains("white 6 2 4", show);
        // The pattern spans two lines, so both players' score lines must show no tree lost.
        Assert.Matches(@"score \w+: 0 \(hotel 0, shop 0, taxi 0, trees lost 0\)\n.*trees lost 0\)", show.Replace("\r", ""));
        Assert.Contains("SixButton3", show);
    }

    [Fact]
    public void AnUnlitTileAndAStrokeBackToItsStartingEdgeDoNothing()
    {
        using var host = new HostRun();
        // Whites 1, 2 and 4 light rows 1, 2 and 4 only, so tapping row 3 changes nothing. Then a
        // W-to-W stroke on 1,1 draws nothing and leaves the view zoomed.
        string[] shows = Shows(Play(host, "3 1 2 4", "tile 3 1", "show", "tile 1 1", "draw W W", "show"));
        Assert.Contains("white 1 2 4", shows[0]);
        Assert.Equal("H*", Row(shows[0], 1)[0]);
        Assert.Equal("H", Row(shows[1], 1)[0]);
        Assert.Contains("buttons: unZoomButton", shows[1]);
    }

    [Fact]
    public void BackingOutReturnsTheDieAndResetRestoresTheTurn()
    {
        using var host = new HostRun();
        string output = Play(host, "3 1 2 4", "tile 1 1", "click GUIInteractionControl.UnZoom", "show", "tile 2 2", "draw N S", "wait 5",
            "click GUIInteractionControl.ResetTurn", "show", "tile 1 1", "draw W E", "wait 5", "show");
        string[] shows = Shows(output);
        // The show after UnZoom and the show after ResetTurn must both match the fresh roll.
        foreach (string show in shows[..2])
        {
            Assert.Contains("dice: blue 3 on spot 3, white 1 2 4", show);
            Assert.Contains("dice in rows: 1:1 2:2 3: 4:4", show);
            // With those dice the hotel at 1,1 and the tree at 2,2 are lit.
            Assert.Equal(new[] { "H*", "T*" }, new[] { Row(show, 1)[0], Row(show, 2)[1] });
        }
        // The redraw after ResetTurn lands at 1,1, and the road drawn at 2,2 before the reset is
        // gone.
        Assert.Equal(new[] { "H:EW", "T" }, new[] { Row(shows[2], 1)[0], Row(shows[2], 2)[1] });
    }

    [Fact]
    public void EndingWithoutADieCostsATreeThenTheDicePassAndANewRoundStarts()
    {
        using var host = new HostRun();
        // The first EndTurn is dismissed with no cost. The second is confirmed, which costs a tree
        // and passes the dice to the picker. The picker's EndTurn then starts a new round.
        string output = Play(host, "3 1 2 4", EndTurn, "click GUIInteractionControl.HideTreeWarning", "show",
            EndTurn, "show", "click GUIInteractionControl.HideTreeWarningAndEndTurn", "show",
            ClosePopup, "tile 2 2", "draw N S", "wait 5", EndTurn, "show");
        string[] shows = Shows(output);
        // Hiding the warning ends nothing, so no tree is lost yet.
        Assert.DoesNotContain("treeWarning", shows[0]);
        Assert.Contains("trees lost 0)\n", shows[0].Replace("\r", ""));
        shows = shows[1..];
        // Row 0 is the "board of" line itself, so its third word is the board owner's name
        // followed by a colon.
        string roller = Row(shows[0], 0)[2].TrimEnd(':');
        Assert.Contains("open: treeWarning", shows[0]);
        string other = Row(shows[1], 0)[2].TrimEnd(':');
        Assert.NotEqual(roller, other);
        Assert.Contains("label playerTurnPopUpCurrentTurnLabel: " + other + ": Choose a space to draw", shows[1]);
        Assert.Contains("score " + roller + ": 0 (hotel 0, shop 0, taxi 0, trees lost 1)", shows[1]);
        Assert.Contains("label playerTurnPopUpCurrentTurnLabel: " + other + " to roll", shows[2]);
        Assert.Contains("label PopUpCloseButton: Roll", shows[2]);
        JObject game = SavedGame(host);
        Assert.Equal(2, (int)game["RoundNumber"]!);
        // The next roller is the other player, and the current dice player is the same index.
        Assert.Equal(other, (string)game["players"]![(int)game["playerToRoll"]!]!["playerNick"]!);
        Assert.Equal((int)game["playerToRoll"]!, (int)game["currentDicePlayer"]!);
        // The new round starts unrolled with every white die free again.
        Assert.False((bool)game["diceState"]!["rolled"]!);
        Assert.DoesNotContain(game["diceState"]!["WhiteDice"]!, d => (bool)d["taken"]!);
        // The picker's N-to-S stroke at 2,2 was saved as roadType 0, which is NS in the order
        // Roads uses.
        Assert.Equal(0, (int)game["players"]![(int)game["playerToRoll"]!]!["playerBoard"]!["RowList"]![1]![1]!["roadType"]!);
        // The next start rolls from the random source again.
        string rolled = host.Start("tap StartButton", "click GameListPrefab#1.LoadGame", ClosePopup, "show");
        // The regex only checks the form: the back-reference requires blue to stand on the spot
        // equal to its face.
        Assert.Matches(@"dice: blue ([1-6]) on spot \1, white [1-6] [1-6] [1-6]\n", rolled.Replace("\r", ""));
    }

    [Fact]
    public void EachPlayersBoardCanBeLookedAt()
    {
        using var host = new HostRun();
        // LoadPlayer1 and LoadPlayer2 show the boards in the saved players' order, which the loop
        // below relies on.
        string output = Play(host, "3 1 2 4", "tile 1 1", "draw W E", "wait 5", EndTurn, ClosePopup,
            "click GUIInteractionControl.LoadPlayer1", "show", "click GUIInteractionControl.LoadPlayer2", "show");
        string[] shows = Shows(output);
        JArray players = (JArray)SavedGame(host)["players"]!;
        for (int i = 0; i < 2; i++)
        {
            Assert.Contains("board of " + players[i]["playerNick"], shows[i]);
            Assert.Contains("label ShowingPlayersName: " + players[i]["playerNick"], shows[i]);
        }
        // Only the roller drew on the hotel; only the picker's board has the turn buttons.
        Assert.Equal(new[] { "H", "H:EW" }, shows.Select(s => Row(s, 1)[0]).OrderBy(x => x));
        int picker = (int)SavedGame(host)["currentDicePlayer"]!;
        Assert.Contains("buttons: endTurnButton", shows[picker]);
        // The other board shows an empty button list.
        Assert.Contains("buttons: \n", shows[1 - picker].Replace("\r", ""));
    }

    [Fact]
    public void ViewSwitchIsKeptAndTheFlatViewStillZoomsToDraw()
    {
        using var host = new HostRun();
        // ZoomChange switches to the flat view before drawing.
        string output = Play(host, "3 1 2 4", "click CameraControl.ZoomChange", "tile 1 1", "draw W E", "wait 5", "show");
        // The view is saved as Viewmode 1, and the reload below must restore it.
        Assert.Equal(1, (int)host.PrefsFile["Viewmode"]!);
        Assert.Equal("H:EW", Row(Shows(output)[0], 1)[0]);
        Assert.Contains("view: 2D", Shows(output)[0]);
        Assert.Contains("view: 2D", host.Start("tap StartButton", "click GameListPrefab#1.LoadGame", "show"));
    }

    [Fact]
    public void PickerWithNoFreeTileInTheDiceRowsIsTold()
    {
        using var host = new HostRun();
        // The other player's whole row 1 is roads, and all whites are 1. Once the roller has taken
        // a die, the other player has no free tile in any lit row.
        var (output, _, other) = PlaySetUp(host, (_, you) => Roads(you, "1,1,EW", "1,2,EW", "1,3,EW", "1,4,EW,111", "1,5,EW"),
            "3 1 1 1", "tile 1 1", "draw W E", "wait 5", EndTurn, ClosePopup, "show", "click GUIInteractionControl.HideNoPossibleMovesPopUp", "show");
        string[] shows = Shows(output);
        // After the popup closes, the picker's board is shown with the no-moves popup open.
        Assert.Contains("board of " + other, shows[0]);
        Assert.Contains("open: NoPossibleMovesPopup", shows[0]);
        Assert.DoesNotContain("NoPossibleMovesPopup", shows[1]);
    }

    [Fact]
    public void SettingsMenuSwitchesSoundAndForfeitsBackToTheMenu()
    {
        using var host = new HostRun();
        string output = Play(host, "3 1 2 4", "click GUIInteractionControl.ShowMenu", "show", "click GUIInteractionControl.EnableMusic",
            "click GUIInteractionControl.EnableSFX", "show", "click GUIInteractionControl.HideMenu", "show",
            "click GUIInteractionControl.ShowMenu", "click GUIInteractionControl.ShowConfirmForfeitDialog", "show",
            "click GUIInteractionControl.CancelForfeit", "show", "click GUIInteractionControl.ConfirmForfeit", "tap StartButton", "show");
        string[] shows = Shows(output);
        Assert.Contains("open: settingsMenu", shows[0]);
        // While the settings menu is open, no turn button is shown.
        Assert.Contains("buttons: \n", shows[0].Replace("\r", ""));
        Assert.Contains("MusicButtonSlash", shows[1]);
        Assert.Contains("SFXButtonSlash", shows[1]);
        // The in-game buttons write the same music and sfx prefs as the main menu.
        Assert.Equal((1, 1), ((int)host.PrefsFile["music"]!, (int)host.PrefsFile["sfx"]!));
        Assert.DoesNotContain("settingsMenu", shows[2]);
        Assert.Contains("buttons: endTurnButton", shows[2]);
        Assert.Contains("open: ConfirmForfeitDialog", shows[3]);
        Assert.Contains("open: settingsMenu", shows[4]);
        // Cancelling the forfeit returns to the settings menu, still on the board.
        Assert.Contains("scene: MainBoard", shows[4]);
        Assert.Contains("scene: MainMenu", shows[5]);
        // After the forfeit, the main menu's list row names both players.
        Assert.Contains("row: Ann, Bob", shows[5]);
        Assert.Contains("[analytics] event category=Matchmaking action=GameQuit label=Local", output);
    }
}
