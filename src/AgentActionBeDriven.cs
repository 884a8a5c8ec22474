/*
 * Action of type BeDriven that carries one public IsDriven flag.
 */
using UnityEngine;

public class AgentActionBeDriven : AgentAction
{
    public bool IsDriven;

    public AgentActionBeDriven()
        : base(AgentActionFactory.Type.BeDriven)
    {
    }
}
