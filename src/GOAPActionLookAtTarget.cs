/*
 * Activate sets a deadline of _TURN_TIME ahead and calls Update at once, so the rotation is asked
 * for in the same frame. Update then points Desires.Rotation along the flat direction to Target
 * every frame. Target follows whichever agent the property picks at that moment.
 */
using UnityEngine;

/// <summary>
/// Turns toward the visible target, or the DangerousEnemy when none is seen. Done once the owner
/// faces it within 10 degrees (as the eyes judge LookingAtTarget) or after _TURN_TIME seconds.
/// </summary>
public class GOAPActionLookAtTarget : GOAPAction
{
    private float endTime;

    private readonly float _TURN_TIME = 1f;

    public GOAPActionLookAtTarget(Agent owner)
        : base(GOAPActionType.LookAtTarget, owner)
    {
    }

    public override void InitAction()
    {
        WorldEffects.SetProperty(PropertyKey.LookingAtTarget, true);
        Cost = 2.0f;
        Precedence = 50;
    }

    private Agent Target
    {
        get { return Owner.BlackBoard.VisibleTarget != null ? Owner.BlackBoard.VisibleTarget : Owner.BlackBoard.DangerousEnemy; }
    }

    public override bool ValidateContextPreconditions(WorldState current, bool planning)
    {
        return Target != null;
    }

    public override void Activate()
    {
        base.Activate();
        endTime = Time.timeSinceLevelLoad + _TURN_TIME;
        Update();
    }

    public override void Update()
    {
        if (Target == null)
            return;
        Vector3 dir = Target.Position - Owner.Position;
        dir.y = 0;
        if (dir != Vector3.zero)
            Owner.BlackBoard.Desires.Rotation.SetLookRotation(dir.normalized);
    }

    public override bool IsActionComplete()
    {
        // The deadline ends the turn even when the facing never gets within 10 degrees.
        if (Target == null || endTime < Time.timeSinceLevelLoad)
            return true;
        Vector3 dir = Target.Position - Owner.Position;
        dir.y = 0;
        // Both vectors are flattened, so height does not count. A target 3 m above and 4 m
        // straight ahead gives 0 degrees, not about 37.
        Vector3 forward = Owner.Forward;
        forward.y = 0;
        return Vector3.Angle(forward, dir) < 10f;
    }

    public override bool ValidateAction()
    {
        return Owner.IsAlive && Target != null;
    }
}
