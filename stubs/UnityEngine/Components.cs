// Stand-in for the Unity engine (UnityEngine): camera, meshes, animation and asset types, no rendering.
using System.Collections.Generic;

namespace UnityEngine;

public class Camera : Behaviour
{
    internal static List<Camera> all = new();
    public float orthographicSize = 5;
    public int cullingMask = -1;
    public static Camera main => all.Find(c => c.gameObject.tag == "MainCamera");
    /// <summary>
    /// Read-only and taken from Screen here. Unity's aspect can be set and also follows the
    /// camera's viewport rect.
    /// </summary>
    public float aspect => Screen.width / (float)Screen.height;
    void OnEnable() => all.Add(this);
    void OnDisable() => all.Remove(this);

    // Orthographic: screen pixels to a point z in front of the camera.
    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + transform.rotation
        * new Vector3((p.x / Screen.width * 2 - 1) * orthographicSize * aspect, (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);
}

public class Animator : Behaviour
{
    double time;
    public void SetTime(double time) => this.time = time;
}

public class ParticleSystem : Component
{
    public float duration { get; set; } = 5;
}

public class MeshFilter : Component
{
    public Mesh sharedMesh { get; set; }
    public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
}

public class MeshRenderer : Component { }

public class Mesh : Object
{
    public Vector3[] vertices { get; set; } = new Vector3[0];
    public int[] triangles { get; set; } = new int[0];
    public Vector2[] uv { get; set; } = new Vector2[0];
    public Color[] colors { get; set; } = new Color[0];
    public Bounds bounds { get; set; }

    public void Clear()
    {
        vertices = new Vector3[0];
        triangles = new int[0];
        uv = new Vector2[0];
        colors = new Color[0];
    }

    public void RecalculateBounds()
    {
        if (vertices.Length == 0)
        {
            bounds = new Bounds();
            return;
        }
        Vector3 min = vertices[0], max = min;
        foreach (var v in vertices)
        {
            min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
            max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
        }
        bounds = new Bounds((min + max) / 2, max - min);
    }
}

public class AudioClip : Object { }
public class Texture : Object { }

public class Texture2D : Texture
{
    /// <summary>
    /// Width and height are ignored here. Unity creates a texture of that size.
    /// </summary>
    public Texture2D(int width, int height) { }
}
