// Stand-in for the Unity engine (UnityEngine): the transform hierarchy.
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Parent-linked transform tree: world position, rotation and scale are composed from local values
/// up through m_Parent, and SetParent keeps the children lists and activation in step.
/// </summary>
public class Transform : Component
{
    internal Transform m_Parent;
    internal List<Transform> children = new();
    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;

    internal void Set(Transform t)
    {
        localPosition = t.localPosition;
        localRotation = t.localRotation;
        localScale = t.localScale;
    }

    public Vector3 position
    {
        get => m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition);
        set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
        set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
    }

    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
    public Vector3 lossyScale => m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);

    public Vector3 TransformPoint(Vector3 p)
    {
        p = localPosition + localRotation * Vector3.Scale(localScale, p);
        return m_Parent == null ? p : m_Parent.TransformPoint(p);
    }

    public Vector3 InverseTransformPoint(Vector3 p)
    {
        if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
        return Vector3.Scale(Inv(localScale), Quaternion.Inverse(localRotation) * (p - localPosition));
    }

    static Vector3 Inv(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

    public Transform parent { get => m_Parent; set => SetParent(value); }

    public void SetParent(Transform parent, bool worldPositionStays = true)
    {
        Vector3 pos = position, scale = lossyScale;
        Quaternion rot = rotation;
        bool was = gameObject.activeInHierarchy;
        m_Parent?.children.Remove(this);
        m_Parent = parent;
        parent?.children.Add(this);
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
            localScale = parent == null ? scale : Vector3.Scale(scale, Inv(parent.lossyScale));
        }
        if (was != gameObject.activeInHierarchy) gameObject.Activate(!was);
    }

    /// <summary>
    /// Matches direct children by exact name only, whereas Unity's Find also follows
    /// slash-separated paths into deeper levels.
    /// </summary>
    public Transform Find(string name) => children.Find(c => c.name == name);

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public void SetSiblingIndex(int index)
    {
        var l = m_Parent?.children;
        if (l == null) return;
        l.Remove(this);
        l.Insert(Mathf.Clamp(index, 0, l.Count), this);
    }
}

// Anchors and pivot at the centre: anchoredPosition is the local x, y.
public class RectTransform : Transform
{
    public Vector2 sizeDelta { get; set; }
    public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
}
