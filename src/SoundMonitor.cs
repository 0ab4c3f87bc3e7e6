using System;
using UnityEngine;

/// <summary>
/// Follows the recording volume (0 while not recording), tells VolumeChanged of each change and
/// scales its object from the small size (silence) to the large one (full volume).
/// </summary>
[SLua.CustomLuaClass]
public class SoundMonitor : MonoBehaviour
{
    // The sizes at silence and at full volume, shared by every monitor.
    public static float minSize = 1f;
    public static float maxSize = 1.5f;

    public Action<float> VolumeChanged;

    private float volume;

    public static SoundMonitor Get(GameObject go)
    {
        SoundMonitor monitor = go.GetComponent<SoundMonitor>();
        return monitor != null ? monitor : go.AddComponent<SoundMonitor>();
    }

    public float GetVolume()
    {
        return volume;
    }

    public void SetSizes(float min, float max)
    {
        minSize = min;
        maxSize = max;
    }

    void Update()
    {
        float v = Yaya.isRecording ? Yaya.GetVolume() : 0;
        if (v != volume)
        {
            volume = v;
            if (VolumeChanged != null)
            {
                VolumeChanged(v);
            }
        }
        transform.localScale = Vector3.one * (minSize + (maxSize - minSize) * volume);
    }
}
