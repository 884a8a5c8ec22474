/*
 * Builds GOAP planner actions for an agent. CreateAction maps a GOAPActionType to its GOAPAction
 * subclass, constructs it with the owning Agent, and calls InitAction before returning it. Nothing
 * is pooled or cached, so every call yields a separate instance whose state belongs to the caller.
 * Types with no mapping are logged and produce null.
 */
using Debugger = LuaInterface.Debugger;
/// <summary>
/// GOAP动作构建工厂类，每次创建实体都是new出来的
/// </summary>
public class GOAPActionFactory
{
    /// <summary>
    /// Holds no state; all creation goes through the static CreateAction.
    /// </summary>
    public GOAPActionFactory()
    {
    }
    /// <summary>
    /// 创建状态,该处是new创建，而非花池
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static GOAPAction CreateAction(Agent owner, GOAPActionType type)
    {
        GOAPAction action;
        // Several enum names differ from their class names: GotoPatrolRange builds
        // GOAPActionGoToPatrol, GotoPathPoint builds GOAPActionGoToPath, GotoRandomNearPoint
        // builds GOAPActionGoToNearPoint, and AIThrow builds GOAPActionThrowAI.
        switch (type)
        {
            case GOAPActionType.Move:
                action = new GOAPActionMove(owner);
                break;
            case GOAPActionType.Goto:
                action = new GOAPActionGoTo(owner);
                break;
            case GOAPActionType.Roll:
                action = new GOAPActionRoll(owner);
                break;
            case GOAPActionType.WeaponReload:
                action = new GOAPActionWeaponReload(owner);
                break;
            case GOAPActionType.PlayAnim:
                action = new GOAPActionPlayAnim(owner);
                break;
            case GOAPActionType.FireAI:
                action = new GOAPActionFireAI(owner);
                break;
            case GOAPActionType.LookAtTarget:
                action = new GOAPActionLookAtTarget(owner);
                break;
            case GOAPActionType.CheckLostEnemy:
                action = new GOAPActionCheckLostEnemy(owner);
                break;
            case GOAPActionType.Fallback:
                action = new GOAPActionFallback(owner);
                break;
            case GOAPActionType.CheckEvent:
                action = new GOAPActionCheckEvent(owner);
                break;
            case GOAPActionType.GotoWeaponRange:
                action = new GOAPActionGoToWeaponRange(owner);
                break;
            case GOAPActionType.FireAI_Shooter:
                action = new GOAPActionFireAI_Shooter(owner);
                break;
            case GOAPActionType.GotoPatrolRange:
                action = new GOAPActionGoToPatrol(owner);
                break;
            case GOAPActionType.Melee:
                action = new GOAPActionMelee(owner);
                break;
            case GOAPActionType.GotoMeleeRange:
                action = new GOAPActionGoToMeleeRange(owner);
                break;
            case GOAPActionType.Suicide:
                action = new GOAPActionSuicide(owner);
                break;
            case GOAPActionType.GotoPathPoint:
                action = new GOAPActionGoToPath(owner);
                break;
            case GOAPActionType.GotoRandomNearPoint:
                action = new GOAPActionGoToNearPoint(owner);
                break;
            case GOAPActionType.Warning_FireAI:
                action = new GOAPActionWarningFireAI(owner);
                break;
            case GOAPActionType.ReleaseSkill:
                action = new GOAPActionReleaseSkill(owner);
                break;
            case GOAPActionType.AwaysFight:
                action = new GOAPActionAwaysFight(owner);
                break;
            case GOAPActionType.FindTarget:
                action = new GOAPActionFindTarget(owner);
                break;
            case GOAPActionType.RotateShoot:
                action = new GOAPActionRotateShoot(owner);
                break;
            case GOAPActionType.FightBack:
                action = new GOAPActionFightBack(owner);
                break;
            case GOAPActionType.UseGadget:
                action = new GOAPActionUseGadget(owner);
                break;
            case GOAPActionType.AIThrow:
                action = new GOAPActionThrowAI(owner);
                break;
            case GOAPActionType.Wait:
                action = new GOAPActionWait(owner);
                break;
            // Any enum value without a case lands here. The caller receives null and must check
            // for it before use.
            default:
                Debugger.LogError("GOAPActionFactory -  unknow state " + type);
                return null;
        }
        // Runs only on a successfully constructed action, after the owner has been passed in, so
        // every non-null result is already initialised.
        action.InitAction();
        return action;
    }
}
