/*
 * Deals collision damage for the parent agent every fifth frame while that agent is being driven.
 * Its BeDriven actions switch the damage on and off.
 */
using UnityEngine;

public class Mangle : ExplosionImpulse
{
	
	private Agent Owner;
    private bool isActive=false;
	
	// Use this for initialization
	protected override void Awake ()
	{
        base.Awake();

		Owner=this.GetComponentInParent<Agent>();
        Owner.BlackBoard.ActionHandler += HandleAction;

        Agent = Owner;
		oDamage=DamageWayType.Collision;		
	}

  
	
    public void HandleAction(AgentAction a)
    {
        if (a.Type == AgentActionFactory.Type.BeDriven)
        {
            AgentActionBeDriven be = a as AgentActionBeDriven;
            isActive = be.IsDriven;
        }
    }

    private void Update()
    {
        // The frame-count modulo limits damage to one call per five frames.
        if (isActive && Time.frameCount % 5 == 0)
        {
            ApplyDamage();
        }
    }
	
}
