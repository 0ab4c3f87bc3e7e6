// Stand-in for the Unity engine (UnityEngine): game objects, components and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal List<Component> components = new();
    internal bool m_Active = true, keep;
    /// <summary>
    /// Any string is accepted here. Unity throws when the tag is not defined in the project.
    /// </summary>
    public string tag = "Untagged";
    public int layer;

    public GameObject() : this("New Game Object") { }

    public GameObject(string name, params Type[] components)
    {
        // A RectTransform among the types takes the place of the Transform.
        var tt = Array.Find(components, typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
        m_Name = name;
        this.components.Add((Transform)Activator.CreateInstance(tt));
        this.components[0].gameObject = this;
        Host.all.Add(this);
        foreach (var t in components)
            if (t != tt) AddComponent(t);
    }

    public Transform transform => (Transform)components[0];
    public bool activeSelf => m_Active;
    public bool activeInHierarchy => m_Active && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (m_Active == value) return;
        bool was = activeInHierarchy;
        m_Active = value;
        if (was != activeInHierarchy) Activate(!was);
    }

    // Awake/OnEnable or OnDisable over the part of the hierarchy whose state changed.
    internal void Activate(bool on)
    {
        foreach (var c in components.ToArray())
            if (on) Host.Wake(c); else Host.Sleep(c, true);
        foreach (var ch in transform.children.ToArray())
            if (ch.gameObject.m_Active) ch.gameObject.Activate(on);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        // Only the first type of each RequireComponent is added here. Unity also adds the
        // attribute's second and third types.
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
        var c = (Component)Activator.CreateInstance(type, true);
        c.gameObject = this;
        components.Add(c);
        Host.Wake(c);
        return c;
    }

    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public Component GetComponent(Type type) => components.Find(c => !c.destroyed && type.IsInstanceOfType(c));
    public Component[] GetComponents(Type type) => components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

    // The object itself is searched whatever its state; below it inactive children are skipped.
    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        var r = new List<Component>();
        Collect(typeof(T), includeInactive, r, true);
        return r.Count > 0 ? (T)(object)r[0] : default;
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var r = new List<Component>();
        Collect(typeof(T), includeInactive, r, false);
        return r.ConvertAll(c => (T)(object)c).ToArray();
    }

    void Collect(Type type, bool inactive, List<Component> r, bool first)
    {
        r.AddRange(GetComponents(type));
        foreach (var ch in transform.children)
            if (!(first && r.Count > 0) && (inactive || ch.gameObject.m_Active)) ch.gameObject.Collect(type, inactive, r, first);
    }

    public T GetComponentInParent<T>()
    {
        for (var t = transform; t != null; t = t.m_Parent)
            if (t.gameObject.GetComponent(typeof(T)) is T c) return c;
        return default;
    }

    public static GameObject Find(string name) => Host.all.Find(go => go.m_Name == name && go.activeInHierarchy);
}

public class Component : Object
{
    internal bool awoken, live, started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public Component GetComponent(Type type) => gameObject.GetComponent(type);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    bool m_Enabled = true;

    public bool enabled
    {
        get => m_Enabled;
        set
        {
            if (m_Enabled == value) return;
            m_Enabled = value;
            if (value) Host.Wake(this); else Host.Sleep(this, false);
        }
    }
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started: " + name + " is inactive");
            return null;
        }
        var co = new Coroutine { owner = this, routine = routine };
        co.Advance();
        if (!co.done) Host.routines.Add(co);
        return co;
    }

    public void StopCoroutine(Coroutine routine)
    {
        if (routine != null) routine.done = true;
    }

    /// <summary>
    /// This stops every running coroutine with this enumerator, whichever behaviour owns it. Unity
    /// stops only the ones started on this MonoBehaviour.
    /// </summary>
    public void StopCoroutine(IEnumerator routine) => Host.routines.ForEach(co => co.done |= co.routine == routine);
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

// Resumes the frame after it yields null, once Time.time reaches a WaitForSeconds, or as soon as a yielded coroutine ends.
public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal bool done;
    Coroutine waiter;
    object wait;
    int frame;
    double resumeAt;

    internal bool Ready => wait is Coroutine co ? co.done : Time.frameCount > frame && Time.m_Time >= resumeAt;

    internal void Advance()
    {
        frame = Time.frameCount;
        try
        {
            done = !routine.MoveNext();
        }
        catch (Exception e)
        {
            done = true;
            Debug.LogException(e);
        }
        wait = done ? null : routine.Current;
        resumeAt = wait is WaitForSeconds w ? Time.m_Time + w.seconds : 0;
        if (wait is IEnumerator e2) wait = owner.StartCoroutine(e2);
        if (wait is Coroutine co) co.waiter = this;
        if (done && waiter != null && !waiter.done) waiter.Advance();
    }
}
