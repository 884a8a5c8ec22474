using UnityEngine;

/// <summary>
/// Sees to the event in the Event property: turns toward where its fact happened and looks for a
/// moment. Clears Event on exit only while it still holds the event checked, as CheckLostEnemy
/// does.
/// </summary>
public class GOAPActionCheckEvent : GOAPAction
{
    private EventTypes checkingEvent;
    private float endTime;

    public GOAPActionCheckEvent(Agent owner)
        : base(GOAPActionType.CheckEvent, owner)
    {
    }

    public override void InitAction()
    {
        WorldEffects.SetProperty(PropertyKey.Event, EventTypes.None);
        Cost = 2.0f;
        Precedence = 60;
    }

    public override bool ValidateContextPreconditions(WorldState current, bool planning)
    {
        WorldStateProperty prop = Owner.WorldState.GetProperty(PropertyKey.Event);
        return prop != null && prop.GetEvent() != EventTypes.None;
    }

    public override void Activate()
    {
        base.Activate();
        checkingEvent = Owner.WorldState.GetProperty(PropertyKey.Event).GetEvent();
        Fact fact = Owner.Memory.GetValidFact(checkingEvent);
        if (fact != null)
        {
            Vector3 dir = fact.Position - Owner.Position;
            dir.y = 0;
            if (dir != Vector3.zero)
                Owner.BlackBoard.Desires.Rotation.SetLookRotation(dir.normalized);
        }
        endTime = Time.timeSinceLevelLoad + Random.Range(0.5f, 1.5f);
    }

    public override void Deactivate()
    {
        WorldStateProperty prop = Owner.WorldState.GetProperty(PropertyKey.Event);
        if (prop != null && prop.GetEvent() == checkingEvent)
            Owner.WorldState.SetProperty(PropertyKey.Event, EventTypes.None);
        base.Deactivate();
    }

    public override bool IsActionComplete()
    {
        // An enemy seen meanwhile ends the look at once.
        return endTime < Time.timeSinceLevelLoad || Owner.BlackBoard.VisibleTarget != null;
    }

    public override bool ValidateAction()
    {
        return Owner.IsAlive;
    }
}
