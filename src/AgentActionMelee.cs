/*
 * Melee action holding the melee kind and the target agent.
 */
using UnityEngine;

public class AgentActionMelee : AgentAction
{
    public AgentActionMelee()
        : base(AgentActionFactory.Type.Melee)
    {
    }

    public MeleeType MeleeType;

    public Agent Target;

    /// <summary>
    /// Clears only Target; MeleeType keeps its last value.
    /// </summary>
    public override void Reset()
    {
        Target = null;
    }
}
