/*
 * Maps a GOAPGoalType to a new goal object for the given agent, with one class for each listed
 * type. Each call constructs a fresh instance, so two calls for the same type and agent give
 * separate goals. An unlisted type logs an error naming the type and the agent, and yields null.
 */
using UnityEngine;
using LuaInterface;

public class GOAPGoalFactory {

    /// <summary>
    /// Callers must handle a null result, since any type not listed below returns null after
    /// logging; owner.name is read only on that path.
    /// </summary>
    public static GOAPGoal Create(GOAPGoalType type, Agent owner) {
        GOAPGoal goal = null;
        switch (type) {
            case GOAPGoalType.Move:
                goal = new GOAPGoalMove(owner);
                break;
            case GOAPGoalType.Roll:
                goal = new GOAPGoalRoll(owner);
                break;
            case GOAPGoalType.WeaponReload:
                goal = new GOAPGoalWeaponReload(owner);
                break;
            case GOAPGoalType.WeaponReloadAI:
                goal = new GOAPGoalWeaponReloadAI(owner);
                break;
            case GOAPGoalType.PlayAnim:
                goal = new GOAPGoalPlayAnim(owner);
                break;
            case GOAPGoalType.LookAtTarget:
                goal = new GOAPGoalLookAtTarget(owner);
                break;
            case GOAPGoalType.KillTarget:
                goal = new GOAPGoalKillTarget(owner);
                break;
            case GOAPGoalType.CheckEvent:
                goal = new GOAPGoalCheckEvent(owner);
                break;
            case GOAPGoalType.Patrol:
                goal = new GOAPGoalPatrol(owner);
                break;
            case GOAPGoalType.Melee:
                goal = new GOAPGoalMelee(owner);
                break;
            case GOAPGoalType.GotoRandomNearPoint:
                // GotoRandomNearPoint builds a GOAPGoalGotoNearPoint, even though the type and
                // class names differ.
                goal = new GOAPGoalGotoNearPoint(owner);
                break;
            case GOAPGoalType.AwaysFight:
                goal = new GOAPGoalAwaysFight(owner);
                break;
            case GOAPGoalType.FindTarget:
                goal = new GOAPGoalFindTarget(owner);
                break;
            case GOAPGoalType.RotateShoot:
                goal = new GOAPGoalRotateShoot(owner);
                break;
            case GOAPGoalType.FightBack:
                goal = new GOAPGoalFightBack(owner);
                break;
            case GOAPGoalType.UseGadget:
                goal = new GOAPGoalUseGadget(owner);
                break;
            case GOAPGoalType.Wait:
                goal = new GOAPGoalWait(owner);
                break;
            default:
                Debugger.LogError("Unknow goal " + type + " for " + owner.name);
                return null;
        }
        return goal;
    }
}
