using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps unspawned instances per prefab and hands them out again before cloning new ones.
/// Entries destroyed meanwhile (a scene reset) are skipped.
/// </summary>
public class PoolManager
{
    // Every instance the pool made, with its prefab.
    private static Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

    private static Dictionary<GameObject, Stack<GameObject>> idle = new Dictionary<GameObject, Stack<GameObject>>();

    /// <summary>
    /// prefab is a GameObject or one of its components; returns T of the instance, or null for
    /// a null prefab or one without T.
    /// </summary>
    public static T Spawn<T>(Object prefab) where T : Component
    {
        GameObject go = prefab as GameObject;
        if (go == null && prefab is Component)
        {
            go = ((Component)prefab).gameObject;
        }
        if (go == null)
        {
            return null;
        }
        GameObject instance = Take(go);
        T result = instance.GetComponent<T>();
        if (result == null)
        {
            // A prefab without T (a player dress asked for as food) goes straight back.
            Unspawn(instance);
        }
        return result;
    }

    public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
    {
        Transform t = Take(prefab.gameObject).transform;
        t.position = position;
        t.rotation = rotation;
        return t;
    }

    private static GameObject Take(GameObject prefab)
    {
        Stack<GameObject> stack;
        if (idle.TryGetValue(prefab, out stack))
        {
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (go != null)
                {
                    go.SetActive(true);
                    return go;
                }
                prefabOf.Remove(go);
            }
        }
        GameObject clone = Object.Instantiate(prefab);
        clone.SetActive(true);
        prefabOf[clone] = prefab;
        return clone;
    }

    /// <summary>
    /// Deactivates the instance and keeps it for reuse. Null or an instance already back in its
    /// pool does nothing; an object the pool did not make is destroyed.
    /// </summary>
    public static void Unspawn(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        GameObject prefab;
        if (!prefabOf.TryGetValue(go, out prefab))
        {
            Object.Destroy(go);
            return;
        }
        Stack<GameObject> stack;
        if (!idle.TryGetValue(prefab, out stack))
        {
            idle[prefab] = stack = new Stack<GameObject>();
        }
        if (!stack.Contains(go))
        {
            go.SetActive(false);
            stack.Push(go);
        }
    }

    /// <summary>
    /// detach moves the object out of its parent first, so it no longer follows it.
    /// </summary>
    public static void Unspawn(Component c, bool detach)
    {
        if (c == null)
        {
            return;
        }
        if (detach)
        {
            c.transform.SetParent(null, true);
        }
        Unspawn(c.gameObject);
    }
}
