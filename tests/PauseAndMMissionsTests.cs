// Pause, countdown and the quit prompt, and the three MBaseMission missions, through the start.
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseAndMMissionsTests : GameTest
{
    // Saves of an earlier start: the mission slots as "persona,name,value", and experience.
    void Saved(string goal, string mission1, string mission2, float exp = 0f)
    {
        // The data path is set before any prefs are written so that they land in this test's
        // folder, where the following Boot reads them; Saved must therefore be called before Boot.
        Engine.PersistentDataPath = Data;
        PlayerPrefs.SetString("00_00_goals", goal);
        PlayerPrefs.SetString("00_00_mission_1", mission1);
        PlayerPrefs.SetString("00_00_mission_2", mission2);
        PlayerPrefs.SetFloat("exp", exp);
    }

    static MBaseMission[] Slots => MainPlayerParameters.Instance.Missions;
    /// <summary>
    /// Uses the same "persona,name,value" layout that Saved writes, so saved and live slots can be
    /// compared as strings.
    /// </summary>
    static string Slot(int i) => Slots[i].Persona + "," + Slots[i].name + "," + Slots[i].Value;

    [Fact]
    public void PauseStopsRunResumeCountsDownAndQuitPromptAnswers()
    {
        Boot();
        Do("wait 3", "click btn_play", "wait 2", "click btn_pause");
        Assert.Contains("state: PAUSE", Do("show"));
        float z = MainPlayer.Instance.transform.position.z;
        Do("wait 1");
        // While paused, a full second of waiting leaves the player's z unchanged.
        Assert.Equal(z, MainPlayer.Instance.transform.position.z);

        Do("click btn_resume");
        Assert.Contains("count: 3", Do("show"));
        Assert.Contains("count: 2", Do("wait 1.05", "show"));
        Assert.Contains("count: 1", Do("wait 1", "show"));
        // The countdown steps 3, 2, 1 with the player still held at the paused z.
        Assert.Equal(z, MainPlayer.Instance.transform.position.z);
        string go = Do("wait 1", "show");
        Assert.Contains("state: GAME", go);
        Assert.Contains("count: GO!", go);
        // One second after "GO!" the countdown label is gone and the player has moved more than 5
        // units.
        string running = Do("wait 1", "show");
        Assert.DoesNotContain("Counting", running);
        Assert.True(MainPlayer.Instance.transform.position.z > z + 5);

        Assert.Contains("state: QUIT", Do("key Escape", "show"));
        // Answering "no" to the quit prompt during a run goes back to the countdown, not straight
        // to the game; after 4 s the game is running again.
        Assert.Contains("state: COUNTING", Do("click btn_quit_no", "show"));
        Assert.Contains("state: GAME", Do("wait 4", "show"));
        Do("key Escape", "click btn_quit_yes", "wait 0.5");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void BackInMenuShowsMoreAppsFirstAndEscapeInCountdownAsksToo()
    {
        Boot();
        // The first Escape in the menu leaves the state at MAIN_MENU; only the second one opens
        // the quit prompt.
        Do("wait 3", "key Escape", "wait 0.5");
        Assert.Contains("state: MAIN_MENU", Do("show"));
        Assert.Contains("state: QUIT", Do("key Escape", "wait 0.5", "show"));
        Assert.Contains("state: MAIN_MENU", Do("click btn_quit_no", "wait 0.5", "show"));
        // Answering "no" returns time scale to 1.
        Assert.Equal(1f, Time.timeScale);

        // A tap outside the GUI leaves the wardrobe.
        Assert.Contains("state: CUSTOMIZE", Do("click btn_customize", "wait 1", "show"));
        Assert.Contains("state: MAIN_MENU", Do("tap 5 5", "wait 1", "show"));

        // Back during the countdown asks; "no" starts the countdown again.
        Do("click btn_play", "wait 2", "click btn_pause", "click btn_resume", "wait 1.5");
        Assert.Contains("state: QUIT", Do("key Escape", "show"));
        string again = Do("click btn_quit_no", "show");
        Assert.Contains("state: COUNTING", again);
        // Answering "no" during a countdown starts the count again from 3.
        Assert.Contains("count: 3", again);
        Assert.Contains("state: GAME", Do("wait 4", "show"));
    }

    [Fact]
    public void MissionCompletesInRunRewardsRefillsNotifiesSkipsAndComesBack()
    {
        // Slot 2 is saved at 498 of its meters, so one second of running completes it, starting
        // from 80 experience.
        Saved("Sailor,UseJump,0", "Fisher,UseSlide,0", "Captain,SpendMeters,498", 80f);
        Boot();
        Do("wait 3", "click btn_play", "wait 1");
        var p = MainPlayerParameters.Instance;
        // The expected state after that completion: 11 crystals, multiplier 2 and experience back
        // at 0.
        Assert.Equal(11, p.Crystal);
        Assert.Equal(2, p.ScoreMultiplier);
        Assert.Equal(0f, p.Expiriens);
        // The freed slot is refilled from a persona that neither of the other two slots holds.
        Assert.NotEqual("Captain,SpendMeters", Slots[2].Persona + "," + Slots[2].name);
        Assert.DoesNotContain(Slots[2].Persona, new[] { "Sailor", "Fisher" });
        var note = MMissionNotificator.Instance.Missions;
        Assert.Contains(note, m => m.IsComplete && m.DescriptionKey == "m_spend_meters");
        // The notifier lists the completed mission, and the slot's new mission comes last.
        Assert.Same(Slots[2], note.Last());

        string pause = Do("click btn_pause", "wait 0.2", "show");
        foreach (var m in Slots) Assert.Contains("text: " + m.Localize(), pause);
        Assert.Contains("multiplier: x2", pause);
        Assert.Contains("experience_text: 0%", pause);
        string before = Slot(2);
        string skipped = Do("click btn_skip2", "show");
        // Skipping raises experience to 20% and replaces the slot's mission without changing
        // crystals.
        Assert.Contains("experience_text: 20%", skipped);
        Assert.Contains("text: " + Slots[2].Localize(), skipped);
        Assert.NotEqual(before, Slot(2));
        Assert.Equal(11, p.Crystal);

        string[] slots = { Slot(0), Slot(1), Slot(2) };
        Restart();
        // A second start on the same folder restores all three slots exactly as they were.
        Assert.Equal(slots, new[] { Slot(0), Slot(1), Slot(2) });
    }

    [Fact]
    public void SpendMetersCountsEveryWholeMetreRun()
    {
        Saved("Sailor,UseJump,0", "Fisher,UseSlide,0", "Captain,SpendMeters,0");
        Boot();
        Do("wait 3", "click btn_play", "wait 5");
        int metres = (int)MainPlayer.Instance.transform.position.z;
        // The reported value trails the whole metres by at most 3.
        Assert.InRange(Slots[2].Value, metres - 3, metres); // the last 0.1 s is not reported yet
    }

    [Fact]
    public void SkippedMissionStopsCounting()
    {
        // The skipped spend mission must not complete later in the shop for a second reward.
        Saved("Sailor,UseJump,0", "Captain,SpendMoney,0", "Fisher,UseSlide,0");
        Boot();
        Do("wait 3", "click btn_play", "wait 1", "click btn_pause", "click btn_skip1");
        Assert.NotEqual("SpendMoney", Slots[1].name);
        Do("click btn_pause_menu", "wait 2", "click btn_shop", "wait 1", "click btn_buy_magnet", "wait 0.5");
        // The magnet is bought, yet experience stays at the 20 from the skip, so the skipped spend
        // mission paid no reward.
        Assert.Equal(1, MainPlayerParameters.Instance.Boosters[0].Level);
        Assert.Equal(10, MainPlayerParameters.Instance.Crystal);
        Assert.Equal(20f, MainPlayerParameters.Instance.Expiriens);
    }

    [Fact]
    public void PersonaListResetsWhenAllItsMissionsAreUsed()
    {
        Boot();
        // Boot comes first because only then are the mission assets loadable; quitting before the
        // saves are written keeps the second Boot reading them fresh.
        var captain = Resources.LoadAll<MBaseMission>("Missions/Captain").Select(m => m.name).ToList();
        Do("quit");
        Saved("Sailor,UseJump,0", "Captain,UseRise,0", "Fisher,UseSlide,0");
        // Marks every Captain mission except UseRise as complete, 11 names in all.
        PlayerPrefs.SetString("Complete_00_00_Captain", string.Join(",", captain.Where(n => n != "UseRise")));
        Boot(seed: 3); // the freed slot draws Diver, so a missing reset fails here rather than hangs
        Assert.Equal(11, MMissionsManager.Instance.CompleteMissions["Captain"].Count);
        Do("wait 3", "click btn_play", "wait 1", "click btn_pause", "click btn_skip1");
        // Skipping the slot that holds UseRise leaves no Captain mission unused, so the completed
        // list is emptied.
        Assert.Empty(MMissionsManager.Instance.CompleteMissions["Captain"]);
        Assert.DoesNotContain(Slots[1].Persona, new[] { "Sailor", "Fisher" });
    }

    [Fact]
    public void SavedSlotParsesOrIsRefilledFromAnotherPersona()
    {
        // A good slot keeps its progress; an unknown name or a short entry gets a fresh mission
        // from a persona no other slot holds; all three are saved back.
        Saved("Diver,UseJump,3", "Sailor,NoSuchMission,0", "broken");
        Boot(seed: 2); // with this seed a draw that ignored the held personas would repeat one
        // The valid slot keeps both its mission and its progress of 3.
        Assert.Equal("Diver,UseJump,3", Slot(0));
        var personas = Slots.Select(m => m.Persona).ToArray();
        Assert.Equal(3, personas.Distinct().Count());
        // The refilled slots are written back to the prefs in the same layout.
        Assert.Equal(Slot(1), PlayerPrefs.GetString("00_00_mission_1"));
        Assert.Equal(Slot(2), PlayerPrefs.GetString("00_00_mission_2"));
    }
}
