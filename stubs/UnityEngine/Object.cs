// Stand-in for the Unity engine (UnityEngine): plain objects and a frame loop, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Plain-object imitation of Unity's Object: null comparison follows the destroyed flag, Destroy
/// queues onto Host.pending, and Instantiate clones a GameObject tree by reflection.
/// </summary>
public class Object
{
    internal bool destroyed;
    internal string m_Name = "";
    public HideFlags hideFlags;

    public string name
    {
        get => this is Component c ? c.gameObject.m_Name : m_Name;
        set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
    }

    // Unity's null: a destroyed object equals null.
    static bool Same(Object a, Object b)
    {
        bool an = a is null, bn = b is null;
        return an || bn ? (an || a.destroyed) && (bn || b.destroyed) : ReferenceEquals(a, b);
    }

    public static bool operator ==(Object a, Object b) => Same(a, b);
    public static bool operator !=(Object a, Object b) => !Same(a, b);
    public static implicit operator bool(Object o) => !Same(o, null);
    public override bool Equals(object o) => (o == null || o is Object) && Same(this, o as Object);
    public override int GetHashCode() => base.GetHashCode();
    public override string ToString() => name + " (" + GetType().FullName + ")";

    // Deferred to the end of the frame.
    public static void Destroy(Object obj)
    {
        if (obj) Host.pending.Add(obj);
    }

    public static void DontDestroyOnLoad(Object target)
    {
        var go = target is Component c ? c.gameObject : target as GameObject;
        if (go) go.keep = true;
    }

    // Copies the hierarchy; references into it are remapped to the copies, arrays and lists copied.
    public static T Instantiate<T>(T original) where T : Object
    {
        var c = original as Component;
        var src = c ? c.gameObject : original as GameObject;
        var map = new Dictionary<Object, Object>();
        var root = CloneTree(src, null, map);
        root.name = src.name + "(Clone)";
        foreach (var o in map.Values)
        {
            if (!(o is Component) || o is Transform) continue;
            for (var t = o.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(o), n = v;
                    // Unity also remaps references held inside arrays and lists to the copies;
                    // here the copied arrays and lists still point at the originals' objects.
                    if (v is Object u && map.ContainsKey(u)) n = map[u];
                    else if (v is Array a) n = a.Clone();
                    else if (v is IList && v.GetType().IsGenericType) n = Activator.CreateInstance(v.GetType(), v);
                    if (n != v) f.SetValue(o, n);
                }
        }
        if (root.activeInHierarchy) root.Activate(true);
        return (T)(c ? map[c] : root);
    }

    static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
    {
        var go = new GameObject(src.name, src.transform.GetType()) { m_Active = src.m_Active, tag = src.tag, layer = src.layer };
        map[src] = go;
        var t = go.transform;
        t.Set(src.transform);
        t.SetParent(parent, false);
        map[src.transform] = t;
        foreach (var c in src.components)
        {
            if (c is Transform || c.destroyed) continue;
            var n = (Component)c.MemberwiseClone();
            n.gameObject = go;
            n.awoken = n.live = n.started = false;
            go.components.Add(n);
            map[c] = n;
        }
        foreach (var ch in src.transform.children) CloneTree(ch.gameObject, t, map);
        return go;
    }
}

public enum HideFlags { None = 0, HideAndDontSave = 61 }

[AttributeUsage(AttributeTargets.Class)]
public sealed class ExecuteInEditMode : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0;
    public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
}
