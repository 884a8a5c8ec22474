/*
 * Scores reloading by how empty the current clip is, ignoring the WeaponLoaded flag, and plans
 * toward WeaponLoaded true. It stays at zero while WeaponAmmo is zero, the weapon is busy, or the
 * blackboard marks the owner busy with an action.
 */
using UnityEngine;

public class GOAPGoalWeaponReloadAI : GOAPGoal
{
	public GOAPGoalWeaponReloadAI(Agent agent) : base(GOAPGoalType.WeaponReloadAI, agent)
    {
    }

    public override void InitPlanning(WorldState startState, WorldState goalState)
    {
        goalState.SetProperty(PropertyKey.WeaponLoaded, true);
    }

    public override float GetMaxRelevancy()
    {
        return Owner.BlackBoard.GoapSetup.ReloadRelevancy;       
    }

    public override void CalculateGoalRelevancy()
    {
        GoalRelevancy = 0.0f;

        WeaponBase weapon = Owner.WeaponComponent.GetCurrentWeapon();
        if (weapon.WeaponAmmo == 0) {
            return;
        }
        if(weapon.IsBusy()) {
            return;
        }

		if (Owner.BlackBoard.BusyAction == true) {
			return;
		}

        // Relevancy is squared and cut below 0.4: with a ReloadRelevancy of 1 and a clip 3/10
        // full, 0.7 squares to 0.49 and counts, while at 5/10 the result of 0.25 is dropped.
        GoalRelevancy = Owner.BlackBoard.GoapSetup.ReloadRelevancy * (1f - (float)weapon.ClipAmmo / (float)weapon.MaxAmmoInClip);
		GoalRelevancy *= GoalRelevancy;
		if (GoalRelevancy < 0.4f) {
			GoalRelevancy = 0;
		}
	}

    public override void SetDisableTime()
    {
        NextEvaluationTime = Owner.BlackBoard.GoapSetup.ReloadDelay + Time.timeSinceLevelLoad;
    }

    public override bool IsWSSatisfiedForPlanning(WorldState worldState)
    {
        return worldState.GetProperty(PropertyKey.WeaponLoaded).GetBool() == true;
	}
}
