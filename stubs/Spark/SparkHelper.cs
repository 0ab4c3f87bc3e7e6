// Replacement for the studio's Spark framework: SparkHelper (hierarchy, coroutines, paths, app events) and the game's Lua state.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Spark;
using UnityEngine;

public static class SparkHelper
{
    public delegate void OnScreenSizeChanged(int width, int height);

    static OnScreenSizeChanged sizeChanged;
    static Action back;

    static SparkHelper() { Host.onReset += () => { sizeChanged = null; back = null; onReload = null; }; }

    // Raised by the runner when Screen's size changes between frames.
    public static OnScreenSizeChanged onScreenSizeChanged { get => sizeChanged; set { sizeChanged = value; Runner.Get(); } }

    // Raised by the runner on the back button (Escape).
    public static Action onAndroidBackPressed { get => back; set { back = value; Runner.Get(); } }

    public static Action onReload { get; set; }

    public static void Reload() => onReload?.Invoke();

    // The program's own version, as set in its project.
    public static string version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString();

    public static string dataPath => Application.persistentDataPath;

    public static string assetsPath => AppContext.BaseDirectory;

    // True when child is parent or lies under it.
    public static bool IsChild(Transform parent, Transform child)
    {
        for (; child != null; child = child.parent)
        {
            if (child == parent) return true;
        }
        return false;
    }

    public static GameObject AddChild(GameObject parent) => AddChild(parent, null);

    // A new object, or a copy of prefab, under parent at its origin (the prefab's scale kept).
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = prefab == null ? new GameObject() : UnityEngine.Object.Instantiate(prefab);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    public static void RemoveChildren(GameObject go) => RemoveChildren(go.transform);

    public static void RemoveChildren(Transform t)
    {
        for (int i = t.childCount - 1; i >= 0; i--) UnityEngine.Object.Destroy(t.GetChild(i).gameObject);
    }

    public static void Destroy(UnityEngine.Object o) => UnityEngine.Object.Destroy(o);

    public static Coroutine StartCoroutine(IEnumerator routine) => Runner.Get().StartCoroutine(routine);

    public static void StopCoroutine(IEnumerator routine) => Runner.Get().StopCoroutine(routine);
}

public static class SparkLua
{
    static SLua.LuaState g;

    // The game's Lua state; require "X" loads Lua/X.lua beside the program.
    public static SLua.LuaState G
    {
        get
        {
            if (g == null)
            {
                g = new SLua.LuaState();
                g.doString("package.path = [==[" + Path.Combine(AppContext.BaseDirectory, "Lua", "?.lua") + "]==]");
            }
            return g;
        }
    }
}
