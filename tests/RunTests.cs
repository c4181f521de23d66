// A run from the start's Play button, the swipes, pickups and boosters, the
// turns, death, respawn and the results. Pickups and obstacles are set in front of the player as the
// level places them (a copy of the registered prefab); the level itself is the seeded one.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    static MainPlayer Player => MainPlayer.Instance;
    static Vector3 Pos => Player.transform.position;

    static GameObject Place(string path, float x, float ahead) => (GameObject)Object.Instantiate(
        Resources.Load(path, typeof(GameObject)), new Vector3(x, 0, Pos.z + ahead), Quaternion.identity);
    const string Wall = "Locations/00_00/Obtacles/Wall", Coins = "Items/BananContainer";

    static int Number(string screen, string label) => int.Parse(Regex.Match(screen, @"\b" + label + @": (\d+)").Groups[1].Value);

    void Play() { Boot(); Do("wait 3", "click btn_play", "wait 1"); }

    // Runs on with a crasher picked up every second, so the level's obstacles break instead of killing.
    void RunWithCrasher(float seconds)
    {
        for (int i = 0; i < seconds; i++)
        {
            Object.Instantiate(Resources.Load("Items/CrushContainer", typeof(GameObject)), Pos + Player.transform.forward * 3, Player.transform.rotation);
            Do("wait 1");
        }
    }

    [Fact]
    public void PlayRunsScoresMetresTimesMultiplierAndRegeneratesTheTrack()
    {
        Boot();
        MainPlayerParameters.Instance.ScoreMultiplier = 3;
        Do("wait 3", "click btn_play", "wait 1.1");
        string screen = Do("show");
        Assert.Contains("state: GAME  windows: Ingame", screen);
        Assert.DoesNotContain("btn_play", screen);
        var first = ObtacleManager.Instance.UsingSets[0];
        Assert.Equal(100f, first.transform.position.z);
        Do("wait 3");
        int score = Number(Do("show"), "score"), metres = (int)Pos.z;
        Assert.Equal(0, score % 3);
        Assert.InRange(score, 3 * metres * 8 / 10, 3 * metres); // whole metres, from when the in-game window is up

        Assert.Equal(8f, Crab.Instance.NeedDistance);
        Do("wait 2");
        Assert.Equal(1.5f, Crab.Instance.NeedDistance); // the crab comes after 5 s and pulls the camera in
        Assert.True(Crab.Instance.CrabAnimation[0].gameObject.activeSelf);
        RunWithCrasher(5);
        Assert.Equal(8f, Crab.Instance.NeedDistance); // and goes again after 5 s

        RunWithCrasher(8); // past z 220: the first piece and the first set have left behind
        var terrain = Object.FindObjectsOfType<TerrainBase>().Select(t => t.transform.position.z).ToArray();
        Assert.DoesNotContain(0f, terrain);
        Assert.Contains(200f, terrain);
        Assert.True(Player.Speed > 12f);
        Assert.True(first == null); // a set that has left behind is gone, the rest lie ahead
        Assert.All(ObtacleManager.Instance.UsingSets.Where(s => s != null), s => Assert.True(s.transform.position.z > Pos.z - 70));
        // Decoration picks its points among all of a set's points, the last one too.
        var decor = Enumerable.Range(0, 8).Select(i => ((GameObject)Object.Instantiate(Resources.Load("ObtacleSet/Set_Coins", typeof(GameObject)),
            new Vector3(500, 0, 100 * i), Quaternion.identity)).GetComponentInChildren<DecorateAsyncLoader>()).ToArray();
        Do("wait 0.2");
        Assert.All(decor, d => Assert.Equal(d.Count, d.AsyncObjects.Count(p => p.Used && p.Point.childCount == 1)));
        Assert.Contains(decor, d => d.AsyncObjects.Last().Used);
    }

    [Fact]
    public void SwipesJumpSlideAndChangeLaneUnlessAnObstacleIsBeside()
    {
        Play();
        Do("swipe up", "wait 0.2");
        Assert.True(Pos.y > 1f);
        Do("wait 1");
        Assert.Equal(0f, Pos.y, 2);

        Do("swipe down");
        Assert.Equal(MainPlayer.EPlayerState.DOWN, Player.PlayerState);
        Do("wait 1");
        Assert.Equal(MainPlayer.EPlayerState.RUN, Player.PlayerState);

        Do("swipe right", "wait 0.3");
        Assert.Contains("player: lane 1, state RUN, position (3.00", Do("show"));
        Do("swipe right", "wait 0.3");
        Assert.Equal(1, Player.Line); // the outer lane is the last one
        Do("swipe left", "swipe left", "wait 0.3");
        Assert.Equal(-1, Player.Line);
        Assert.Equal(-3f, Pos.x, 2);

        Place(Wall, 0, 1);
        Do("swipe right", "wait 0.3");
        Assert.Equal(-1, Player.Line);
        Assert.Equal(-3f, Pos.x, 2);
        Assert.Equal(MainPlayer.EPlayerState.RUN, Player.PlayerState);
    }

    [Fact]
    public void CoinsCountOnTheHudDoubledByTheMultiplierAndBoostersShowTheirCells()
    {
        Play();
        Place(Coins, 0, 3);
        Do("wait 1");
        Assert.Equal(5, Number(Do("show"), "coins"));

        Place("Items/IncreaseContainer", 0, 3);
        Do("wait 0.5");
        Place(Coins, 0, 3);
        Do("wait 1");
        string screen = Do("show");
        Assert.Equal(15, Number(screen, "coins"));
        Assert.Contains("name: x2", screen);

        Place("Items/MagnitContainer", 0, 3);
        Do("wait 0.5");
        Place(Coins, 3, 8); // the next lane: the magnet pulls them in
        Do("wait 1");
        Assert.Equal(25, Number(Do("show"), "coins"));

        Place("Items/CrushContainer", 0, 3);
        Do("wait 0.5");
        var wall = Place(Wall, 0, 5);
        Do("wait 1");
        Assert.True(wall == null);
        screen = Do("show");
        Assert.Contains("state: GAME", screen);
        Assert.Contains("name: Magnet", screen);
        Assert.Contains("name: Crasher", screen);

        Do("wait 6"); // every booster lasts 5 s at level 0
        screen = Do("show");
        Assert.DoesNotContain("name: x2", screen);
        Assert.DoesNotContain("name: Magnet", screen);
        Assert.DoesNotContain("name: Crasher", screen);
        Assert.False(Player.IsHasCrasher || Player.IsHasIncreaser || MagnitController.Instance.IsUsing);
    }

    [Fact]
    public void TurnTriggerTurnsThePlayerAndTheTrackGoesOnThatWay()
    {
        Play();
        for (int i = 0; i < 30 && Player.TurnLine == null; i++) RunWithCrasher(1);
        Assert.NotNull(Player.TurnLine); // the seeded level turns at z 300
        Assert.InRange(Pos.z, 310f, 330f);
        int side = LocationBase.Instance.GenerateDirection == EGenerateDirection.UP_TO_RIGHT ? 1 : -1;
        Assert.Equal(side > 0 ? EGenerateDirection.UP_TO_RIGHT : EGenerateDirection.UP_TO_LEFT, LocationBase.Instance.GenerateDirection);
        Do("wait 3");
        Assert.Null(Player.TurnLine);
        Assert.Equal(side * Vector2.right, Player.MoveAngle);
        Assert.Equal(side > 0 ? 90f : 270f, Player.transform.eulerAngles.y, 1);
        float x = Pos.x;
        Do("wait 1");
        Assert.InRange(side * (Pos.x - x), 12f, 15f);
        Assert.Equal(330f, Pos.z, 1);
        // Straight pieces and obstacle sets now run along +x at z 330, none left on the old way.
        var terrain = Object.FindObjectsOfType<TerrainBase>().Where(t => t.ObjectType == EObjectType.TERRAIN).ToArray();
        Assert.NotEmpty(terrain);
        Assert.All(terrain, t => Assert.Equal(330f, t.transform.position.z, 1));
        Assert.All(ObtacleManager.Instance.UsingSets.Where(s => s != null), s => Assert.Equal(330f, s.transform.position.z, 1));
        Assert.Contains("state: GAME", Do("show"));
    }

    [Fact]
    public void ALocationWithFewObstacleSetsStillRegeneratesThem()
    {
        Play();
        var sets = ObtacleManager.Instance.Sets;
        sets.RemoveRange(1, sets.Count - 1); // one set, always among the last three used
        Do("click btn_pause", "click btn_pause_menu", "wait 3", "click btn_play", "wait 1");
        RunWithCrasher(20); // past z 220: sets leave behind and each asks for a new one
        Assert.Contains("state: GAME", Do("show"));
        Assert.True(Pos.z > 220f);
    }

    [Fact]
    public void ObstacleKillsRespawnCostsTenCrystalsThenResultsAddMoneyAndKeepBestScore()
    {
        Play();
        Place(Coins, 0, 3);
        Do("wait 1");
        Place(Wall, 0, 4);
        Do("wait 1");
        string screen = Do("show");
        Assert.Contains("state: RESPAWN  windows: Respawn", screen);
        Assert.Contains("state DIE", screen);
        Do("send Model Explode"); // the die animation's event
        Assert.False(World.Model.activeSelf);
        Assert.Contains("btn_respawn is not active", Do("click btn_respawn"));
        int score = MainPlayerParameters.Instance.CurrentScore;

        Do("wait 1", "click btn_respawn", "wait 1");
        screen = Do("show");
        Assert.Contains("state: GAME  windows: Ingame", screen);
        Assert.True(World.Model.activeSelf);
        Assert.Equal(0, MainPlayerParameters.Instance.Crystal);
        Assert.Equal(5, Number(screen, "coins")); // the run goes on
        Assert.True(Number(screen, "score") > score);

        Place(Wall, 0, 4);
        Do("wait 2", "click btn_respawn"); // no crystals left: the bar fills
        Assert.Contains("state: RESPAWN", Do("show"));
        Do("wait 4");
        screen = Do("show");
        Assert.Contains("state: YOUR_RESULTS  windows: Results", screen);
        score = MainPlayerParameters.Instance.CurrentScore;
        Assert.Equal(score, Number(screen, "score"));
        Assert.Equal(5, Number(screen, "money"));
        Assert.Equal(205, MainPlayerParameters.Instance.Money);

        Do("click btn_results_menu", "wait 0.3");
        Assert.True(GameObject.Find("FadeAll").activeSelf);
        Do("wait 2");
        screen = Do("show");
        Assert.Contains("state: MAIN_MENU  windows: MainMenu", screen);
        Assert.Equal(score, Number(screen, "best_score"));

        Restart();
        screen = Do("wait 3", "show");
        Assert.Equal(score, Number(screen, "best_score"));
        Assert.Equal(205, Number(screen, "money"));
        Assert.Equal(0, Number(screen, "crystals"));
    }

    [Fact]
    public void RestartFromResultsStartsAFreshRunThroughTheFade()
    {
        Play();
        Place(Wall, 0, 20);
        Do("wait 7");
        Assert.Contains("state: YOUR_RESULTS", Do("show"));
        Do("click btn_restart", "wait 0.3");
        Assert.True(GameObject.Find("FadeAll").activeSelf);
        Assert.Contains("state: YOUR_RESULTS", Do("show"));
        Do("wait 2");
        string screen = Do("show");
        Assert.Contains("state: GAME  windows: Ingame", screen);
        Assert.InRange(Pos.z, 10f, 40f);
        Assert.InRange(Number(screen, "score"), 1, 40);
        Assert.Equal(MainPlayer.EPlayerState.RUN, Player.PlayerState);
    }

    [Fact]
    public void LowBarIsPassedOnlyWhileSliding()
    {
        Play();
        Place("Locations/00_00/Obtacles/LowBar", 0, 8);
        Do("swipe down", "wait 1");
        Assert.Contains("state: GAME", Do("show"));
        Place("Locations/00_00/Obtacles/LowBar", 0, 8);
        Do("wait 1");
        Assert.Contains("state: RESPAWN", Do("show"));
    }

    [Fact]
    public void CrasherLastsAsLongAsItsOwnLevelSays()
    {
        Boot();
        MainPlayerParameters.Instance.Boosters[(int)EBoosterType.CRASHER].Level = 2; // 9 s; the others stay at 5 s
        Do("wait 3", "click btn_play", "wait 1");
        Place("Items/CrushContainer", 0, 3);
        Do("wait 5.5");
        Place(Wall, 0, 4);
        Do("wait 1");
        Assert.Contains("state: GAME", Do("show"));
        Assert.Contains("Crasher", Do("show"));
        Do("wait 3"); // past its 9 s
        Place(Wall, 0, 4);
        Do("wait 1");
        Assert.Contains("state: RESPAWN", Do("show"));
    }
}
