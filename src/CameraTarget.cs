/*
 * Abstract MonoBehaviour base for what a camera follows: it holds the current and previous
 * EnumState and an origin transform, and subclasses supply the camera transform, eye position,
 * rolling, alive and ignored-collider queries.
 */
using UnityEngine;

public abstract class CameraTarget : MonoBehaviour 
{
    public enum EnumState
    {
        ThirdPerson = 0,
        Knockdown = 1,
        FirstPerson = 2,
        Death = 3,
    }
    public EnumState StateType = EnumState.FirstPerson;
    public EnumState LastStateType;
    protected CameraTarget()
    {

    }

    public Transform CameraOrigin { get; set; }

    virtual public Vector3 CameraPosition { get; set; }
    virtual public Vector3 CameraDirection { get; set; }

    public abstract Transform GetDesiredCameraTransform();
    public abstract Vector3 GetEyePosition();
    public abstract bool IsRolling();
    public abstract bool IsAlive();
    public abstract Collider IgnoredCollider();
}
