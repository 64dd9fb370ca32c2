// The main menu's jobs: start, news and version, sound, player names, player slots, links.
namespace Game.Tests;

/// <summary>
/// Each test makes a new HostRun, so it gets an empty temporary folder and prefs file of its own. A
/// second Start in the same test reuses that folder and prefs, which is how these tests check what
/// the game keeps between starts.
/// </summary>
public class MenuTests
{
    [Fact]
    public void StartWaitsAtLogoThenReachesGameListAndLocalPlayerMenu()
    {
        using var host = new HostRun();
        // Three shows: one before any tap, one after StartButton, and one after the local play
        // menu opens.
        string output = host.Start("show", "tap StartButton", "show",
            "click MainMenuControl.StartNewGameClicked", "tap LocalPlayButton", "show");
        // The first show, taken before StartButton is tapped, must find the intro held at frame
        // 40.
        Assert.Contains("timeline: intro at frame 40 (paused)", output);
        // Cutting the output at the first "> click" leaves only what came before it, so LastShow
        // returns the second show. That show is the one printed just after StartButton was tapped.
        string list = HostRun.LastShow(output[..output.IndexOf("> click", StringComparison.Ordinal)]);
        Assert.Contains("timeline: intro at frame 110 (ended)", list);
        // The game list reached by the tap carries no player-name label and nothing paused.
        Assert.DoesNotContain("label playerNames", list);
        Assert.DoesNotContain("(paused)", list);
        // On the whole output, LastShow returns the third show, printed after LocalPlayButton.
        string local = HostRun.LastShow(output);
        Assert.Contains("timeline: StartLocalGame", local);
        Assert.Contains("notePad", local);
        Assert.Contains("label Player1Name: Player 1", local);
        // At first only player 1 exists, and AddPlayer2 offers the next slot with "+".
        Assert.Contains("label AddPlayer2: +", local);
    }

    [Fact]
    public void NewsShowsOnceWhenNewerAndOnRequest()
    {
        using var host = new HostRun();
        // The asserts below expect the leading 0005 to be saved as newsversion 5, and the rest to
        // be the shown text.
        File.WriteAllText(Path.Combine(host.Folder, "news.txt"), "0005Hello players");
        File.WriteAllText(Path.Combine(host.Folder, "version.txt"), "2|http://127.0.0.1/get");
        // HostRun copies Settings into the host's environment, so these file URLs make the host
        // read the two local files.
        host.Settings["NEWS_URL"] = "file://" + Path.Combine(host.Folder, "news.txt");
        host.Settings["VERSION_URL"] = "file://" + Path.Combine(host.Folder, "version.txt");
        string first = host.Start("show", "click MainMenuControl.CloseNews", "show");
        Assert.Contains("label news: Hello players", first);
        // Carriage returns are dropped so the check matches whether the host ends lines with CRLF
        // or LF.
        Assert.Contains("\n2\n", first.Replace("\r", ""));
        Assert.Equal(5, (int)host.PrefsFile["newsversion"]!);
        Assert.DoesNotContain("newsPanel", HostRun.LastShow(first));

        // The second start reads the saved newsversion 5, and the file is still 5. The first show
        // must lack the panel; showNews must open it.
        string second = host.Start("show", "click MainMenuControl.showNews", "show");
        Assert.DoesNotContain("newsPanel", HostRun.LastShow(second[..second.IndexOf("> click", StringComparison.Ordinal)]));
        Assert.Contains("newsPanel", HostRun.LastShow(second));
    }

    [Fact]
    public void UnreachableNewsShowsNothingAndMenuWorks()
    {
        using var host = new HostRun();
        // The file does not exist, so fetching the news fails.
        host.Settings["NEWS_URL"] = "file://" + Path.Combine(host.Folder, "missing.txt");
        string output = host.Start("tap StartButton", "show");
        Assert.DoesNotContain("newsPanel", output);
        // The analytics line proves the tap still reached the game list after the failed fetch.
        Assert.Contains("[analytics] screen GameList", output);
    }

    [Fact]
    public void MusicAndSoundSwitchAndAreKeptForTheNextStart()
    {
        using var host = new HostRun();
        // One click each switches music and sound off.
        string output = host.Start("click MainMenuControl.EnableMusic", "click MainMenuControl.EnableSFX", "show", "tap StartButton");
        Assert.Contains("[music] pause", output);
        Assert.Contains("[music] mute", output);
        Assert.Contains("MusicButtonSlash", HostRun.LastShow(output));
        // From the StartButton tap onward, sound is off, so no "[sound]" line may appear.
        Assert.DoesNotContain("[sound]", output[output.IndexOf("> tap StartButton", StringComparison.Ordinal)..]);
        Assert.Equal(1, (int)host.PrefsFile["music"]!);
        Assert.Equal(1, (int)host.PrefsFile["sfx"]!);

        // The prefs still hold music 1, so this start mutes before the click. The click then
        // unmutes and saves 2: the setting alternates 1 (off) and 2 (on).
        string again = host.Start("click MainMenuControl.EnableMusic", "tap StartButton");
        Assert.Contains("[music] mute", again[..again.IndexOf("> click", StringComparison.Ordinal)]);
        Assert.Contains("[music] unmute", again[again.IndexOf("> click", StringComparison.Ordinal)..]);
        Assert.Equal(2, (int)host.PrefsFile["music"]!);
        // sfx is still 1 from the first start, so no sound plays at any point in this run.
        Assert.DoesNotContain("[sound]", again);
    }

    /// <summary>
    /// The first command of the tests below: a tap that leaves the paused intro, as in the first
    /// test.
    /// </summary>
    const string ToLocalMenu = "tap StartButton";

    [Fact]
    public void PlayerNameIsAskedShownAndKept()
    {
        using var host = new HostRun();
        // A cancelled prompt leaves its slot as it was: the next name goes to the slot tapped next only.
        string output = host.Start(ToLocalMenu, "click MainMenuControl.StartNewGameClicked", "tap LocalPlayButton",
            "tap AddPlayer2", "tap Player2Name", "cancel", "tap Player1Name", "answer Alice", "show");
        // The prompt shows the slot's current name in parentheses as its default.
        Assert.Contains("[prompt] Name: Enter Player Name: (Player 1) [Ok] [Cancel]", output);
        Assert.Contains("label Player1Name: Alice", HostRun.LastShow(output));
        Assert.Contains("label Player2Name: Player 2", HostRun.LastShow(output));
        // The cancelled prompt wrote nothing, so prefs have no Player2Name key at all.
        Assert.Null(host.PrefsFile["Player2Name"]);
        // A fresh start in the same folder reads the answered name back from prefs.
        Assert.Contains("label Player1Name: Alice", host.Start("show"));
    }

    [Fact]
    public void PlayerSlotsAreAddedInOrderAndRemoved()
    {
        using var host = new HostRun();
        string output = host.Start(ToLocalMenu, "click MainMenuControl.StartNewGameClicked", "tap LocalPlayButton",
            "tap AddPlayer2", "show", "tap AddPlayer3", "tap AddPlayer4", "tap AddPlayer5", "tap AddPlayer6", "show", "tap AddPlayer2", "show");
        // Cutting the output before "tap AddPlayer3" makes LastShow return the show taken right
        // after slot 2 was added.
        string added = HostRun.LastShow(output[..output.IndexOf("> tap AddPlayer3", StringComparison.Ordinal)]);
        Assert.Contains("label Player2Name: Player 2", added);
        // An added slot's button turns to "-" and only the next slot's "+" appears; AddPlayer4
        // stays hidden.
        Assert.Contains("label AddPlayer2: -", added);
        Assert.Contains("label AddPlayer3: +", added);
        Assert.DoesNotContain("AddPlayer4", added);
        // LastIndexOf finds the second "tap AddPlayer2", so this cut ends after all six slots were
        // added.
        string six = HostRun.LastShow(output[..output.LastIndexOf("> tap AddPlayer2", StringComparison.Ordinal)]);
        Assert.Contains("label Player6Name: Player 6", six);
        string removed = HostRun.LastShow(output);
        // Tapping AddPlayer2 again, now "-", removes slot 2, while slot 3 keeps its label "Player
        // 3".
        Assert.DoesNotContain("Player2Name", removed);
        Assert.Contains("label AddPlayer2: +", removed);
        Assert.Contains("label Player3Name: Player 3", removed);
    }

    [Fact]
    public void LinksOpenTheWebViewAndMultiplayerIsHidden()
    {
        using var host = new HostRun();
        string output = host.Start(ToLocalMenu, "click MainMenuControl.LoadFb", "click MainMenuControl.LoadTwitter",
            "click MainMenuControl.LoadSoldarioGames", "click MainMenuControl.OpenAppStore", "tap MultiPlayerButton");
        Assert.Contains("[web] http://www.facebook.com/examplestudio", output);
        Assert.Contains("[web] https://twitter.com/ExampleStudio", output);
        Assert.Contains("[web] http://www.studio.example", output);
        // The host reports that no MultiPlayerButton is on screen, which is how the test shows the
        // button is hidden.
        Assert.Contains("[host] nothing named MultiPlayerButton is on screen", output);

        string version = Path.Combine(host.Folder, "version.txt");
        host.Settings["VERSION_URL"] = "file://" + version;
        // The asserts expect 5 in this file to count as newer and 1 not to.
        File.WriteAllText(version, "5|http://127.0.0.1/app");
        // This start reuses the folder, so the version setting above is in effect from here on.
        string newer = host.Start(ToLocalMenu, "show", "click MainMenuControl.OpenAppStore", "show");
        Assert.Contains("NewVersion", HostRun.Shows(newer)[0]);
        Assert.Contains("[web] http://127.0.0.1/app", newer);
        // After OpenAppStore follows the file's URL, the NewVersion notice is gone.
        Assert.DoesNotContain("NewVersion", HostRun.LastShow(newer));
        File.WriteAllText(version, "1|http://127.0.0.1/app");
        // On a third start the file's version is 1, so no notice appears.
        Assert.DoesNotContain("NewVersion", host.Start(ToLocalMenu, "show"));
    }
}
