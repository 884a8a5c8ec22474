using UnityEngine;

/// <summary>
/// The component that turns a player's input into the agent's desires.
/// </summary>
public class ComponentPlayer : MonoBehaviour
{
    public AgentHuman Owner { get; private set; }

    public bool IsRolling
    {
        get { return Owner.BlackBoard.MotionType == MotionEnumType.Roll; }
    }

    protected virtual void Awake()
    {
        Owner = GetComponent<AgentHuman>();
    }
}
