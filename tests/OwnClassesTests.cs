/*
 * Drives the game's own components through a stepped host: each test calls Host.Reset, builds
 * objects, starts behaviour directly or from Lua, advances simulated time with Host.Step, and
 * checks the resulting objects, tips, GUI labels or meshes. Lua snippets go through one wrapper
 * that compiles them as a variadic function and calls it with C# arguments, so scripts read those
 * through "..." and hand back values the caller casts. Lua names assigned without local are
 * globals, so later snippets in the same test reach them by name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IxsaNex;
using PriraRa;
using SLua;
using Spark.External;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's C# jobs, started from Lua where the class is Lua-facing.
public class OwnClassesTests
{
    /// <summary>
    /// Wrapping the code in "return function(...) ... end" makes doString yield a function, which
    /// call then runs with args as its varargs.
    /// </summary>
    static object Lua(string code, params object[] args)
    {
        return ((LuaFunction)SparkLua.G.doString("return function(...)\n" + code + "\nend")).call(args);
    }

    /// <summary>
    /// Runs n frames of dt each, so Steps(31, 0.1f) advances 3.1 s.
    /// </summary>
    static void Steps(int n, float dt)
    {
        for (int i = 0; i < n; i++) Host.Step(dt);
    }

    /// <summary>
    /// The MainCamera tag makes this the camera Unity's Camera.main finds, for tests that map
    /// between screen and world.
    /// </summary>
    static Camera MainCamera()
    {
        var cam = new GameObject("Main Camera").AddComponent<Camera>();
        cam.gameObject.tag = "MainCamera";
        return cam;
    }

    /// <summary>
    /// Tips are found by the object name "UIFloatTip" among all host objects, one Text per tip.
    /// </summary>
    static Text[] Tips() => Host.objects.Where(o => o.name == "UIFloatTip").Select(o => o.GetComponent<Text>()).ToArray();

    [Fact]
    public void CheckEscTipsThenQuitsOnASecondPressWithin3s()
    {
        Host.Reset();
        var ui = new GameObject("UIMain");
        var answers = new List<string>();
        // The voice service call comes before Begin, and every unhandled message op is recorded in
        // answers, so the end of the test can see which replies came back.
        SparkSDKUtil.Call("YVTgetInstance");
        SparkSDK.onReceiveUnhandledMessage += (op, p) => answers.Add(op);
        Lua("CheckEsc.Begin()");
        Host.Step(0.1f);
        Host.PressKey(KeyCode.Escape);
        Host.Step(0.1f);
        // The tip appears on the frame after the press and sits under UIMain.
        Assert.Equal("Click again for quit", Tips().Single().text);
        Assert.Equal(ui.transform, Tips()[0].transform.parent);
        // After 31 more frames of 0.1 s, over 3 s have passed since the first press, so that tip
        // has expired.
        Steps(31, 0.1f);
        Assert.Empty(Tips());
        // 3.2 s after the first press: only the tip again.
        Host.PressKey(KeyCode.Escape);
        Host.Step(0.1f);
        Assert.Single(Tips());
        // This press comes 1.1 s after the previous one, inside the 3 s window.
        Steps(10, 0.1f);
        Host.PressKey(KeyCode.Escape);
        Host.Step(0.1f);
        // Two frames after the second press no quit is requested yet and a tip is still shown; the
        // third frame requests it.
        Host.Step(0.1f);
        Assert.False(Host.quitRequested);
        Assert.Single(Tips());
        Host.Step(0.1f);
        Assert.True(Host.quitRequested);
        // The voice service was destroyed: it no longer answers.
        SparkSDKUtil.Call("YVTlogout");
        Host.Step(0.1f);
        Assert.DoesNotContain("YVTonLogoutResp", answers);
    }

    [Fact]
    public void EffectManagerPlaysAndReturnsEffectsToThePool()
    {
        Host.Reset();
        // Setting the eat prefab's particle duration to 0.5 s makes a played effect expire between
        // the 0.3 s and 0.6 s checks.
        Spark.Assets.Load<GameObject>("Prefab/UI/eat").GetComponentInChildren<ParticleSystem>().duration = 0.5f;
        var e = (Transform)Lua("return EffectManager.Instance:Play('eat', UnityEngine.Vector3(1, 2, 0))");
        // With the third argument false this effect is not recycled at the end of its duration: it
        // is still active at 0.6 s.
        var kept = (Transform)Lua("return EffectManager.Instance:Play('eat', UnityEngine.Vector3(3, 0, 0), false)");
        Assert.Equal(EffectManager.Instance.transform, e.parent);
        Assert.Equal(new Vector3(1, 2, 0), e.position);
        Host.Step(0.3f);
        Assert.True(e.gameObject.activeInHierarchy);
        Host.Step(0.3f);
        // An expired effect is deactivated and detached, and the next Play of the same name
        // returns that same Transform.
        Assert.False(e.gameObject.activeSelf);
        Assert.Null(e.parent);
        Assert.True(kept.gameObject.activeInHierarchy);
        Assert.Same(e, Lua("return EffectManager.Instance:Play('eat', UnityEngine.Vector3(0, 0, 0))"));
    }

    [Fact]
    public void BallsAreMadeMovedAndPooled()
    {
        Host.Reset();
        ResCache.Clean();
        MainCamera();
        var world = new GameObject("world");
        world.SetActive(false);
        GameWorld.instance = world.AddComponent<GameWorld>();
        GameWorld.instance.net = world.AddComponent<NetMain>();
        // The first Create argument picks the class, as the casts below show: 0 a StarBall, 1 a
        // PlayerBall, 2 a WhooseBall, 3 a FoodBall.
        Lua(@"local C = IxsaNex.GameBall.Create
            star = C(0, false, nil, nil, nil, nil, nil, 1, -1)
            whoose = C(2, false, nil, nil, nil, nil, nil, 1, 0)
            player = C(1, true, 'bob', 'L', 'pifu/dress1', 'pifu/light1', 'pifu/tail1', 3, 1.2)
            food = C(3, false, nil, nil, 'baozi/food1', nil, nil, 4, 0)
            shot = C(3, false, nil, nil, nil, nil, nil, 5, 0, true)
            plain = C(1, false, 'ann', nil, 'pifu/nosuchdress', nil, nil, 6, 0)");
        var star = (StarBall)Lua("return star");
        var whoose = (WhooseBall)Lua("return whoose");
        var player = (PlayerBall)Lua("return player");
        float r = star.transform.Find("render").localScale.x;
        // The star's render child gets a scale between 1.2 and 2.31.
        Assert.True(star.gameObject.activeSelf && r >= 1.2f && r <= 2.31f);
        Assert.NotNull(whoose.GetComponent<MoveSmoothDamp>());
        // A dressed player takes the clone name of its dress prefab; a player whose dress path
        // does not load keeps a "ball" name, and that path is not cached.
        Assert.Equal("dress1(Clone)", player.name);
        // The team tag is shown in green brackets before the name.
        Assert.Equal("<color=#00FF00>[L]</color>bob", player.gameObject.GetComponentInChildren<TextMeshPro>().text);
        Assert.NotNull(player.gameObject.GetComponentInChildren<RototeSmoothDamp>());
        Assert.NotNull(player.gameObject.GetComponentInChildren<Animator>());
        Assert.Equal(5, player.transform.childCount);
        Assert.IsType<FoodBall>(Lua("return food"));
        Assert.StartsWith("baozi", ((FoodBall)Lua("return shot")).name);
        Assert.StartsWith("ball", ((PlayerBall)Lua("return plain")).name);
        Assert.True(ResCache.dressObjects.ContainsKey("pifu/dress1") && !ResCache.dressObjects.ContainsKey("pifu/nosuchdress"));
        Assert.Same(ResCache.GetBallPrefab(0), ResCache.GetBallPrefab(0));

        // Hidden until the first Move, which snaps; on screen the size grows, off screen it snaps.
        Assert.False(player.gameObject.activeSelf);
        // The fourth Move argument is the size: the player at (1, 2) starts at scale 0.01 and
        // later reaches 1, while the whoose at (50, 50) takes scale 2 at once.
        Lua("player:Move(1, 2, 0, 1, 0, true, false) whoose:Move(50, 50, 0, 2, 0, false, false) food:Move(0, 0, 0, 1, 0, false, false)");
        Assert.True(player.gameObject.activeSelf);
        Assert.Equal(new Vector3(1, 2, 0), player.transform.position);
        Assert.Equal(0.01f, player.transform.localScale.x);
        Assert.Equal(2f, whoose.transform.localScale.x);
        Lua("player:Move(3, 2, 0, 1, 0, true, false) whoose:Move(52, 50, 0, 2, 0, false, false)");
        Host.Step(0.05f);
        // After one 0.05 s frame both balls sit between their old and new x; 20 more frames bring
        // the player to x 3 and scale 1.
        Assert.InRange(player.transform.position.x, 1.01f, 2.99f);
        Assert.InRange(whoose.transform.position.x, 50.01f, 51.99f);
        Steps(20, 0.05f);
        Assert.Equal(3f, player.transform.position.x, 2);
        Assert.Equal(1f, player.transform.localScale.x, 3);
        Lua("player:PlaySaparateBackAnim(2)");
        // From size 1, argument 2 sets the scale to 1.6 at once.
        Assert.Equal(1.6f, player.transform.localScale.x, 4);

        // 200 ms, or 100 ms after a target in split smoothing (the whoose).
        Lua("player:Destroy() food:Destroy(whoose)");
        Host.Step(0.05f);
        Assert.True(((FoodBall)Lua("return food")).gameObject.activeSelf);
        Host.Step(0.05f);
        Assert.False(((FoodBall)Lua("return food")).gameObject.activeSelf);
        Assert.True(player.gameObject.activeSelf);
        Steps(2, 0.05f);
        Assert.False(player.gameObject.activeSelf);
        // Once pooled, the player keeps one child; the other four that the dressed ball carried
        // are gone.
        Assert.Equal(1, player.transform.childCount);

        // The same dress comes back from the pool, clean, and snaps again on its first Move; its new
        // invulnerability effect outlives the first one's timeout (1.8 s).
        var again = (PlayerBall)Lua("return IxsaNex.GameBall.Create(1, false, 'cy', nil, 'pifu/dress1', nil, nil, 3, 0)");
        // Creating the same dress again returns the pooled object, without its rotation component
        // and with a name text that has no team colour.
        Assert.Same(player, again);
        var wudi = again.gameObject.GetComponentInChildren<Animator>().gameObject;
        Assert.Null(again.gameObject.GetComponentInChildren<RototeSmoothDamp>());
        Assert.Equal("cy", again.gameObject.GetComponentInChildren<TextMeshPro>().text);
        Lua("local b = ... b:Move(-4, 0, 0, 1, 0, false, false)", again);
        Assert.Equal(-4f, again.transform.position.x);
        // Twelve frames of 0.05 s after the Move, the Animator child is still active.
        Steps(12, 0.05f);
        Assert.True(wudi.activeInHierarchy);
        Object.Destroy(ResCache.TeamArrow);
        Host.Step(0.05f);
        ResCache.Clean();
        Assert.Empty(ResCache.dressObjects);
        // After its object is destroyed and the cache cleaned, TeamArrow still reads as non-null.
        Assert.True(ResCache.TeamArrow != null);
    }

    [Fact]
    public void UIGameObjectLinksAnObjectToAnElement()
    {
        Host.Reset();
        MainCamera();
        var element = new GameObject("element");
        var render = new GameObject("render");
        element.transform.position = new Vector3(960, 540, 10);
        Lua("local e, r = ... IxsaNex.UIGameObject.Begin(e, r)", element, render);
        Host.Step(0.05f);
        Vector3 p = render.transform.position;
        // An element at screen point (960, 540) at depth 10 places the linked object at (4.444,
        // 2.5, 10) in the world.
        Assert.Equal(new[] { 4.444f, 2.5f, 10 }, new[] { p.x, p.y, p.z }.Select(v => (float)System.Math.Round(v, 3)));
        // Offsets move the element's point by screen pixels; scale sizes the linked object.
        var moved = new GameObject("moved");
        Lua("local e, r = ... IxsaNex.UIGameObject.Begin(e, r, 0, 108, 2)", element, moved);
        Host.Step(0.05f);
        // A 108 pixel offset lifts the linked object from y 2.5 to 4, and scale 2 becomes its
        // local scale.
        Assert.Equal(4f, moved.transform.position.y, 3);
        Assert.Equal(2f, moved.transform.localScale.x);
        // The linked object follows the element's active state, and it is destroyed one frame
        // after the element.
        element.SetActive(false);
        Assert.False(render.activeSelf);
        element.SetActive(true);
        Assert.True(render.activeSelf);
        Object.Destroy(element);
        Host.Step(0.05f);
        Assert.True(render == null);
    }

    [Fact]
    public void FpsShowsTheFrameRate()
    {
        Host.Reset();
        new GameObject("fps").AddComponent<FPS>();
        // At 0.0625 s per frame the exact rate is 16; the first frame shows 0.00.
        Host.Step(0.0625f);
        Assert.Equal(" 0.00", Host.guiLabels.Single());
        // The first window counts the frame of Start as well; the second one is exact.
        Steps(19, 0.0625f);
        Assert.Equal(" 16.00", Host.guiLabels.Single());
    }

    [Fact]
    public void BackgroundBuildsItsGrid()
    {
        Host.Reset();
        var bg = Object.Instantiate(Spark.Assets.Load<GameObject>("BaseAssets/Background")).AddComponent<Background>();
        // The tile counts are set before the first Step, and a 10 by 10 setting gives 20 vertices
        // and 54 indices, that is 18 triangles.
        bg.tileX = bg.tileY = 10;
        Host.Step(0.02f);
        Mesh mesh = bg.GetComponent<MeshFilter>().mesh;
        Assert.Equal(20, mesh.vertices.Length);
        Assert.Equal(18 * 3, mesh.triangles.Length);
        Assert.Equal(new Vector2(-10, -10), mesh.uv[4]);
        Assert.Equal(new Color(1, 1, 1, 1), mesh.colors[0]);
        // Vertex 0 is white and vertex 16 is a 0.9 grey.
        Assert.Equal(new Color(0.9f, 0.9f, 0.9f, 1), mesh.colors[16]);
    }

    [Fact]
    public void LaserTailLaysATrailAndDropsOldShapes()
    {
        Host.Reset();
        var go = new GameObject("tail");
        var tail = go.AddComponent<LaserTailRenderer>();
        tail.laser = go.AddComponent<LaserRenderer>();
        // Three laser points give three vertices per laid shape, so two shapes make 6 vertices.
        tail.laser.positions = new[] { new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 2, 0) };
        Host.Step(0.2f);
        go.transform.position = new Vector3(1, 0, 0);
        Host.Step(0.2f);
        Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(6, mesh.vertices.Length);
        // The first shape stays where it was laid: one unit behind the moved object.
        Assert.Equal(new Vector3(-1, 1, 0), mesh.vertices[1]);
        // Each pair of neighbouring points joins the new shape (3 to 5) to the old one (0 to 2)
        // with two triangles.
        Assert.Equal(new[] { 3, 0, 1, 3, 1, 4, 4, 1, 2, 4, 2, 5 }, mesh.triangles.Take(12));
        Steps(8, 0.2f);
        // Shapes of age 0, 0.2 and 0.4 remain; the arrays keep a slot for the one just dropped.
        Assert.Equal(12, mesh.vertices.Length);
        // After 2 s in all, 12 vertices remain, four slots of three, and uv[0].x is 0.8.
        Assert.Equal(0.8f, mesh.uv[0].x, 3);
    }

    [Fact]
    public void InlineGraphicTakesTheManagersTexture()
    {
        Host.Reset();
        var sheet = new Texture2D(8, 8);
        var manager = new GameObject("text").AddComponent<InlineGraphicManager>();
        manager.spriteAsset = new TMP_SpriteAsset { spriteSheet = sheet };
        var child = new GameObject("graphic");
        child.transform.SetParent(manager.transform, false);
        // A graphic under the manager takes the manager's sprite sheet as its main texture.
        Assert.Same(sheet, child.AddComponent<InlineGraphic>().mainTexture);
    }

    [Fact]
    public void DontDestroyOnLoadScriptKeepsItsObject()
    {
        Host.Reset();
        var go = new GameObject("kept");
        go.AddComponent<DontDestroyOnLoadScript>();
        // The private keep field on the host's GameObject is read by reflection, because the test
        // has no public way to see the flag.
        Assert.True((bool)typeof(GameObject).GetField("keep", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(go));
    }
}
