/*
 * Runs online battles against a game server hosted in this process. Each test gets a fresh Server
 * from the field initializer, which Dispose stops. Join builds the scene so that Main creates a
 * GameWorld, which logs in over loopback. Run, Until and Wait sleep 30 ms of real time before each
 * 0.03 s host step, so the client sees frames as the server produces them; Until fails with 'timed
 * out' when its condition stays false. A second client is a bare NetMain from Other, and battle
 * state is read from Lua's GroupManager.current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using IxsaNex;
using UnityEngine;
using Xunit;

// The online battle: IxsaNex.Main starts GameWorld, whose NetMain talks to the game server
// stand-in over loopback in this process. Steps run in real time against the server's frames.
public class OnlineTests : IDisposable
{
    /// <summary>
    /// xUnit makes one instance per test, so each test gets its own server. GameEndsAfterItsTime
    /// passes 3 here and sees between 2 and 3 seconds left.
    /// </summary>
    Server server = Serve(300);

    public OnlineTests()
    {
        Host.Reset();
        // Tests wait for isYVTLogin to turn true, so a value left over from an earlier test must
        // not count.
        Yaya.isYVTLogin = false;
        SparkLua.G.doString("package.loaded.main = nil"); // Main runs main.lua again (Yaya's SDK listener)
    }

    public void Dispose() => server.Stop();

    static Server Serve(double time)
    {
        var s = new Server(time);
        // Join and Other read the port back from server.Port.
        s.Start(0);
        return s;
    }

    /// <summary>
    /// "return " is prepended, so callers pass expressions; Count reads Lua's # result as a double.
    /// </summary>
    static object Lua(string code) => SparkLua.G.doString("return " + code);
    static bool Alive(int id) => (bool)Lua("GroupManager.current:IsGroupAlive(" + id + ")");
    static Vector2 Pos(int id) => (Vector2)Lua("GroupManager.current:GetGroupPosition(" + id + ")");
    static double Count(string list) => (double)Lua("#GroupManager.current." + list);

    // Steps in real time (30 ms, the server's interval) until done; false after the given steps.
    static bool Run(int steps, Func<bool> done)
    {
        // With the default 400 steps, Until sleeps at least 12 s before it gives up.
        for (int i = 0; i < steps; i++)
        {
            Thread.Sleep(30);
            Host.Step(0.03f);
            if (done())
            {
                return true;
            }
        }
        return false;
    }

    static void Until(Func<bool> done, int steps = 400) => Assert.True(Run(steps, done), "timed out");
    static void Wait(int steps) => Run(steps, () => false);

    // The scene of the example: camera, UIMain and Main with the battle's settings.
    GameWorld Join(bool newBattle = true, string league = null, string interval = null)
    {
        var camera = new GameObject { name = "Main Camera" };
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        new GameObject { name = "UIMain" };
        Main main = new GameObject { name = "Main" }.AddComponent<Main>();
        main.server = "127.0.0.1";
        main.port = server.Port;
        main.userId = 1;
        // The league travels in the token: league "A" gives "p1:A".
        main.token = league == null ? "p1" : "p1:" + league;
        main.leagueId = league;
        main.isNewBattle = newBattle;
        main.param = interval == null ? null : new Dictionary<string, string> { ["interval"] = interval };
        // Both the world and its login must exist before the battle id is compared.
        Until(() => GameWorld.instance != null && GameWorld.instance.net.logined);
        Assert.Equal(server.BattleId, NetMain.battleId);
        return GameWorld.instance;
    }

    NetMain Other(int userId, string token)
    {
        NetMain other = new GameObject().AddComponent<NetMain>();
        other.serverHost = "127.0.0.1";
        other.serverPort = server.Port;
        // The user id goes into both the NetMain and its send info.
        other.userId = other.sendInfo.userId = userId;
        other.token = token;
        Until(() => other.logined);
        return other;
    }

    [Fact]
    public void NewBattleLogsInMovesSplitsShootsAndRelives()
    {
        GameWorld world = Join();
        Until(world.IsGameStart);
        Assert.Equal(300, Count("eats"));
        Assert.Equal(8, Count("whooses"));
        // The camera draws nothing until the player's own group exists.
        Assert.Equal(0, Camera.main.cullingMask);
        Assert.NotNull(world.net.ReLoginAction);

        // SendLogin: the login answer logs into the voice room, the new player turns the camera on.
        Until(() => Alive(1) && Yaya.isYVTLogin);
        // Culling switches to the Default layer when the player appears.
        Assert.Equal(LayerMask.GetMask("Default"), Camera.main.cullingMask);
        Vector2 start = Pos(1);
        Lua("IxsaNex.GameWorld.instance:SetController(UnityEngine.Vector2(1, 0))");
        Until(() => Pos(1).x > start.x + 2);
        Assert.Equal(start.y, Pos(1).y, 3);
        // Moving straight right leaves y unchanged, and the camera follows x.
        Assert.Equal(Pos(1).x, Camera.main.transform.position.x, 3);

        // One split, then (standing still) one shot from each part; the presses go once.
        Lua("IxsaNex.GameWorld.instance:SetPlayerButton(1)");
        Until(() => Count("byId[1].parts") == 2);
        Lua("IxsaNex.GameWorld.instance:SetController(UnityEngine.Vector2(0, 0))");
        Lua("IxsaNex.GameWorld.instance:SetPlayerButton(2)");
        Until(() => Count("shots") == 2);
        // Fifteen more frames with the same counts show that each press acted once.
        Wait(15);
        Assert.Equal(2, Count("byId[1].parts"));
        Assert.Equal(2, Count("shots"));

        // Death, then ReLife: a new player from the server.
        Lua("GroupManager.current:KillById(1)");
        Assert.False(Alive(1));
        Wait(5);
        Lua("IxsaNex.GameWorld.instance:ReLife()");
        Until(() => Alive(1));
        // The new player from ReLife has size 40.
        Assert.Equal(40, (double)Lua("GroupManager.current:GetGroupSize(1)"), 0);
    }

    [Fact]
    public void RejoinBringsThePlayerBackInTheFirstFrame()
    {
        // A first client logs in as user 1, waits for its new player and drops, leaving that
        // player on the server.
        NetMain before = Other(1, "p1");
        before.SendLogin();
        Until(() => before.receiveInfos.SelectMany(g => g.data).OfType<ReceiveNewPlayerInfo>().Any());
        before.Disconnect();

        GameWorld world = Join(newBattle: false);
        Until(world.IsGameStart);
        // On a rejoin the player is alive at game start without a new login, and no ReLoginAction
        // is set.
        Assert.True(Alive(1));
        Assert.Equal(LayerMask.GetMask("Default"), Camera.main.cullingMask);
        Assert.Null(world.net.ReLoginAction);
        Until(() => Yaya.isYVTLogin, 10);
    }

    [Fact]
    public void LateFramesGrowTheCacheAndFarBehindCatchesUpTenStepsAtMost()
    {
        GameWorld world = Join();
        Until(() => Alive(1));
        // No waiting: the client runs out of frames.
        uint cache = world.net.cacheFrame;
        bool late = false;
        // Stepping without sleeping uses up the server's frames faster than they arrive.
        for (int i = 0; i < 20; i++)
        {
            Host.Step(0.03f);
            late |= world.lag == 1;
        }
        Assert.True(late);
        Assert.True(world.net.cacheFrame > cache);

        // A stall: the frames pile up, then one fixed step runs 1 + 10 + 1 of them.
        Thread.Sleep(2000);
        // The two-second sleep leaves about 66 frames of 30 ms waiting.
        Host.Step(0.03f);
        uint frame = world.frameName;
        Host.Step(0.03f);
        // lag 2 marks the catch-up; frameName counts the frames run, here 12 in one step.
        Assert.Equal(2, world.lag);
        Assert.Equal(12u, world.frameName - frame);
    }

    [Fact]
    public void TwoClientsSeeEachOtherTeamArrowAndLeave()
    {
        GameWorld world = Join(league: "A");
        Until(() => Alive(1));
        // The token carries the same league A as Join, so user 2 is a teammate.
        NetMain other = Other(2, "p2:A");
        other.SendLogin();
        Until(() => Alive(2));
        Assert.Contains(other.receiveInfos.SelectMany(g => g.data), d => d is ReceivePlayerInfo p && p.userId == 1);

        // The teammate is off screen: an arrow at the view's edge points at it.
        var arrows = (Dictionary<int, Transform>)typeof(GameWorld).GetField("teamArrows", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(world);
        // teamArrows is a private map from user id to the arrow's transform; this waits until user
        // 2's arrow shows.
        Until(() => arrows.ContainsKey(2) && arrows[2].gameObject.activeInHierarchy);
        Camera cam = Camera.main;
        Vector2 dir = (Pos(2) - (Vector2)cam.transform.position).normalized;
        Vector2 edge = (Vector2)arrows[2].position - (Vector2)cam.transform.position;
        Assert.Equal(dir.x, edge.normalized.x, 2);
        // The arrow points towards the teammate. It sits above or below the camera at 80 % to 100
        // % of orthographicSize, which is near the view's edge.
        Assert.InRange(Math.Abs(edge.y), cam.orthographicSize * 0.8f, cam.orthographicSize);

        // Both walk towards each other: on screen, the arrow hides.
        world.SetController(dir);
        other.sendInfo.controllerX = -dir.x;
        other.sendInfo.controllerY = -dir.y;
        Until(() =>
        {
            // The other client's input must be sent on every step to keep it walking.
            other.SendInfo(0);
            return !arrows[2].gameObject.activeInHierarchy;
        });
        Assert.True(Alive(2));

        // It leaves: logout, its copy is killed here, no arrow.
        other.Disconnect();
        Until(() => !Alive(2));
        Wait(2);
        // The dead teammate's arrow stays hidden.
        Assert.False(arrows[2].gameObject.activeInHierarchy);
    }

    [Fact]
    public void PauseDisconnectsAndFreezesThenCleanTearsDown()
    {
        GameWorld world = Join();
        Until(() => Alive(1));
        world.SetController(new Vector2(1, 0));
        Wait(10);
        Host.Pause(true);
        // Pausing disconnects at once, before any step.
        Assert.True(world.IsDisconnected());
        Assert.False(world.IsConnected());
        // Three frames let the movement settle; then 20 more frames move neither the group nor any
        // ball.
        Wait(3);
        Vector2 pos = Pos(1);
        Vector3[] balls = Host.objects.Where(o => o.GetComponent<PlayerBall>() != null).Select(o => o.transform.position).ToArray();
        Wait(20);
        Assert.Equal(pos, Pos(1));
        Assert.Equal(balls, Host.objects.Where(o => o.GetComponent<PlayerBall>() != null).Select(o => o.transform.position).ToArray());

        // The mask is zeroed so that Clean's return to the Default mask can be seen.
        Camera.main.cullingMask = 0;
        Lua("IxsaNex.GameWorld.instance:Clean()");
        // One frame lets the destroyed objects go.
        Host.Step(0.03f);
        Assert.Null(GameWorld.instance);
        Assert.Null(Lua("GroupManager.current"));
        Assert.Equal(LayerMask.GetMask("Default"), Camera.main.cullingMask);
        Assert.DoesNotContain(Host.objects, o => o.GetComponent<Background>() != null);
    }

    [Fact]
    public void IntervalParamSetsTheServersFrameInterval()
    {
        GameWorld world = Join(interval: "60");
        uint first = world.net.curFrame;
        var clock = System.Diagnostics.Stopwatch.StartNew();
        Wait(40);
        // This gives frames per 60 ms: for example, 20 frames over 1200 ms gives 20 × 60 / 1200 =
        // 1.
        Assert.InRange((world.net.curFrame - first) * 60 / clock.Elapsed.TotalMilliseconds, 0.8, 1.2);
    }

    [Fact]
    public void GameEndsAfterItsTime()
    {
        // The 300 s server is replaced by a 3 s one; Dispose stops whichever server is in the
        // field.
        server.Stop();
        server = Serve(3);
        GameWorld world = Join();
        double left = world.GetGameTime();
        // Just after login, between 2 and 3 seconds remain.
        Assert.InRange(left, 2, 3);
        Until(() => world.GetGameTime() < left - 0.5);
        Assert.False(world.IsGameEnd());
        // The 150 steps give at least 4.5 s for the game to end.
        Until(world.IsGameEnd, 150);
        Assert.Equal(0, world.GetGameTime());
        // ReLife is refused: the send info is left as it was.
        world.net.sendInfo.separate = 1;
        world.ReLife();
        Assert.Equal(1, world.net.sendInfo.separate);
    }
}
