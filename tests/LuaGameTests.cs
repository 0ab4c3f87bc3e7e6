using System;
using System.Linq;
using System.Reflection;
using IxsaNex;
using SLua;
using UnityEngine;
using Xunit;

// GroupManager's rules through the functions GameWorld calls, in the world of an offline start.
public class LuaGameTests
{
    LuaTable mgr;

    object Call(string name, params object[] args)
    {
        return ((LuaFunction)mgr[name]).call(new object[] { mgr }.Concat(args).ToArray());
    }

    double Size(int id) => Convert.ToDouble(Call("GetGroupSize", id));
    bool Alive(int id) => (bool)Call("IsGroupAlive", id);
    Vector2 Pos(int id) => (Vector2)Call("GetGroupPosition", id);
    static double Lua(string code) => Convert.ToDouble(SparkLua.G.doString("return " + code));
    static int ActiveBalls() => Host.objects.Count(o => o.activeInHierarchy && o.GetComponent<GameBall>() != null);

    static bool PlayerDead()
    {
        var field = typeof(GameWorld).GetField("isPlayerDie", BindingFlags.NonPublic | BindingFlags.Instance);
        return (bool)field.GetValue(GameWorld.instance);
    }

    void Player(int id, string league, double lifeTime, double size, double x, double y)
    {
        Call("AddNewPlayer", id, league, "p" + id, "cn", null, null, null, null, lifeTime, size, x, y, false);
    }

    void Control(int id, double x, double y, int separate = 0, int shot = 0)
    {
        Call("ChangePlayerController", id, x, y, separate, shot);
    }

    void Steps(int n)
    {
        for (int i = 0; i < n; i++) Call("UpdateGame", 0.03);
    }

    // Main (offline) creates the GameWorld, whose offline game is replaced by a manager of our own.
    float[] Run()
    {
        Host.Reset();
        ResCache.Clean(); // a new world: its cached prefabs are gone
        var camera = new GameObject { name = "Main Camera" };
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        new GameObject { name = "UIMain" };
        var main = new GameObject { name = "Main" }.AddComponent<Main>();
        main.IsOffline = true;
        main.userId = 1;
        main.leagueId = "L";
        main.isNewBattle = true;
        for (int i = 0; i < 10 && GameWorld.instance == null; i++) Host.Step(0.03f);
        SparkLua.G.doString("offlineManager.Stop() GroupManager.current:Destroy()");

        var param = new LuaTable(SparkLua.G);
        param["mapsize"] = "20";
        param["mergetime"] = "2";
        mgr = (LuaTable)SparkLua.G.getFunction("GroupManager.Begin").call(param, 1, "L");
        Assert.Equal(20.0, Convert.ToDouble(Call("GetMapSize")));
        Player(1, "L", 5, 30, 0, 0);
        Assert.False(PlayerDead());
        Player(2, "L", 5, 10, 5, 5);
        Player(3, "X", 5, 10, -15, -15);
        Call("AddNewEats", 100, 2.0, 0.5, 0.0);

        // Steering: the controller's direction, the smaller group faster; the eat is eaten.
        Control(1, 1, 0);
        Control(2, 1, 0);
        Steps(10);
        Assert.Equal(32, Size(1));
        Assert.InRange(Pos(1).x, 1f, 2.5f);
        Assert.True(Pos(2).x - 5 > Pos(1).x);
        var mates = ((LuaTable)Call("GetTeammateCenters")).ToList();
        Assert.Equal(2, Convert.ToInt32(Assert.Single(mates).key));
        Assert.Equal(Pos(2), (Vector2)mates[0].value);

        // Split upwards: two halves, the front one smoothed as separating; they merge after mergetime.
        Control(1, 0, 1, 1);
        Steps(1);
        Assert.Equal(2, Lua("#GroupManager.current.byId[1].parts"));
        Assert.Contains(Host.objects.Select(o => o.GetComponent<PlayerBall>()), b => b != null && b.smoothTime == 0.1f);
        Steps(10);
        Assert.True(Convert.ToDouble(Call("GetGroupRadius", 1)) > 2);
        Control(1, 0, 0);
        Steps(100);
        Assert.Equal(1, Lua("#GroupManager.current.byId[1].parts"));
        Assert.Equal(32, Size(1));

        // Shot: the part loses the shot's size, the shot slides away and stops.
        Control(1, 1, 0, 0, 1);
        Steps(1);
        Control(1, 0, 0);
        Assert.Equal(28, Size(1));
        double shotX = Lua("GroupManager.current.shots[1].x");
        Steps(60);
        Assert.True(Lua("GroupManager.current.shots[1].x") > shotX + 5);
        Assert.Equal(0, Lua("GroupManager.current.shots[1].speedX"));

        // Going left: eats the smaller foe on the way and stops at the map's edge.
        Player(3, "X", 5, 10, -8, Pos(1).y);
        Control(1, -1, 0);
        Steps(300);
        Assert.False(Alive(3));
        Assert.Equal(38, Size(1));
        Assert.Equal(-(20 - 0.3 * Math.Sqrt(38)), Pos(1).x, 3);
        var before = Pos(1);

        // Death by a much bigger group, then the return; SetAlive follows both.
        Player(4, "Y", 5, 500, before.x, before.y);
        Steps(1);
        Assert.False(Alive(1));
        Assert.True(PlayerDead());
        Assert.Equal(538, Size(4));
        Player(1, "L", 0, 20, 10, 10);
        Assert.True(Alive(1));
        Assert.False(PlayerDead());
        Call("KillById", 4);
        Assert.False(Alive(4));
        Assert.Equal(0, Size(4));

        Camera.main.transform.position = new Vector3(-100, -100, 0);
        Assert.False((bool)Call("IsGroupVisible", 1));
        Camera.main.transform.position = new Vector3(10, 10, 0);
        Assert.True((bool)Call("IsGroupVisible", 1));

        var result = new[] { before.x, before.y, Pos(2).x, Pos(2).y, (float)shotX };
        Call("Destroy");
        Host.Step(0.3f);
        Assert.Equal(0, ActiveBalls());
        return result;
    }

    [Fact]
    public void GroupManagerRulesGiveTheSameFramesForTheSameInputs()
    {
        Assert.Equal(Run(), Run());
    }
}
