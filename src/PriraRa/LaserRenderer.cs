using UnityEngine;

namespace PriraRa
{
    /// <summary>
    /// The beam's shape: its points relative to the object's position. LaserTailRenderer reads
    /// them each frame to lay down the trail.
    /// </summary>
    public class LaserRenderer : MonoBehaviour
    {
        public Vector3[] positions;
    }
}
