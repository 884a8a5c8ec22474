using UnityEngine;

/// <summary>
/// Auto fire for the local player: while the EnableAutoFire setting is on, the trigger is held as
/// long as a living enemy's hit zone is under the sight (on the aim ray) and the agent can fire,
/// and released when the enemy leaves the sight. With the setting off it leaves the trigger to
/// the fire button.
/// </summary>
public class ComponentAutoFireOwner : MonoBehaviour
{
    private const float SightDistance = 100f;

    private Agent owner;
    private CVar enableAutoFire;
    private bool firing;

    void Awake()
    {
        owner = GetComponent<Agent>();
        enableAutoFire = CVar.GetSafeCvar("EnableAutoFire", true);
    }

    void LateUpdate()
    {
        bool wantFire = enableAutoFire.Boolean && owner.IsOwner && owner.IsAlive && !owner.BlackBoard.DontUpdate
            && !owner.BlackBoard.Stop && EnemyUnderSight();

        if (wantFire)
        {
            if (owner.CanFire())
            {
                owner.BlackBoard.Desires.WeaponTriggerOn = true;
                firing = true;
            }
        }
        else if (firing)
        {
            owner.BlackBoard.Desires.WeaponTriggerOn = false;
            firing = false;
        }
    }

    private bool EnemyUnderSight()
    {
        Vector3 origin = owner.CameraFPPNode != null ? owner.CameraFPPNode.position : owner.BlackBoard.Desires.FireShotPos;
        Vector3 dir = owner.BlackBoard.Desires.Rotation * Vector3.forward;

        RaycastHit hit;
        if (!Physics.Raycast(origin, dir, out hit, SightDistance, ObjectLayerMask.ProjectileMask))
        {
            return false;
        }

        HitZone zone = hit.transform.GetComponent<HitZone>();
        Agent target = zone != null ? zone.HitZoneOwner as Agent : null;
        return target != null && target != owner && target.IsAlive && !target.IsFriend(owner);
    }
}
