/*
 * Turns an agent's death into an explosion. Start finds the parent Agent, subscribes to its action
 * events and sets the damage from the model's attack value if present. A Death action then calls
 * ApplyDamage.
 */
using UnityEngine;

public class SuicideExplosion : ExplosionImpulse {
    private Agent Owner;
    void Start()
    {
        Owner = GetComponentInParent<Agent>();
        // Start needs a parent Agent with a BlackBoard.
        Owner.BlackBoard.ActionHandler += HandleAction;
        oDamage = DamageWayType.Explosion;
        this.Agent = Owner;
        if (Owner.BlackBoard.ModelData != null)
        {
            this.BaseDamage = Owner.BlackBoard.ModelData.EAttr.attack;
        }
        this.WeaponID = 0;
        ImpulseRate = 1.0f;
    }

    public void HandleAction(AgentAction a)
    {
        if (a.Type == AgentActionFactory.Type.Death)
        {
            ApplyDamage();
        }
    }
}
