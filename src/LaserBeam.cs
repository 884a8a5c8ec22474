using UnityEngine;

/// <summary>
/// The drawn beam of a laser: its length along its forward axis follows MaxBeamLength, which the
/// laser projectile sets to its nearest hit.
/// </summary>
public class LaserBeam : MonoBehaviour
{
    private float maxBeamLength;

    public float MaxBeamLength
    {
        get { return maxBeamLength; }
        set
        {
            maxBeamLength = value;
            Vector3 scale = transform.localScale;
            scale.z = value;
            transform.localScale = scale;
        }
    }
}
