using UnityEngine;

[SLua.CustomLuaClass]
public class GameUtils
{
    /// <summary>
    /// The longest duration among the particle systems on t and under it; 0 without any.
    /// </summary>
    public static float GetParticleDuaration(Transform t)
    {
        float duration = 0;
        foreach (ParticleSystem ps in t.GetComponentsInChildren<ParticleSystem>())
        {
            duration = Mathf.Max(duration, ps.duration);
        }
        return duration;
    }

    /// <summary>
    /// Direction in degrees counter-clockwise from +x: (0, 1) gives 90.
    /// </summary>
    public static float Angel(Vector2 dir)
    {
        return Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Where the ray from center towards target crosses the edge of the rectangle of half sizes
    /// halfWidth and halfHeight around center.
    /// </summary>
    public static Vector2 GetIntersectPoint(Vector2 center, Vector2 target, float halfWidth, float halfHeight)
    {
        Vector2 d = target - center;
        float kx = d.x == 0 ? float.MaxValue : halfWidth / Mathf.Abs(d.x);
        float ky = d.y == 0 ? float.MaxValue : halfHeight / Mathf.Abs(d.y);
        float k = Mathf.Min(kx, ky);
        return k == float.MaxValue ? center : center + d * k;
    }
}
