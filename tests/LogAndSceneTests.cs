// The log file and "Send Log"; FPS, screenshot, footprints, shadow, camera and the small
// scene behaviours (the pieces no scene carries through their own code).
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class LogAndSceneTests : GameTest
{
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    /// <summary>
    /// Matches names exactly, so an instantiated prefab has to be looked up with its "(Clone)"
    /// suffix, as the footprint checks do.
    /// </summary>
    static GameObject[] Live(string name) => Engine.AllLive().Where(g => g.name == name).ToArray();

    [Fact]
    public void SendLogPostsThisRunsLogFileAndLogsTheAnswer()
    {
        // An older log_0 already in place pushes this run's log to the next index (log_1), and the
        // upload has to choose that file rather than the earlier one.
        Directory.CreateDirectory(Path.Combine(Data, "Logs"));
        File.WriteAllText(Path.Combine(Data, "Logs", "log_0.log"), "an earlier run");
        // Port 0 makes the OS pick a free loopback port; the probe reads that port and then stops
        // so the HttpListener can bind it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using var server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // Accepts exactly one request and replies "stored upload-" followed by the body length,
        // for example "stored upload-512" for a 512-character body, so the reply can be found
        // later in the game's log.
        var received = Task.Run(() =>
        {
            var ctx = server.GetContext();
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var answer = Encoding.UTF8.GetBytes("stored upload-" + body.Length);
            ctx.Response.OutputStream.Write(answer, 0, answer.Length);
            ctx.Response.Close();
            return body;
        });

        Boot(logServer: "http://127.0.0.1:" + port + "/");
        Do("wait 1", "gui Send Log", "wait 1");

        Assert.True(received.Wait(10000));
        string body = received.Result;
        // The multipart part is named "logfile" and its file name begins with this run's log name.
        Assert.Contains("name=logfile; filename=log_1", body);
        Assert.Contains("Chartboost", body); // this run's messages, not the earlier file
        Assert.DoesNotContain("an earlier run", body);
        string log = File.ReadAllText(Path.Combine(Data, "Logs", "log_1.log"));
        // The server's reply has to end up in this run's own log file.
        Assert.Contains("stored upload-" + body.Length, log);
    }

    [Fact]
    public void FpsLabelCountsRealTimeFrames()
    {
        Boot();
        // 60.00 is the value only when one second of waits yields 60 frames of the host's fixed
        // step.
        Assert.Contains("fps: FPS: 60.00", Do("wait 1", "show"));
    }

    [Fact]
    public void ScreenCaptureWritesOneShotWhenTicked()
    {
        Boot();
        string file = Path.Combine(Data, "screenshot.png");
        Do("wait 1");
        Assert.False(File.Exists(file));
        Find<ScreenCapture>().Capture = true;
        // After a single 0.1 s wait the shot exists and the flag is cleared; deleting the file and
        // waiting 0.5 s more then shows that no second shot is written.
        Do("wait 0.1");
        Assert.True(File.Exists(file));
        Assert.False(Find<ScreenCapture>().Capture);
        File.Delete(file);
        Do("wait 0.5");
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void FootprintsLieOnTheGroundAndRemoveThemselves()
    {
        Boot();
        // Three seconds in the menu, Play, three seconds of running, then a jump; 0.2 s into the
        // jump the left foot is above y 1.
        Do("wait 3", "click btn_play", "wait 3", "swipe up", "wait 0.2");
        var left = Find<PlayerDecalController>().LeftFoot.position;
        Assert.True(left.y > 1);
        // Fires the same message that the animation event on the Model object sends.
        Do("send Model GenerateLeftFoot");
        var prints = Live("FootDecal(Clone)");
        Assert.Single(prints);
        // The print lies flat at y 0 under the raised foot and takes the foot's x to 2 decimals.
        Assert.Equal(0f, prints[0].transform.position.y);
        Assert.Equal(left.x, prints[0].transform.position.x, 2);
        // The print is still there at 1.5 s and gone by 2.1 s, so its lifetime falls between the
        // two.
        Do("wait 1.5");
        Assert.Single(Live("FootDecal(Clone)"));
        Do("wait 0.6");
        Assert.Empty(Live("FootDecal(Clone)"));
    }

    [Fact]
    public void ShadowStaysOnTheGroundAndShrinksUnderAJump()
    {
        Boot();
        Do("wait 3", "click btn_play", "wait 3");
        var shadow = Find<PlayerShadow>().transform;
        var size = shadow.localScale;
        // An unparented shadow does not rise with the player during a jump.
        Assert.Null(shadow.parent);
        Do("swipe up", "wait 0.2");
        var player = World.Player.transform.position;
        Assert.True(player.y > 1.5f);
        // In mid-jump the shadow stays at y 0.1 under the player's z, and its scale is smaller
        // than before the jump.
        Assert.Equal(0.1f, shadow.position.y, 2);
        Assert.Equal(player.z, shadow.position.z, 2);
        Assert.True(shadow.localScale.x < size.x);
        Do("wait 2");
        // After two seconds the player has landed and the shadow's original size is back, to 3
        // decimals.
        Assert.Equal(size.x, shadow.localScale.x, 3);
    }

    [Fact]
    public void CameraFollowsBehindTheRunningPlayer()
    {
        Boot();
        Do("wait 3", "click btn_play", "wait 5");
        var cam = World.CameraObject.transform.position;
        var player = World.Player.transform.position;
        Assert.True(player.z > 30);
        // The camera sits between 7.5 and 8.5 units behind the player, in the same lane and 4
        // units higher, each to one decimal.
        Assert.InRange(player.z - cam.z, 7.5f, 8.5f);
        Assert.Equal(player.x, cam.x, 1);
        Assert.Equal(player.y + 4, cam.y, 1);
    }

    [Fact]
    public void SunEasesInDepthOnlyThenDropsItsFollower()
    {
        Boot();
        var sun = Live("Sun").Single().transform;
        Assert.NotNull(sun.GetComponent<FollowToObject>());
        // The x and y checks are exact while z only lies in a range, so only depth is eased before
        // the follower component is removed.
        Do("wait 2.5");
        Assert.Null(sun.GetComponent<FollowToObject>());
        Assert.Equal(20f, sun.position.x);
        Assert.Equal(30f, sun.position.y);
        Assert.True(sun.position.z > -5 && sun.position.z < 0);
    }

    [Fact]
    public void CartStartsWhenThePlayerEntersItsSetAtTheSpeedOfThatMoment()
    {
        Boot();
        Do("wait 3", "click btn_play", "wait 8");
        var cart = Find<MovingObtacle>();
        float z = cart.transform.position.z;
        Assert.False(cart.CanMove);
        Do("wait 4");
        Assert.True(cart.CanMove);
        // The cart keeps the speed it was started with, 12, even though the player is already
        // faster; in 0.5 s it moves 12 × 0.5 = 6 units toward negative z.
        Assert.Equal(12f, cart.Speed);
        Assert.True(MainPlayer.Instance.Speed > 12f);
        z = cart.transform.position.z;
        Do("wait 0.5");
        Assert.Equal(z - 6, cart.transform.position.z, 1);
    }

    [Fact]
    public void ActionsMoveObjectsOnlyWhileThePlayerRuns()
    {
        Boot();
        Do("wait 3", "click btn_play", "wait 2");
        var p = World.Player.transform.position;
        var fwd = new GameObject("Forward");
        // Both objects start 20 units ahead and 3 to the side. The default action moves its object
        // 1 unit toward the player within 0.5 s, while MOVE_TO_PLAYER brings its object to within
        // 2 units.
        fwd.transform.position = p + new Vector3(3, 1, 20);
        fwd.AddComponent<ActionController>();
        var pull = new GameObject("Pulled");
        pull.transform.position = p + new Vector3(3, 1, 20);
        pull.AddComponent<ActionController>().ActionType = EAction.MOVE_TO_PLAYER;
        Do("wait 0.5");
        Assert.Equal(p.z + 19, fwd.transform.position.z, 1);
        Assert.True(Vector3.Distance(pull.transform.position, World.Player.transform.position) < 2);
        // Once the player is dead, a further 0.5 s leaves the moved object where it was.
        MainPlayer.Instance.Die();
        var still = fwd.transform.position;
        Do("wait 0.5");
        Assert.Equal(still, fwd.transform.position);
    }

    [Fact]
    public void MainPlayerControllerRunsAndChangesLanesWithinThree()
    {
        Boot();
        Do("wait 1");
        // A runner outside the level, wired by hand: speed 10, gravity 20.
        var go = new GameObject("Runner");
        var cc = go.AddComponent<CharacterController>();
        var anim = go.AddComponent<Animator>();
        var mpc = go.AddComponent<MainPlayerController>();
        mpc.Controller = cc; mpc.PlayerAnimator = anim; mpc.Speed = 10; mpc.Gravity = 20;
        Do("wait 0.5");
        // Before StartRun the runner does not move forward.
        Assert.Equal(0f, go.transform.position.z);
        mpc.StartRun();
        Do("wait 1");
        // One second at speed 10 gives z ≈ 10.
        Assert.Equal(10f, go.transform.position.z, 0);
        // Lanes run from -1 to 1, each 3 units apart. A second left swipe from -1 changes nothing,
        // and two right swipes from -1 end in lane 1 at x 3.
        Do("swipe left", "wait 0.3");
        Assert.Equal(-1, mpc.Line);
        Assert.Equal(-3f, go.transform.position.x, 2);
        Do("swipe left", "wait 0.3");
        Assert.Equal(-1, mpc.Line);
        Assert.Equal(-3f, go.transform.position.x, 2);
        Do("swipe right", "swipe right", "wait 0.3");
        Assert.Equal(1, mpc.Line);
        Assert.Equal(3f, go.transform.position.x, 2);
        Do("swipe up");
        // The Jump bool is set on the swipe itself, with no wait in between.
        Assert.True(anim.GetBool("Jump"));
    }

    [Fact]
    public void PlayerAnimationControllerSlowsGlideAndSwitchesClips()
    {
        Boot();
        var go = new GameObject("Animated");
        // The object stays inactive while the fields are assigned, so the component's start-up
        // code sees them once the object is activated.
        go.SetActive(false);
        var anim = go.AddComponent<Animation>();
        foreach (var n in new[] { "Glide", "Die", "Idle" }) anim.AddClip(new AnimationClip { name = n, length = 1 }, n);
        var pac = go.AddComponent<PlayerAnimationController>();
        pac.animation = anim;
        pac.glideClip = new AnimationClip { name = "Glide" };
        pac.dieClip = new AnimationClip { name = "Die" };
        pac.idleInMainMenu = new AnimationClip { name = "Idle" };
        go.SetActive(true);
        Assert.Equal(1.1f, anim["Glide"].speed);
        Assert.True(pac.IsStopedGlide());
        anim.Play("Glide");
        Assert.False(pac.IsStopedGlide());
        Do("wait 0.95");
        // A 1 s clip played at 1.1× lasts about 0.91 s, so by 0.95 s the glide has stopped.
        Assert.True(pac.IsStopedGlide()); // 1 s at 1.1x
        pac.PlayFly(); // no fly clip: nothing changes
        pac.PlayDie();
        Assert.True(anim.IsPlaying("Die"));
        pac.PlayIdleInMainMenu();
        Assert.True(anim.IsPlaying("Idle"));
        pac.StopAllAnim();
        Assert.False(anim.isPlaying);
    }

    [Fact]
    public void PlayerBoostUpgradesUpToItsCapAndComesBackAfterARestart()
    {
        Boot();
        PlayerBoost Make()
        {
            var go = new GameObject("Boost");
            // Deactivated for the same reason as above: start-up has to see boostName and powers.
            go.SetActive(false);
            var b = go.AddComponent<PlayerBoost>();
            b.boostName = "TestBoost"; b.maxUpgradeIndex = 4; b.powers = new[] { 1f, 2f, 3f, 4f, 5f };
            go.SetActive(true);
            return b;
        }
        var boost = Make();
        // Index 0 gives power powers[0] = 1 and value 0. Upgrade(3) gives index 3, value 3/4 =
        // 0.75 and power powers[3] = 4.
        Assert.Equal(1f, boost.power);
        Assert.Equal(0f, boost.GetValue());
        boost.Upgrade(3);
        Assert.Equal(0.75f, boost.GetValue());
        Assert.Equal(4f, boost.power);
        Assert.False(boost.IsFullUpgraded);
        // Upgrade(5) ends at the cap, index 4, with power 5.
        boost.Upgrade(5);
        Assert.Equal(4, boost.upgradeIndex);
        Assert.True(boost.IsFullUpgraded);
        Assert.Equal(5f, boost.power);
        boost.Save();
        Restart();
        var again = Make();
        // A fresh instance after Restart starts at index 0 until LoadSave reads back the saved 4
        // from the same data folder.
        Assert.Equal(0, again.upgradeIndex);
        again.LoadSave();
        Assert.Equal(4, again.upgradeIndex);
        Assert.Equal(5f, again.power);
    }

    [Fact]
    public void PullManagerPoolsSceneObjectsAndHandsOutInactiveOnes()
    {
        Boot();
        var coin = new GameObject("Coin");
        coin.AddComponent<PulledObject>().numCopies = 2;
        var mgo = new GameObject("Pool");
        // The manager stays inactive until its settings are in place, so the scan it runs on start
        // finds the coin. The count of 3 is the original coin plus its 2 copies, all inactive.
        mgo.SetActive(false);
        var pm = mgo.AddComponent<PullManager>();
        pm.managerName = "Items"; pm.scanPulledObjectsWhenStart = true;
        mgo.SetActive(true);
        Assert.Equal(1, pm.numPulledObjects);
        Assert.Equal(3, pm.GetPulledObjectCount("Coin"));
        Assert.Equal(3, Engine.AllLive().Count(g => g.name == "Coin" && !g.activeSelf));
        var a = pm.Extract("Coin");
        Assert.Equal("Items", a.pullManagerName);
        // Extract keeps returning the same inactive coin until that coin is activated.
        Assert.Same(a, pm.Extract("Coin")); // not taken until activated
        a.SetActive(true);
        var b = pm.Extract("Coin");
        Assert.NotSame(a, b);
        Assert.Equal(1, pm.GetIndex(b) - pm.GetIndex(a));
        // A name the manager does not hold gives null.
        Assert.Null(pm.Extract("Gem"));

        var gem = new GameObject("Gem").AddComponent<PulledObject>();
        gem.pullManagerName = "Items";
        // Register finds the manager through pullManagerName; the gem becomes that name's first
        // entry, at index 0, and stays inactive.
        gem.Register();
        Assert.Equal(1, pm.GetPulledObjectCount("Gem"));
        Assert.Equal(0, pm.GetIndex(gem));
        Assert.False(gem.isActive);
    }
}
