using UnityEngine;

/// <summary>
/// Death mode: from where the agent fell, the camera rises Height above the body and looks down at
/// it.
/// </summary>
public class CameraStateDeath : CameraState
{
    private const float Height = 4.0f;

    private Transform offsetTransform;
    private Vector3 bodyPosition;

    public CameraStateDeath(Agent owner) : base(owner)
    {
        offsetTransform = new GameObject("CameraOffsetDeath").transform;
        offsetTransform.parent = owner.transform;
    }

    public override void Activate(Transform t)
    {
        base.Activate(t);
        bodyPosition = (t != null ? t : Owner.Transform).position;
    }

    public override Transform GetDesiredCameraTransform()
    {
        offsetTransform.position = bodyPosition + Vector3.up * Height - Owner.Transform.forward;
        offsetTransform.rotation = Quaternion.LookRotation(bodyPosition - offsetTransform.position);
        return offsetTransform;
    }
}
