/*
 * Triggers a dodge once the blackboard's Dodge value reaches 20 on a 0-100 scale by setting the
 * owner's InDodge flag, and plans toward InDodge false. This goal only ever sets the flag to true,
 * so relevancy stays full whenever the flag is true, even if Dodge has since dropped.
 */
using UnityEngine;
/// <summary>
/// Roll goal
/// </summary>
public class GOAPGoalRoll : GOAPGoal
{
    public GOAPGoalRoll(Agent owner) : base(GOAPGoalType.Roll, owner)
    {
    }

    public override void InitPlanning(WorldState startState, WorldState goalState)
    {
        goalState.SetProperty(PropertyKey.InDodge, false);
    }

    public override float GetMaxRelevancy()
    {
        return Owner.BlackBoard.GoapSetup.DodgeRelevancy;
    }

    public override void CalculateGoalRelevancy()
    {
        GoalRelevancy = 0.0f;

        float hpMax = 1.0f;
        // A Dodge of 25 gives 0.25 and raises the flag; a Dodge of 15 gives 0.15 and leaves the
        // flag as it was.
        hpMax *= Owner.BlackBoard.Dodge / 100f;
        if (hpMax >= 0.2f)
        {
            Owner.WorldState.SetProperty(PropertyKey.InDodge, true);
        }
        if (Owner.WorldState.GetProperty(PropertyKey.InDodge).GetBool())
        {
            GoalRelevancy = Owner.BlackBoard.GoapSetup.DodgeRelevancy;
        }
    }

    public override void SetDisableTime()
    {
        NextEvaluationTime = Owner.BlackBoard.GoapSetup.DodgeDelay + Time.timeSinceLevelLoad;
    }

    public override bool IsWSSatisfiedForPlanning(WorldState worldState)
    {
        return worldState.GetProperty(PropertyKey.InDodge).GetBool() == false;
    }
}
