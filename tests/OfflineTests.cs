/*
 * Starts the offline battle from a bare scene, lets it run for a few frames, and checks the world
 * it builds and the camera. The test sends its own voice login and expects the same id as the
 * game's own. It then checks that the camera follows the player's group and that the zoom stays
 * within its limits.
 */
using System.Collections.Generic;
using IxsaNex;
using UnityEngine;
using Xunit;
using static ChatTests;

// The offline battle as example/Program.cs starts it.
public class OfflineTests
{
    [Fact]
    public void OfflineBattle()
    {
        Reset();
        var logins = new List<object>();
        Spark.External.SparkSDK.onReceiveUnhandledMessage += (op, p) => { if (op == "YVTonLoginResp") logins.Add(p["YunvaId"]); };
        var go = new GameObject { name = "Main Camera" };
        go.tag = "MainCamera";
        Camera cam = go.AddComponent<Camera>();
        new GameObject { name = "UIMain" };
        var main = new GameObject { name = "Main" }.AddComponent<Main>();
        main.IsOffline = main.isNewBattle = true;
        main.userId = 1;
        main.param = new Dictionary<string, string> { ["interval"] = "50" }; // online only: no effect here
        Steps(4);
        Assert.Equal(300.0, Lua("return #GroupManager.current.eats"));
        Assert.Equal(1, cam.cullingMask);
        Assert.Equal(12.77f, cam.orthographicSize, 2); // 5.2 * 20^0.3

        // The game's login reached the voice stand-in with the development server's room.
        Spark.External.SparkSDKUtil.Call("YVTlogin", "DevOfflineRoom");
        Steps(1);
        Assert.Equal(2, logins.Count);
        // The id is a hash of the room name, so equal ids mean both logins used the same room.
        Assert.Equal(logins[0], logins[1]);

        Lua("offlineManager.SetController(1, 0)");
        Steps(20);
        var centre = (Vector2)Lua("return GroupManager.current:GetGroupPosition(1)");
        Assert.True(centre.x > 3);
        Assert.Equal(centre, (Vector2)cam.transform.position);

        // Zoom by size, between the minimum (8) and 70% of the map size (35).
        Lua("offlineManager.SetController(0, 0) GroupManager.current.byId[1].parts[1].size = 5000");
        Steps(100);
        Assert.Equal(35f, cam.orthographicSize, 1);
        Lua("GroupManager.current.byId[1].parts[1].size = 1");
        Steps(100);
        Assert.Equal(8f, cam.orthographicSize, 1);
    }
}
