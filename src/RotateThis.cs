/*
 * Spins this object every frame at per-axis speeds in degrees per second.
 */
using UnityEngine;

public class RotateThis : MonoBehaviour {
    public float SpeedX;
    public float SpeedZ;
    public float SpeedY = 90;

    void Update()
    {
        this.transform.Rotate(new Vector3(SpeedX, SpeedY, SpeedZ)*Time.deltaTime);
    }
}
