/*
 * Counts frames in Update and, once more than updateInterval real-time seconds have passed, turns
 * that count into a frames-per-second value that OnGUI draws with two decimals.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private double lastInterval;
    private int frames = 0;
    private float fps;

    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    void OnGUI()
    {
        GUILayout.Label(" " + fps.ToString("f2"));
    }

    void Update()
    {
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            // Example: 31 frames over 0.52 s gives about 59.62. The count and the window start
            // then restart.
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
        }
    }
}
