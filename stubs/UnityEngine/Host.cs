// Stand-in for the Unity engine (UnityEngine): the player loop, time, input and the host's controls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine;

// The host's part: what Unity's player loop does. Not a Unity API.
public static class Host
{
    internal static List<GameObject> all = new();
    internal static List<Object> pending = new();
    internal static List<Coroutine> routines = new();
    internal static HashSet<KeyCode> nextKeys = new(), keys = new();
    static readonly Dictionary<(Type, string), MethodInfo> messages = new();

    public static event Action onReset;
    public static List<string> guiLabels = new();
    public static bool quitRequested { get; internal set; }
    public static IEnumerable<GameObject> objects => all.ToArray();

    public static void Reset()
    {
        // Loaded assets (a root with HideAndDontSave) outlive the reset, as they outlive a scene.
        all.RemoveAll(go =>
        {
            Transform t = go.transform;
            while (t.parent != null) t = t.parent;
            if (t.gameObject.hideFlags == HideFlags.HideAndDontSave) return false;
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            return true;
        });
        pending.Clear();
        routines.Clear();
        nextKeys.Clear();
        guiLabels.Clear();
        Camera.all.Clear();
        PlayerPrefs.values.Clear();
        Time.m_Time = Time.m_Real = Time.m_Fixed = Time.deltaTime = Time.frameCount = 0;
        Time.fixedDeltaTime = 0.02f;
        Random.rnd = new System.Random(0);
        AudioListener.volume = 1;
        SetScreen(1280, 720);
        quitRequested = false;
        onReset?.Invoke();
    }

    public static void PressKey(KeyCode key) => nextKeys.Add(key);

    public static void SetScreen(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
    }

    public static void Pause(bool paused) => Live().ForEach(c => Send(c, "OnApplicationPause", paused));

    public static void Step(float dt)
    {
        (keys, nextKeys) = (nextKeys, keys);
        Time.frameCount++;
        Time.deltaTime = dt;
        Time.m_Time += dt;
        Time.m_Real += dt;
        // Components woken by a Start get their Start in the same pass.
        for (var todo = Live().FindAll(c => !c.started); todo.Count > 0; todo = Live().FindAll(c => !c.started))
            foreach (var c in todo)
                if (!c.started && c.live)
                {
                    c.started = true;
                    Send(c, "Start");
                }
        while (Time.m_Fixed + Time.fixedDeltaTime <= Time.m_Time + 1e-6)
        {
            Time.m_Fixed += Time.fixedDeltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            Run("FixedUpdate");
        }
        Time.deltaTime = dt;
        // No LateUpdate is sent here. Unity sends it each frame after Update and the coroutines.
        Run("Update");
        foreach (var co in routines.ToArray())
            if (!co.done && co.Ready) co.Advance();
        routines.RemoveAll(co => co.done);
        guiLabels.Clear();
        // OnGUI goes out once per frame here, while Unity can call it several times per frame,
        // once for each GUI event.
        Run("OnGUI");
        keys.Clear();
        while (pending.Count > 0)
        {
            var list = pending.ToArray();
            pending.Clear();
            foreach (var o in list)
            {
                if (o.destroyed) continue;
                if (o is GameObject go)
                {
                    go.transform.m_Parent?.children.Remove(go.transform);
                    go.transform.m_Parent = null;
                    Kill(go);
                }
                else if (o is Component c)
                {
                    if (c is Transform) continue;
                    End(c);
                    c.gameObject.components.Remove(c);
                }
                else o.destroyed = true;
            }
        }
    }

    static void Kill(GameObject go)
    {
        foreach (var c in go.components.ToArray()) End(c);
        foreach (var ch in go.transform.children.ToArray()) Kill(ch.gameObject);
        go.destroyed = true;
        all.Remove(go);
    }

    static void End(Component c)
    {
        Sleep(c, true);
        if (c.awoken) Send(c, "OnDestroy");
        c.destroyed = true;
    }

    static List<Component> Live()
    {
        var r = new List<Component>();
        foreach (var go in all.ToArray())
            r.AddRange(go.components.FindAll(c => c.live));
        return r;
    }

    static void Run(string message)
    {
        foreach (var c in Live())
            if (c.started && c.live && !c.destroyed) Send(c, message);
    }

    internal static void Wake(Component c)
    {
        if (c.destroyed || !c.gameObject.activeInHierarchy) return;
        if (!c.awoken)
        {
            c.awoken = true;
            Send(c, "Awake");
        }
        if (!c.live && (!(c is Behaviour b) || b.enabled) && !c.destroyed && c.gameObject.activeInHierarchy)
        {
            c.live = true;
            Send(c, "OnEnable");
        }
    }

    // Deactivation stops the object's coroutines; disabling a behaviour does not.
    internal static void Sleep(Component c, bool stopRoutines)
    {
        if (stopRoutines) routines.ForEach(co => co.done |= co.owner == c);
        if (!c.live) return;
        c.live = false;
        Send(c, "OnDisable");
    }

    // Messages are found by name like Unity does: private and inherited methods too.
    static void Send(Component c, string name, params object[] args)
    {
        var type = c.GetType();
        if (!messages.TryGetValue((type, name), out var m))
        {
            for (var t = type; m == null && t != typeof(Component); t = t.BaseType)
                m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    mi => mi.Name == name && mi.GetParameters().Length == args.Length);
            messages[(type, name)] = m;
        }
        try
        {
            m?.Invoke(c, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
    }
}

public static class Time
{
    internal static double m_Time, m_Real, m_Fixed;
    public static float time => (float)m_Time;
    public static float fixedTime => (float)m_Fixed;
    /// <summary>
    /// This clock advances only by Step's dt, just like time. In Unity it follows the wall clock
    /// and ignores the time scale and pauses.
    /// </summary>
    public static float realtimeSinceStartup => (float)m_Real;
    public static float deltaTime { get; internal set; }
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static int frameCount { get; internal set; }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.Error.WriteLine(message);
    public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
}

public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32 }

public static class Input
{
    public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
}

public static class Screen
{
    public static int width { get; internal set; } = 1280;
    public static int height { get; internal set; } = 720;
}

public static class Application
{
    public static void Quit() => Host.quitRequested = true;
    /// <summary>
    /// This is a folder under the system temp path, created on each read. Unity gives a
    /// per-application folder of the platform.
    /// </summary>
    public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-persistent")).FullName;
}

public static class Random
{
    internal static System.Random rnd = new System.Random(0);
    /// <summary>
    /// The generator is seeded with 0 at load and on Reset, so every run draws the same sequence.
    /// Unity seeds differently per run, and its value can also be 1, which NextDouble never gives.
    /// </summary>
    public static float value => (float)rnd.NextDouble();
}

// Kept in memory only.
public static class PlayerPrefs
{
    internal static Dictionary<string, int> values = new();
    public static void SetInt(string key, int value) => values[key] = value;
    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? v : defaultValue;
}

public struct LayerMask
{
    /// <summary>
    /// Only Unity's built-in layer names are known here, so layer names defined in a project add
    /// nothing to the mask.
    /// </summary>
    static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

    public static int GetMask(params string[] layerNames)
    {
        int mask = 0;
        foreach (var n in layerNames)
            if (Array.IndexOf(names, n) is int l && l >= 0) mask |= 1 << l;
        return mask;
    }
}

public static class GUILayout
{
    public static void Label(string text) => Host.guiLabels.Add(text);
}

public static class AudioListener
{
    public static float volume { get; set; } = 1;
}
