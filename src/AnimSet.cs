using UnityEngine;

/// <summary>
/// Names the animation clips an agent's states play. The name is built from the current weapon's
/// type name (WeaponConfig.typeName, e.g. "Rifle" or "Shotgun"; DefaultWeaponPrefix when the agent
/// holds no gun), the motion and the hit part, e.g. "RifleRunForward", "ShotgunFire",
/// "InjuryHead", "RollLeft".
/// </summary>
public class AnimSet : MonoBehaviour
{
    public string DefaultWeaponPrefix = "Rifle";

    private Agent owner;

    void Awake()
    {
        owner = GetComponent<Agent>();
    }

    private string WeaponPrefix
    {
        get
        {
            GunData gun = owner != null ? owner.BlackBoard.GunData : null;
            if (gun != null && gun.WeaponConfig != null && !string.IsNullOrEmpty(gun.WeaponConfig.typeName))
            {
                return gun.WeaponConfig.typeName;
            }
            return DefaultWeaponPrefix;
        }
    }

    public string GetIdleAnim()
    {
        return WeaponPrefix + "Idle";
    }

    /// <summary>
    /// Walk or run by the blackboard's motion, then the move direction: "RifleRunStrafeLeft".
    /// </summary>
    public string GetMoveAnim()
    {
        string motion = owner.BlackBoard.MotionType == MotionEnumType.Walk ? "Walk" : "Run";
        MoveType move = owner.BlackBoard.MoveType == MoveType.None ? MoveType.Forward : owner.BlackBoard.MoveType;
        return WeaponPrefix + motion + move;
    }

    public string GetWeaponAnim(WeaponAction action)
    {
        return WeaponPrefix + action;
    }

    public string GetCrouchAnim()
    {
        return WeaponPrefix + "Crouch";
    }

    public string GetRollAnim(DirectionType direction)
    {
        return "Roll" + direction;
    }

    public string GetRotateAnim(RotationType rotation)
    {
        return "Rotate" + rotation;
    }

    public string GetInjuryAnimByHitPort(BodyPart part)
    {
        return "Injury" + (part == BodyPart.None ? BodyPart.Body : part);
    }
}
