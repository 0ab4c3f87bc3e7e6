/*
 * Exercises the game's Lua-facing helpers: each test compiles a Lua snippet that receives C#
 * objects as arguments, then advances the host clock to watch the effects. Run turns each snippet
 * into a vararg Lua function, so the snippet reads its arguments from ... and can return values.
 * Those values come back as Lua numbers (doubles), booleans, strings or tables. Every test begins
 * with Host.Reset and builds its own objects. Steps or Host.Step then drive tweens, scroll
 * snapping, coroutines, input and events between the Lua calls.
 */
using System;
using System.Collections;
using SLua;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The Lua wrappers and BindExtension, driven from Lua in the game's state.
public class LuaWrapperTests
{
    static object Run(string code, params object[] args)
    {
        // The code "return n" becomes return function(...) return n end; doString yields that
        // function, and call passes args as its varargs.
        return ((LuaFunction)SparkLua.G.doString("return function(...)\n" + code + "\nend")).call(args);
    }

    static void Steps(int n, float dt = 0.05f)
    {
        // The default step is 0.05 s, so Steps(4) covers 0.2 s.
        for (int i = 0; i < n; i++) Host.Step(dt);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        // Passing false keeps the child's local values as set, instead of preserving its world
        // position.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static PointerEventData At(float x)
    {
        // Only x is set, because the scroll test measures swipes by the x distance between events.
        return new PointerEventData(null) { position = new Vector2(x, 0) };
    }

    [Fact]
    public void BoxsAnimationMovesScalesShakesAndOrders()
    {
        Host.Reset();
        var root = new GameObject("root");
        GameObject box = Child(root, "box"), shake = Child(root, "shake"), page = Child(root, "page");
        var far = new GameObject("far");
        shake.transform.localPosition = new Vector3(100, 0, 0);
        Run(@"local box, shake, page, far = ...
            n = 0
            BoxsAnimation.BeginMove(box, UnityEngine.Vector3(10, 5, 0), function() n = n + 1 end)
            BoxsAnimation.ClickDown(page, 2, 0.2)
            BoxsAnimation.MoveAnimation(shake)
            BoxsAnimation.MoveBattlePage(page, 300, 0.2)
            BoxsAnimation.MovePosition_X(far, -5, 0.2)
            BoxsAnimation.SetOpenSibling(box, 2)", box, shake, page, far);
        // Moving box to index 2 turns the order box, shake, page into shake, page, box.
        Assert.Equal(box.transform, root.transform.GetChild(2));
        Assert.Equal(shake.transform, root.transform.GetChild(0));
        var xs = new float[10];
        for (int i = 0; i < 10; i++)
        {
            Host.Step(0.05f);
            // xs[i] is the shake's local x after (i + 1) × 0.05 s, so xs[1] is at 0.1 s and xs[8]
            // at 0.45 s.
            xs[i] = shake.transform.localPosition.x;
            if (i == 2)
            {
                // At 0.15 s the move has not finished and its callback has not run.
                Assert.Equal(0.0, Run("return n"));
                Assert.NotEqual(10f, box.transform.position.x);
            }
            if (i == 3)
            {
                // By 0.2 s the 0.2 s tweens and the move have all ended, and the callback has run
                // once.
                Assert.Equal(new Vector3(10, 5, 0), box.transform.position);
                Assert.Equal(1.0, Run("return n"));
                Assert.Equal(new Vector3(2, 2, 2), page.transform.localScale);
                Assert.Equal(300f, page.transform.localPosition.x, 3);
                Assert.Equal(-5f, far.transform.position.x, 3);
            }
        }
        // Later frames do not call the callback again.
        Assert.Equal(1.0, Run("return n"));
        // The shake: x-30 at 0.1 s, x+50 at 0.25 s, x-30 at 0.35 s, back at 0.45 s.
        Assert.Equal(new[] { 70f, 150f, 70f, 100f }, new[] { xs[1], xs[4], xs[6], xs[8] });
    }

    [Fact]
    public void ScrollRectScritpSnapsSwipesAndTellsLua()
    {
        Host.Reset();
        // The view is 100 wide and the content 300, which gives three pages at normalized
        // positions 0, 0.5 and 1.
        var view = new GameObject("view", typeof(RectTransform));
        var content = new GameObject("content", typeof(RectTransform));
        ((RectTransform)view.transform).sizeDelta = new Vector2(100, 100);
        ((RectTransform)content.transform).sizeDelta = new Vector2(300, 100);
        content.transform.SetParent(view.transform, false);
        for (int i = 0; i < 3; i++) Child(content, "page" + i);
        var rect = view.AddComponent<ScrollRect>();
        rect.content = (RectTransform)content.transform;
        var s = view.AddComponent<ScrollRectScritp>();
        s.img = view.AddComponent<Image>();
        // One frame lets the components start before any drag.
        Host.Step(0.05f);
        // Each OnPageChanged call appends its page number to pages.
        Run(@"local s, e = ...
            pages = {}
            ScrollRectScritp.lua = {OnPageChanged = function(t, p) pages[#pages + 1] = p end}
            s:OnBeginDrag(e)", s, At(500));
        // The ScrollRect follows the finger; a slow drag snaps to the nearest page.
        rect.horizontalNormalizedPosition = 0.4f;
        Steps(10);
        // Eighty pixels over ten frames of 0.05 s is a slow drag, so the snap goes to the page
        // nearest 0.4: page 1, at 0.5.
        Run("local s, e = ... s:OnDrag(e) s:OnEndDrag(e)", s, At(420));
        Steps(30);
        Assert.Equal(0.5f, rect.horizontalNormalizedPosition, 3);
        // The image fill is 2/3 on the middle page of three.
        Assert.Equal(2f / 3, s.img.fillAmount, 3);
        // A fast swipe to the left goes one page on even though the content hardly moved.
        Run("local s, e = ... s:OnBeginDrag(e)", s, At(500));
        Host.Step(0.1f);
        // Two hundred pixels leftward within 0.1 s counts as a swipe, so from page 1 it goes to
        // page 2, at position 1.
        Run("local s, e = ... s:OnEndDrag(e)", s, At(300));
        Steps(30);
        Assert.Equal(1f, rect.horizontalNormalizedPosition, 3);
        Assert.Equal(2.0, Run("return ScrollRectScritp.GetCurrentPage()"));
        Run("ScrollRectScritp.LerpToPage(0)");
        Steps(30);
        Assert.Equal(0f, rect.horizontalNormalizedPosition, 3);
        // The pages reported are 1 from the slow drag, 2 from the swipe and 0 from LerpToPage. The
        // handler table is set on the class, so it is cleared here.
        Assert.Equal("1,2,0", Run("ScrollRectScritp.lua = nil return table.concat(pages, ',')"));
    }

    [Fact]
    public void SelectServerReadsTheStoredChoices()
    {
        Host.Reset();
        // q joins the server number and three flags with spaces, e.g. '1 true false true'.
        const string q = "return SelectServer.GetCurServer() .. ' ' .. tostring(SelectServer.TestLogin()) .. ' ' .. " +
            "tostring(SelectServer.IsForbidHotFix()) .. ' ' .. tostring(SelectServer.EnableLog())";
        // With nothing stored, the server is 0 and all three flags are false.
        Assert.Equal("0 false false false", Run(q));
        PlayerPrefs.SetInt("SelectServer.server", 1);
        PlayerPrefs.SetInt("SelectServer.testLogin", 1);
        PlayerPrefs.SetInt("SelectServer.enableLog", 1);
        // Only the keys that were set change; the hot-fix flag has no key and stays false.
        Assert.Equal("1 true false true", Run(q));
    }

    [Fact]
    public void SoundMonitorFollowsTheRecordingVolume()
    {
        Host.Reset();
        var go = new GameObject("mic");
        // The snippet starts Yaya, logs in with no callback and checks that a second Get returns
        // the same monitor. It then sizes the monitor from 2 to 4 and adds two handlers: a plain
        // assignment sets fa, and {'+=', f} adds a second handler beside it.
        Run(@"local go = ...
            require 'EventManager'
            require 'Util'
            Yaya.lua = {YaYaNetStateNotify = function() end}
            Yaya.Start()
            Yaya.Login('7', 'seven', {}, nil)
            m = SoundMonitor.Get(go)
            same = SoundMonitor.Get(go) == m
            m:SetSizes(2, 4)
            a, b = 0, 0
            fa = function(v) a = a + 1 end
            m.VolumeChanged = fa
            m.VolumeChanged = {'+=', function(v) b = b + 1 end}", go);
        // One frame before Record lets the queued login reply arrive.
        Host.Step(0.05f);
        Run("Yaya.Record()");
        Steps(3);
        float v = Convert.ToSingle(Run("return m:GetVolume()"));
        Assert.True(v > 0);
        // The scale moves from 2 towards 4 with the volume: v = 0.5 would give 2 + 2 × 0.5 = 3.
        Assert.Equal(2 + 2 * v, go.transform.localScale.x, 4);
        // a == b shows that both handlers ran for every change.
        Assert.Equal(true, Run("return same and a == b and a > 0"));
        // {'-=', fa} removes fa, so a stops while b keeps counting.
        Run("a0, b0 = a, b m.VolumeChanged = {'-=', fa}");
        Steps(2);
        Run("Yaya.EndRecord()");
        Host.Step(0.05f);
        Assert.Equal(true, Run("return a == a0 and b > b0 and m:GetVolume() == 0"));
        // With recording ended the volume is 0 and the scale is back at the small size.
        Assert.Equal(2f, go.transform.localScale.x);
    }

    static IEnumerator After(float s, Action a)
    {
        yield return new WaitForSeconds(s);
        a();
    }

    [Fact]
    public void SparkHelperChildrenCoroutinesAndEvents()
    {
        Host.Reset();
        var p = new GameObject("p");
        var prefab = new GameObject("prefab");
        prefab.transform.localScale = new Vector3(3, 3, 3);
        bool done = false, stopped = false;
        // r2 is stopped right after it starts, so its action never runs. AddChild with a prefab
        // copies the prefab under p, keeping its scale of 3.
        var t = (LuaTable)Run(@"local p, prefab, r1, r2 = ...
            local c = SparkHelper.AddChild(p)
            local c2 = SparkHelper.AddChild(p, prefab)
            SparkHelper.StartCoroutine(r1)
            SparkHelper.StartCoroutine(r2)
            SparkHelper.StopCoroutine(r2)
            ev = {}
            SparkHelper.onReload = function() ev[#ev + 1] = 'reload' end
            SparkHelper.onScreenSizeChanged = {'+=', function(w, h) ev[#ev + 1] = w .. 'x' .. h end}
            SparkHelper.onAndroidBackPressed = function() ev[#ev + 1] = 'back' end
            SparkHelper.Reload()
            return {SparkHelper.IsChild(p.transform, c.transform), SparkHelper.IsChild(c.transform, p.transform), c2}",
            p, prefab, After(0.1f, () => done = true), After(0.1f, () => stopped = true));
        // IsChild is true for p and its child c, and false with the arguments swapped.
        Assert.Equal(true, t[1]);
        Assert.Equal(false, t[2]);
        var copy = (GameObject)t[3];
        Assert.Equal(p.transform, copy.transform.parent);
        Assert.Equal(new Vector3(3, 3, 3), copy.transform.localScale);
        Assert.Equal(2, p.transform.childCount);
        Host.SetScreen(800, 600);
        Steps(3);
        Host.PressKey(KeyCode.Escape);
        Host.Step(0.05f);
        // Four frames since the start make 0.2 s, past r1's 0.1 s wait.
        Assert.True(done);
        Assert.False(stopped);
        // Reload was called inside the snippet, so 'reload' comes before the resize and the back
        // event raised by the Escape key.
        Assert.Equal("reload,800x600,back", Run("return table.concat(ev, ',')"));
        // Wrapping ... in parentheses keeps only the first vararg, p.
        Run("SparkHelper.RemoveChildren((...))", p);
        Host.Step(0.05f);
        // The children are gone only after the next frame.
        Assert.Equal(0, p.transform.childCount);
    }

    [Fact]
    public void BindExtensionGetsAndSetsThreeNumbers()
    {
        Host.Reset();
        var go = new GameObject("t");
        go.transform.position = new Vector3(1, 2, 3);
        // GetPosition returns x, y and z as three values. Called with 42 instead of a transform,
        // it returns false and a message.
        var r = (LuaTable)Run(@"local t = ...
            local x, y, z = t:GetPosition()
            t:SetLocalEulerAngles(10, 20, 30)
            local ok, msg = t.GetPosition(42)
            return {x, y, z, ok, msg}", go.transform);
        // Lua numbers come back as doubles.
        Assert.Equal(new object[] { 1.0, 2.0, 3.0, false }, new[] { r[1], r[2], r[3], r[4] });
        Assert.False(string.IsNullOrEmpty(r[5] as string));
        Assert.Equal(new Vector3(10, 20, 30), go.transform.localEulerAngles);
    }
}
