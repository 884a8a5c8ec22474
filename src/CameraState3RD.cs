using UnityEngine;

/// <summary>
/// Third-person mode: the camera sits Distance behind and Height above the pivot passed to
/// Activate (the owner until then), looking along the desired rotation.
/// </summary>
public class CameraState3RD : CameraState
{
    private const float Distance = 3.5f;
    private const float Height = 2.0f;

    private Transform offsetTransform;
    private Transform pivot;

    public CameraState3RD(Agent owner) : base(owner)
    {
        GameObject offset = new GameObject("CameraOffset3RD");
        offsetTransform = offset.transform;
        offsetTransform.parent = owner.transform;
        pivot = owner.transform;
    }

    public override void Activate(Transform t)
    {
        base.Activate(t);
        if (t != null)
        {
            pivot = t;
        }
    }

    public override Transform GetDesiredCameraTransform()
    {
        Quaternion rotation = Owner.BlackBoard.Desires.Rotation;
        offsetTransform.position = pivot.position + Vector3.up * Height - rotation * Vector3.forward * Distance;
        offsetTransform.rotation = rotation;
        return offsetTransform;
    }
}
