using UnityEngine;

/// <summary>
/// Moves its object towards the last SmoothTo position each frame.
/// </summary>
public class MoveSmoothDamp : MonoBehaviour
{
    private Vector3 target;
    private Vector3 velocity;
    private float smoothTime;
    private bool moving;

    public void SmoothTo(Vector3 position, float smoothTime)
    {
        target = position;
        this.smoothTime = smoothTime;
        moving = true;
    }

    void Update()
    {
        if (moving)
        {
            transform.position = Vector3.SmoothDamp(transform.position, target, ref velocity, smoothTime);
        }
    }

    // A pooled object comes back without an old target.
    void OnDisable()
    {
        moving = false;
        velocity = Vector3.zero;
    }
}
