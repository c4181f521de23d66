/*
 * Drives the game through the host's commands to check missions. A start is seeded with chosen
 * missions in its slots, runs are played in half-second steps until a condition holds, and the
 * Missions window, progress cards and saved data are read back. Created turns null once a mission
 * completes, and several waits rely on that.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The Missions window and the AbstractMission system (MissionManager, MissionController).
public class MissionsWindowTests : GameTest
{
    // Plays on in half seconds (a new run from the results when one ends) until done holds.
    void PlayUntil(Func<bool> done, bool restartRuns = true)
    {
        // At most 240 steps, which is 120 s of game time when no run is restarted; on running out,
        // the failure shows the screen.
        for (int i = 0; i < 240; i++)
        {
            if (done()) return;
            // With restartRuns off, a finished run stays on the results screen, so a condition
            // checked within one run is not lost to a new run.
            bool over = restartRuns && WindowsController.Instance.State == ScreenState.YOUR_RESULTS;
            Do(over ? new[] { "click btn_restart", "wait 2" } : new[] { "wait 0.5" });
        }
        Assert.Fail("still not done: " + Do("show"));
    }

    // A start whose earlier start left these missions in its slots, as MissionController saves them.
    void StartWithMissions(int seed, string goal, string first, string second)
    {
        Boot(seed);
        // The slot keys are set between the quit and the second boot, so that boot reads them as
        // the earlier start's save; "00_00" is the location prefix the mission keys carry.
        Do("quit");
        PlayerPrefs.SetString("00_00_slotGoal", goal);
        PlayerPrefs.SetString("00_00_slot0", first);
        PlayerPrefs.SetString("00_00_slot1", second);
        Boot(seed);
        Do("wait 3");
    }

    /// <summary>
    /// Null once the mission is completed, which PlayUntil conditions wait on.
    /// </summary>
    static AbstractMission Created(string name) => MissionManager.Instance.GetCreatedMission(name);

    /// <summary>
    /// Fill of the goal's cell in the Missions window, looked up by the location-prefixed mission
    /// name.
    /// </summary>
    static float GoalFill(string mission)
    {
        var w = (MissionsWindow)WindowsController.Instance.GetWindow("Missions");
        return w.FindGoalCell("00_00" + mission).GetComponent<GuiMissionCell>().progressSprite.fillAmount;
    }

    /// <summary>
    /// Lists the missions, then plays a start seeded with three missions until one completes with
    /// its card, and checks the next mission and the goal's fill.
    /// </summary>
    [Fact]
    public void WindowListsMissionsAndRunningCompletesOneWithCardAndNextMission()
    {
        Boot();
        string first = Do("wait 3", "click btn_missions", "wait 1", "show");
        Assert.Equal(3, MissionManager.Instance.MissionCount);
        foreach (var m in MissionManager.Instance.Missions)
            Assert.Contains((m.isGoal ? "goal_name: " : "Name: ") + m.Localize, first);

        StartWithMissions(1, "GoalRun1000", "RunNoBonus300", "Glide5");
        string window = Do("click btn_missions", "wait 1", "show");
        Assert.Contains("goal_name: Run 1000 metres in this location", window);
        Assert.Contains("Name: Run 300 metres without picking up a booster", window);
        Assert.Contains("Name: Slide under 5 bars", window);

        Do("click btn_missions_back", "wait 1", "click btn_play", "wait 5");
        // After 5 s of running, the progress toward 300 metres lies between 0.1 and 0.3, about 30
        // to 90 metres.
        Assert.InRange(Created("RunNoBonus300").Progress, 0.1f, 0.3f);
        PlayUntil(() => Created("RunNoBonus300") == null);
        Assert.Contains("Text: Mission complete", Do("show"));
        // A completed mission is saved as progress 1 under its location-prefixed key.
        Assert.Equal(1f, SaveSystem.Get("00_00RunNoBonus300", 0f));
        var next = MissionManager.Instance.Missions.Single(m => m.personName == "Sailor");
        Assert.True(next.enabled);
        // The Sailor's next mission is enabled during this run, so its card message shows without
        // a new run.
        PlayUntil(() => Do("show").Contains("message: " + next.Localize), false);

        PlayUntil(() => WindowsController.Instance.State == ScreenState.YOUR_RESULTS, false);
        float goal = Created("GoalRun1000").Progress;
        string after = Do("click btn_results_menu", "wait 3", "click btn_missions", "wait 1", "show");
        Assert.Contains("Name: " + next.Localize, after);
        Assert.DoesNotContain("Run 300 metres", after);
        // More than 300 m were run for RunNoBonus300, so the 1000 m goal is past 0.3; the window's
        // fill matches it to 4 places.
        Assert.True(goal > 0.3f);
        Assert.Equal(goal, GoalFill("GoalRun1000"), 4);
    }

    // Skip completes a mission quietly (no card) and brings the person's next one, idle until the
    // run; an obstacle hit counts for the collision mission; progress and the created missions come
    // back on the next start, and a completed mission is not offered again.
    [Fact]
    public void SkipCollisionAndSavedProgressComeBackOnNextStart()
    {
        StartWithMissions(1, "GoalRun1000", "RunNoBonus300", "Collide3");
        string window = Do("click btn_missions", "wait 1", "click ibtn_skip", "wait 1", "show");
        Assert.Null(Created("RunNoBonus300"));
        Assert.DoesNotContain("Run 300 metres", window);
        var next = MissionManager.Instance.Missions.Single(m => m.personName == "Sailor");
        Assert.False(next.enabled);
        Assert.Contains("Name: " + next.Localize, window);
        Assert.Equal(0, GuiMissionProgressController.Instance.transform.childCount);

        Do("click btn_missions_back", "wait 1", "click btn_play");
        PlayUntil(() => WindowsController.Instance.State == ScreenState.RESPAWN, false);
        float hits = Created("Collide3").Progress, goal = Created("GoalRun1000").Progress;
        // At least one hit out of Collide3's three.
        Assert.True(hits >= 1f / 3f);

        Restart(1);
        Assert.Contains("00_00GoalRun1000:" + goal, PlayerPrefs.GetString("savedata", ""));
        Do("wait 3", "click btn_missions", "wait 1");
        Assert.Equal(new[] { "Collide3", "GoalRun1000", next.name }.OrderBy(n => n), MissionManager.Instance.Missions.Select(m => m.name).OrderBy(n => n));
        Assert.Equal(hits, Created("Collide3").Progress, 4);
        Assert.Equal(goal, GoalFill("GoalRun1000"), 4);
        Assert.True(MissionManager.Instance.IsMissionCompleted("00_00", "RunNoBonus300"));
    }

    // Coins count for the money goal, no mission counts once the run is over, and a respawn in the
    // next run counts for Rise3.
    [Fact]
    public void RunEventsCountForTheirMissionsOnlyDuringTheRun()
    {
        StartWithMissions(1, "GoalMoney300", "JumpOver5", "Rise3");
        Do("click btn_play");
        PlayUntil(() => WindowsController.Instance.State == ScreenState.YOUR_RESULTS, false);
        int coins = MainPlayerParameters.Instance.CollectedMoney;
        Assert.True(coins > 0);
        // Progress is coins over the goal's 300; for example, 60 coins give 0.2.
        Assert.Equal(coins / 300f, Created("GoalMoney300").Progress, 4);

        float[] before = MissionManager.Instance.Missions.Select(m => m.Progress).ToArray();
        Do("click btn_results_menu", "wait 5");
        Assert.All(MissionManager.Instance.Missions, m => Assert.False(m.enabled));
        // Five seconds in the menu leave every progress as it was.
        Assert.Equal(before, MissionManager.Instance.Missions.Select(m => m.Progress).ToArray());

        Do("click btn_play");
        // Clicks respawn each half second until it answers "clicked", at the first death; that one
        // respawn is one of Rise3's three.
        PlayUntil(() => Do("click btn_respawn").StartsWith("clicked"), false);
        Assert.Equal(1f / 3f, Created("Rise3").Progress, 4);
    }

    /// <summary>
    /// Cards still in the column when a run starts are destroyed, and the next cards take indexes
    /// from 0 again.
    /// </summary>
    [Fact]
    public void CardsClearedAtRunStartAreDestroyedAndLeaveTheNewCardsTheirSlots()
    {
        Boot();
        Do("wait 3");
        var column = GuiMissionProgressController.Instance;
        var progress = column.AddMissionProgress("A", "a");
        var complete = column.AddCompleteMission("B", "b");
        Do("wait 3"); // the completed card hides after 2.8 s, sliding out for 0.4 s
        Do("click btn_play");
        var fresh = column.AddCompleteMission("C", "c");
        Do("wait 0.5");
        // Unity's == null is true for destroyed objects, so this checks both cards are gone.
        Assert.True(progress == null && complete == null);
        Assert.Equal(0, fresh.index);
        Assert.Equal(1, column.AddCompleteMission("D", "d").index);
    }
}
