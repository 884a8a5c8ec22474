/*
 * Hands out AgentAction instances from a per-type pool. Create takes a parked instance of the
 * requested Type, or builds the matching subclass if none is parked, then resets and activates it.
 * Collect marks an action unused and parks it in the queue for its own Type. Only Collect refills
 * a queue, so an action that is never collected simply stays out of the pool.
 */
using System.Collections.Generic;
using Debugger = LuaInterface.Debugger;

/// <summary>
/// 代理动作，复用对象池
/// </summary>
public static class AgentActionFactory
{
    /// <summary>
    /// Values are used directly as indexes into the pool array. Count must therefore stay last: it
    /// sizes the array and is not itself a creatable type.
    /// </summary>
    public enum Type
    {
        Idle,           // 缺省
        Move,           // 位移
        Sprint,         // 位移
        Goto,           // 行为树认可的功能：移动到指定位置
        Attack,         // 攻击
        Melee,			// 近战攻击
        Injury,         // 受伤
        Roll,           // 翻滚
        WeaponShow,     // 切换武器
        Rotate,         // 转身
        Use,            // 使用
        PlayAnim,       // 播放动作
        PlayIdleAnim,   // 随机播放动作(不断打断播放动作)
        Death,          // 死亡
        Knockdown,      // 击倒
        Teleport,       // 传送
        Reload,         // 装弹
        WeaponChange,   // 放大缩小武器
        UseItem,        // 使用道具
        Crouch,         // 蹲
        Jump,           // 跳跃
        BeDriven,       // 驾驶
        Suicide,        // 自杀
        EarlyWarning,   // 预警
        ReleaseSkill,   // 释放技能
        Count,          // 数量
    }
    /// <summary>
    /// One queue per Type value, indexed by (int)Type, holding the actions parked by Collect.
    /// </summary>
    private static Queue<AgentAction>[] unusedActions;
    static AgentActionFactory()
    {
        unusedActions = new Queue<AgentAction>[(int)Type.Count];
        for (Type i = 0; i < Type.Count; i++)
        {
            unusedActions[(int)i] = new Queue<AgentAction>();
        }
    }
    /// <summary>
    /// type must be below Count, because it indexes the pool before the switch runs; passing Count
    /// throws IndexOutOfRangeException.
    /// </summary>
    public static AgentAction Create(Type type)
    {
        int index = (int)type;
        AgentAction action;
        if (unusedActions[index].Count > 0)
        {
            action = unusedActions[index].Dequeue();
        }
        else
        {
            // Reached only when the pool for this type is empty. Sprint, WeaponShow, Use,
            // PlayIdleAnim, Knockdown and Teleport have no case here and fall to default.
            switch (type)
            {
                case Type.Idle:
                    action = new AgentActionIdle();
                    break;
                case Type.Move:
                    action = new AgentActionMove();
                    break;
                case Type.Rotate:
                    action = new AgentActionRotate();
                    break;
                case Type.Roll:
                    action = new AgentActionRoll();
                    break;
                case Type.Attack:
                    action = new AgentActionAttack();
                    break;
                case Type.Reload:
                    action = new AgentActionReload();
                    break;
                case Type.Death:
                    action = new AgentActionDeath();
                    break;
                case Type.Injury:
                    action = new AgentActionInjury();
                    break;
                case Type.Goto:
                    action = new AgentActionGoTo();
                    break;
                case Type.PlayAnim:
                    action = new AgentActionPlayAnim();
                    break;
                case Type.WeaponChange:
                    action = new AgentActionWeaponChange();
                    break;
                case Type.Crouch:
                    action = new AgentActionCrouch();
                    break;
                case Type.Jump:
                    action = new AgentActionJump();
                    break;
                case Type.BeDriven:
                    action = new AgentActionBeDriven();
                    break;
                case Type.Melee:
                    action = new AgentActionMelee();
                    break;
                case Type.Suicide:
                    action = new AgentActionSuicide();
                    break;
                case Type.EarlyWarning:
                    action = new AgentActionEarlyWarning();
                    break;
                case Type.ReleaseSkill:
                    action = new AgentActionReleaseSkill();
                    break;
                case Type.UseItem:
                    action = new AgentActionUseItem();
                    break;
                default:
                    // Returns null without touching the pool, so callers must handle a null action
                    // for the uncovered types.
                    Debugger.LogError("no AgentAction to create, type: {0}", type);
                    return null;
            }
        }
        // Runs for both reused and newly built actions, so a pooled action starts from the same
        // state as a fresh one before it is activated.
        action.Reset();
        action.SetActive();

        return action;
    }
    public static void Collect(AgentAction action)
    {
        action.SetUnused();
        // The queue is chosen from the action's own Type, not from the argument Create received.
        // Each subclass must report the Type it was created for, or it will later be handed out
        // under another type.
        unusedActions[(int)action.Type].Enqueue(action);
    }
}
