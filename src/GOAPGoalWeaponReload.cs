/*
 * Requests a reload, planning toward WeaponLoaded true, when the owner's WeaponLoaded flag is
 * false and a current weapon exists that has ammo and is not busy. Relevancy is then the full
 * ReloadRelevancy, and re-evaluation waits ReloadDelay seconds.
 */
using UnityEngine;

/// <summary>
/// Weapon reload goal
/// </summary>
public class GOAPGoalWeaponReload : GOAPGoal
{
    public GOAPGoalWeaponReload(Agent owner) : base(GOAPGoalType.WeaponReload, owner)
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

        if (Owner.WorldState.GetProperty (PropertyKey.WeaponLoaded).GetBool ()) {
            return;
        }
        
        
		WeaponBase weapon = Owner.WeaponComponent.GetCurrentWeapon();
        if (weapon == null) {
            return;	
        }
         // A WeaponAmmo of zero or a busy weapon leaves relevancy at zero, even though the weapon
         // is flagged unloaded.
         if (weapon.WeaponAmmo != 0 && !weapon.IsBusy()) {
            GoalRelevancy = Owner.BlackBoard.GoapSetup.ReloadRelevancy;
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
