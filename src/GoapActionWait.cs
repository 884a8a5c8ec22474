/*
 * Waits for a number of seconds read from the WaitTime world property, counted from activation.
 * The action is valid only while a target is visible, the owner is alive and the Wait property is
 * true; deactivation resets Wait and WaitTime.
 */
using UnityEngine;

public class GOAPActionWait : GOAPAction
{
    private float endTime;


    public GOAPActionWait(Agent agent)
        : base(GOAPActionType.Wait, agent)
    {
    }

    public override void InitAction()
    {
        WorldEffects.SetProperty(PropertyKey.Wait, false);
        Cost = 5.0f;
        Precedence = 10;
    }

    public override void Activate()
    {
        base.Activate();
        Wait();
    }

    public override void Deactivate()
    {
        Owner.WorldState.SetProperty(PropertyKey.Wait, false);
        Owner.WorldState.SetProperty(PropertyKey.WaitTime, 0.0f);
        base.Deactivate();
    }

    public override void Update()
    {

    }

    public void Wait()
    {
        // A missing WaitTime defaults to 0, which makes the wait complete on its first check.
        if (Owner.WorldState.GetProperty(PropertyKey.WaitTime) == null)
        {
            Owner.WorldState.SetProperty(PropertyKey.WaitTime, 0.0f);
        }

        // Example: WaitTime 2 at t=30 gives endTime 32.
        endTime = Owner.WorldState.GetProperty(PropertyKey.WaitTime).GetFloat() + Time.timeSinceLevelLoad;
    }

    public override bool IsActionComplete()
    {
        return endTime <= Time.timeSinceLevelLoad;
    }

    public override bool ValidateAction()
    {
        if (Owner.BlackBoard.VisibleTarget == null)
            return false;

        return Owner.IsAlive && Owner.WorldState.GetProperty(PropertyKey.Wait).GetBool();
    }
}
