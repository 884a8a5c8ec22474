/*
 * When the owner's agent enters, this advances the weapon push flow by step 1 in level 110103 or
 * step 3 in level 110202, then disables itself so it fires once; non-owner colliders are ignored.
 */
using UnityEngine;

/// <summary>
/// 推送枪
/// </summary>
public class SwitchPushGun : BaseSwitch
{
    private Agent agent;

    public override void OnTriggerEnter(Collider other)
    {
        agent = other.gameObject.GetComponent<Agent>();
        if (agent != null && agent.IsOwner)
        {
            if (LevelSys.Instance.GetCurLevelID() == 110103)
                WeaponPushMgr.Instance.PushGunStep(1);
            else if (LevelSys.Instance.GetCurLevelID() == 110202)
                WeaponPushMgr.Instance.PushGunStep(3);
            gameObject.SetActive(false);
        }
    }
}
