using UnityEngine;

/// <summary>
/// Turns its object towards the last SmoothTo angles each frame, taking the short way round.
/// </summary>
public class RototeSmoothDamp : MonoBehaviour
{
    public float smoothTime = 0.1f;

    private Vector3 target;
    private Vector3 velocity;
    private bool turning;

    public void SmoothTo(Vector3 euler)
    {
        target = euler;
        turning = true;
    }

    void Update()
    {
        if (!turning)
        {
            return;
        }
        Vector3 e = transform.localEulerAngles;
        e.x = Mathf.SmoothDampAngle(e.x, target.x, ref velocity.x, smoothTime);
        e.y = Mathf.SmoothDampAngle(e.y, target.y, ref velocity.y, smoothTime);
        e.z = Mathf.SmoothDampAngle(e.z, target.z, ref velocity.z, smoothTime);
        transform.localEulerAngles = e;
    }

    // A pooled arrow comes back without an old target.
    void OnDisable()
    {
        turning = false;
        velocity = Vector3.zero;
    }
}
