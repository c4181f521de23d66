// From the start: leaderboard, locations window, tournament, ads, saves; then
// the rules they rest on (the score list's order and own-score check, SaveSystem's format,
// transliteration).
using System;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
    // Runs the commands with the game's log captured, and returns that log.
    string Logged(params string[] commands)
    {
        // Saves the real console writer so the finally block can put it back. Without the finally,
        // a failing command would leave the game logging into this writer for the rest of the
        // test.
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        Engine.LogToConsole = true;
        try { Do(commands); }
        finally { Engine.LogToConsole = false; Console.SetOut(old); }
        return log.ToString();
    }

    // The Facebook stand-in's board file in this test's data folder.
    void Board(string lines) => File.WriteAllText(Path.Combine(Data, "facebook-scores.txt"), lines);

    /// <summary>
    /// Each part is searched for starting one character after the previous match's start, not after
    /// its end, so a later part may overlap an earlier one. A missing part gives -1, which is never
    /// greater than at, so the assertion fails.
    /// </summary>
    static void InOrder(string text, params string[] parts)
    {
        int at = -1;
        foreach (var p in parts)
        {
            int i = text.IndexOf(p, at + 1, StringComparison.Ordinal);
            Assert.True(i > at, "\"" + p + "\" not after the earlier parts in:\n" + text);
            at = i;
        }
    }

    [Fact]
    public void LeaderboardListsFriendsSortedAndTransliteratedInTopAndResults()
    {
        Boot();
        // Board rows are id, name and score separated by tabs. The rows are deliberately out of
        // score order, so the sorted output proves the sort.
        Board("2\tАнна\t90\n3\tЩука\t5000\n");
        // Opens the top, logs in, goes back and reopens it, so the second view is drawn with the
        // friends loaded and without the login button.
        Do("wait 3", "click btn_top", "wait 1", "click btn_top_login", "wait 2", "click btn_top_back", "wait 1", "click btn_top", "wait 1");
        string top = Do("show");
        Assert.DoesNotContain("btn_top_login", top);
        InOrder(top, "[Top]", "place: 1", "name: Schuka", "score: 5000", "place: 2", "name: Anna", "score: 90");

        Do("click btn_top_back", "wait 1", "click btn_play", "wait 40");
        string results = Do("show");
        Assert.Contains("state: YOUR_RESULTS", results);
        int score = MainPlayerParameters.Instance.CurrentScore;
        // This range keeps the player's row strictly between the two friends (5000 and 90). Any
        // other score would shift the places the next check expects.
        Assert.InRange(score, 91, 4999);
        InOrder(results, "[Results]", "name: Schuka", "place: 2", "name: Player", "score: " + score, "place: 3", "name: Anna");
    }

    [Fact]
    public void OwnServerScoreRaisesTheBestScoreAndALowerOneIsPostedAgain()
    {
        Boot();
        // A row with the player's own id stands for the server's copy of their score. 900 is
        // higher than any local best, so it is taken as the best score.
        Board(FacebookCombo.UserId + "\tPlayer\t900\n");
        Do("wait 3", "click btn_top", "wait 1", "click btn_top_login", "wait 2", "click btn_top_back", "wait 1");
        Assert.Contains("best_score: 900", Do("show"));

        Board(FacebookCombo.UserId + "\tPlayer\t10\n");
        // After the board drops to 10, reopening the top still shows 900 for the player, so the
        // lower server score does not replace the local best.
        Do("click btn_top", "wait 1", "click btn_top_back", "wait 1", "click btn_top", "wait 1");
        InOrder(Do("show"), "[Top]", "name: Player", "score: 900");
    }

    [Fact]
    public void TransliterationMapsCyrillicLetterByLetter()
    {
        Assert.Equal("Schuka 1", Transliter.GetTranslit("Щука 1"));
        Assert.Equal("Yozhik Shishkin", Transliter.GetTranslit("Ёжик Шишкин"));
        // Both letters map to "j", so the output has one letter per input letter.
        Assert.Equal("jj", Transliter.GetTranslit("ъй"));
        Assert.Equal("Mike", Transliter.GetTranslit("Mike"));
        Assert.Equal("", Transliter.GetTranslit(""));
    }

    [Fact]
    public void LocationsWindowSelectsTheSavedLocation()
    {
        Boot();
        string screen = Do("wait 3", "click btn_locations", "wait 1", "show");
        Assert.Contains("check: selected", screen);
        // The selected cell shows its check mark instead of its select button.
        Assert.DoesNotContain("btn_location_00_00", screen);

        // A saved index with no cell leaves every cell unselected.
        Do("quit");
        // Writes the raw save in SaveSystem's "key:value " form, with a trailing space, before the
        // next boot reads it.
        PlayerPrefs.SetString("savedata", "openLocId:3 ");
        Boot();
        screen = Do("wait 3", "click btn_locations", "wait 1", "show");
        Assert.Contains("btn_location_00_00: Select", screen);
        Assert.DoesNotContain("check: selected", screen);
    }

    [Fact]
    public void TournamentRunsTheSeededSetsWithTheOtherPlayerAndReportsTheScore()
    {
        Boot();
        Do("wait 3");
        uint seed = 0;
        // Subscribed before the click so the seed is captured when the tournament starts.
        Nextpeer.DidTournamentStartWithDetails += d => seed = d.TournamentRandomSeed;
        Do("click btn_tournament", "wait 2");
        Assert.Contains("state: GAME", Do("show"));

        var om = ObtacleManager.Instance;
        // Set i is (seed >> i) % Sets.Count. For example, seed 6 with 4 sets gives 2, 3, 1, 0 for
        // the first four.
        var expected = Enumerable.Range(0, 20).Select(i => (int)((seed >> i) % (uint)om.Sets.Count)).ToList();
        Assert.Equal(expected, om.PregenerateSets);
        // Unity's Instantiate appends "(Clone)" to the copied object's name, so the placed sets
        // are matched by name.
        Assert.Equal(om.Sets[expected[0]].name + "(Clone)", om.UsingSets[0].name);
        Assert.Equal(om.Sets[expected[1]].name + "(Clone)", om.UsingSets[1].name);

        var other = NextPeerPlayersController.Instance.Player;
        Assert.NotNull(other);
        Vector3 me = MainPlayer.Instance.transform.position;
        // The other player must be ahead of the main player (z above 5) and within 12 units of
        // them.
        Assert.True(other.transform.position.z > 5 && Vector3.Distance(other.transform.position, me) < 12);

        string log = Logged("wait 45");
        Assert.Contains("Nextpeer: tournament over, score " + MainPlayerParameters.Instance.CurrentScore, log);
        Assert.Contains("state: MAIN_MENU", Do("show"));
        Assert.False(Nextpeer.IsCurrentlyInTournament());
        // Uses == rather than Assert.Null because Unity's overloaded equality reports a destroyed
        // object as null while the reference is still set.
        Assert.True(NextPeerPlayersController.Instance.Player == null);
    }

    [Fact]
    public void AdsChainAtStartAlternateAfterResultsAndBackShowsMoreAppsFirst()
    {
        Boot();
        // At start the AdBuddiz ad comes first, then the Chartboost interstitial.
        InOrder(Logged("wait 3"), "AdBuddiz: ad shown", "Chartboost: interstitial shown");

        // The first Escape on the menu only shows more apps. The second one opens the quit dialog.
        Assert.Contains("Chartboost: more apps shown", Logged("key Escape", "wait 1"));
        Assert.Contains("state: MAIN_MENU", Do("show"));
        Do("key Escape", "wait 1");
        Assert.Contains("state: QUIT", Do("show"));
        Do("click btn_quit_no", "wait 1");

        // After each finished run the interstitial alternates: Chartboost, then AdBuddiz, then
        // Chartboost again.
        string first = Logged("click btn_play", "wait 40");
        Assert.Contains("Chartboost: interstitial shown", first);
        Assert.DoesNotContain("AdBuddiz: ad shown", first);
        string second = Logged("click btn_restart", "wait 40");
        Assert.Contains("AdBuddiz: ad shown", second);
        Assert.DoesNotContain("Chartboost: interstitial shown", second);
        Assert.Contains("Chartboost: interstitial shown", Logged("click btn_restart", "wait 40"));
    }

    [Fact]
    public void ProgressComesBackOnTheNextStart()
    {
        Boot();
        // Billing answers paid, so the coin pack actually adds its coins.
        IAP.SetPaidForTest(true);
        Do("wait 3", "click btn_shop", "wait 1", "click btn_tab_coins", "click btn_buy_7500_coins", "click btn_shop_back", "wait 1");
        Do("click btn_customize", "wait 1", "click btn_buy_hat_ARMY", "click btn_customize_back", "wait 1");
        Do("click btn_settings", "wait 1", "click btn_sound", "click btn_settings_back", "wait 1");
        // Six skipped missions: 120 experience, the multiplier up once.
        Do("click btn_play", "wait 2", "click btn_pause", "wait 1", "click btn_skip1", "click btn_skip2", "click btn_skip1",
           "click btn_skip2", "click btn_skip1", "click btn_skip2", "click btn_resume", "wait 40", "click btn_results_menu", "wait 3");
        var p = MainPlayerParameters.Instance;
        // A tuple snapshot; after the restart Assert.Equal compares it element by element.
        var before = (p.Money, p.Crystal, p.BestScore, p.Expiriens, p.ScoreMultiplier);
        var missions = p.Missions.Select(m => m.name).ToArray();
        // Name plus progress in one string, so both the order and each mission's progress must
        // survive the restart.
        var progress = MissionManager.Instance.Missions.Select(m => m.name + m.Progress).ToArray();
        Assert.Equal(2700, p.Money);
        Assert.True(p.BestScore > 0 && p.Expiriens == 20 && p.ScoreMultiplier == 2);
        Assert.Contains(MissionManager.Instance.Missions, m => m.Progress > 0);

        // Restart rebuilds the game from the saved PlayerPrefs, so everything checked below comes
        // from the save.
        Restart();
        string screen = Do("wait 3", "show");
        p = MainPlayerParameters.Instance;
        Assert.Equal(before, (p.Money, p.Crystal, p.BestScore, p.Expiriens, p.ScoreMultiplier));
        Assert.Equal(missions, p.Missions.Select(m => m.name).ToArray());
        Assert.Equal(progress, MissionManager.Instance.Missions.Select(m => m.name + m.Progress).ToArray());
        Assert.Contains("best_score: " + before.BestScore, screen);
        Assert.Contains("money: 2700", screen);
        Assert.Equal(MainPlayerParameters.EHats.ARMY, p.ActiveHat);
        Assert.True(p.HavingHats[(int)MainPlayerParameters.EHats.ARMY]);
        // The sound switched off in settings is restored as a disabled sound controller.
        Assert.False(SoundController.Instance.enabled);
    }

    [Fact]
    public void SaveSystemKeepsKeyValuePairsAndDropsWhatItsFormatCannotHold()
    {
        Boot();
        SaveSystem.Set("count", 7);
        SaveSystem.Set("ratio", 2.5f);
        SaveSystem.Set("name", "two words");
        SaveSystem.Set("time", "12:30");
        SaveSystem.Save();
        // Checked before the restart: each pair is written as key, colon, value and a trailing
        // space.
        string saved = PlayerPrefs.GetString("savedata");
        Assert.Contains("count:7 ", saved);
        Assert.Contains("ratio:2.5 ", saved);

        // Reads happen after the restart, so values come back only through the saved string. That
        // is why a value containing a space or a colon loses data.
        Restart();
        Assert.Equal(7, SaveSystem.Get("count", 0));
        Assert.Equal(2.5f, SaveSystem.Get("ratio", 0f));
        Assert.Equal(2, SaveSystem.Get("ratio", 0));       // read as an int: truncated
        Assert.Equal("none", SaveSystem.Get("time", "none")); // "time:12:30" is not key:value
        Assert.Equal("two", SaveSystem.Get("name", "none")); // cut at the space
        Assert.Equal("x", SaveSystem.Get("missing", "x"));
        SaveSystem.Save();
        Assert.Contains("missing:x ", PlayerPrefs.GetString("savedata")); // a default read is kept
    }
}
