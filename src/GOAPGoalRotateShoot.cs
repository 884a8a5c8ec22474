/*
 * Gates a rotate-and-shoot goal behind a random roll on each evaluation, then makes it fully
 * relevant if the owner's RotateShoot flag is true. It plans toward that flag being false.
 */
using UnityEngine;

/// <summary>
/// RotateShoot goal
/// </summary>
public class GOAPGoalRotateShoot : GOAPGoal
{
	public GOAPGoalRotateShoot(Agent owner) : base(GOAPGoalType.RotateShoot, owner)
	{
	}

	public override void InitPlanning(WorldState startState, WorldState goalState)
	{
		goalState.SetProperty(PropertyKey.RotateShoot, false);
	}

	public override float GetMaxRelevancy()
	{
		return Owner.BlackBoard.GoapSetup.RotateShootRelevancy;
	}

	public override void CalculateGoalRelevancy()
	{
		GoalRelevancy = 0.0f;
		// The int overload excludes 100, so n is 1..99; a rotateShootRate of 30 passes 30 of 99
		// rolls, and a rate of 99 or more always passes.
		int n = Random.Range(1, 100);
		if (n > Owner.BlackBoard.rotateShootRate) return;
		if (Owner.WorldState.GetProperty (PropertyKey.RotateShoot).GetBool ()) {
			GoalRelevancy = Owner.BlackBoard.GoapSetup.RotateShootRelevancy;
		}
	}

	public override void SetDisableTime()
	{
		NextEvaluationTime = Owner.BlackBoard.GoapSetup.RotateShootDelay + Time.timeSinceLevelLoad;
    }

	public override bool IsWSSatisfiedForPlanning(WorldState worldState)
	{
		WorldStateProperty prop = Owner.WorldState.GetProperty(PropertyKey.RotateShoot);
        return prop.GetBool ();
    }
}
