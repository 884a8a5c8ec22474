/*
 * Watches the hero's actions and, on the first injury that leaves health below 90 percent of its
 * maximum, advances the weapon-push step to 2.
 */
using System;
using UnityEngine;

public class AgentInjurePushWeapon : MonoBehaviour
{
    private bool isPush;
    public AgentHuman Owner { get; private set; }

    void Awake()
    {
        Owner = transform.GetComponent<AgentHuman>();
        Owner.BlackBoard.AimAnimationsEnabled = true;
        Owner.BlackBoard.ActionHandler += new AgentBlackBoard.AgentActionHandler(HandleAction);
    }

    public void HandleAction(AgentAction a)
    {
        // isPush limits this component to a single step request, even if the hero is injured
        // again.
        if (a.Type == AgentActionFactory.Type.Injury && Owner.BlackBoard.Health / Owner.BlackBoard.BaseSetup.MaxHealth < 0.9 && !isPush)
        {
            isPush = true;
            WeaponPushMgr.Instance.PushGunStep(2);
        }
    }
}
