using UnityEngine;

/// <summary>
/// Moves along Desires.MoveDirection for as long as the controls ask (AtTargetPos false).
/// </summary>
public class GOAPActionMove : GOAPAction
{
    public GOAPActionMove(Agent owner)
        : base(GOAPActionType.Move, owner)
    {
    }

    public override void InitAction()
    {
        WorldEffects.SetProperty(PropertyKey.AtTargetPos, true);
        Cost = 5.0f;
        Precedence = 30;
    }

    public override void Activate()
    {
        base.Activate();
        Action = AgentActionFactory.Create(AgentActionFactory.Type.Move);
        Owner.BlackBoard.ActionAdd(Action);
    }

    public override void Deactivate()
    {
        // Ends the move, so the agent stops when the controls let go.
        if (Action != null && Action.IsActive())
            Action.SetSuccess();
        Action = null;
        base.Deactivate();
    }

    public override bool IsActionComplete()
    {
        return Owner.WorldState.GetProperty(PropertyKey.AtTargetPos).GetBool();
    }

    public override bool ValidateAction()
    {
        if (Action != null && Action.IsFailed())
            return false;

        return Owner.IsAlive;
    }
}
