/*
 * GOAP planner action that, once activated in the Normal state, creates a release-skill agent
 * action, queues it on the owner's blackboard and switches to Execing. It requires facing the
 * target and being within weapon range, and it produces KillTarget. It reports completion when the
 * queued action succeeds, its cast animation ends, or the state is Fail. Deactivate returns the
 * state to Normal so that the next activation queues a fresh action.
 */
using System;
using UnityEngine;

public class GOAPActionReleaseSkill : GOAPAction
{
    public enum EState
    {
        Normal,
        Waiting,
        Execing,
        Fail,
    }

    //延迟时间后释放技能
    public float delayTime = 0.0f;

    //放技能第几个
    public int seqIndex = 0;

    public int releaseSkillId;

    public EState state = EState.Normal;

    public GOAPActionReleaseSkill(Agent agent)
       : base(GOAPActionType.ReleaseSkill, agent)
    {
    }

    public override void InitAction()
    {
        WorldEffects.SetProperty(PropertyKey.KillTarget, true);
        //需要瞄准
        WorldPreconditions.SetProperty(PropertyKey.LookingAtTarget, true);
        //需要在武器射程内
        WorldPreconditions.SetProperty(PropertyKey.InWeaponRange, true);

        Cost = 5f;
        Precedence = 30;
        Interruptible = false;      //在释放动作时, 不能被打断
    }

    public override void Activate()
    {
        base.Activate();
        // Action is cleared before the state check, so activating again while Execing leaves
        // Action null.
        Action = null;

        if (state == EState.Normal)
        {
            var action = AgentActionFactory.Create(AgentActionFactory.Type.ReleaseSkill) as AgentActionReleaseSkill;
            // Owner-controlled agents cast the fixed skill 1001, while other agents set
            // AutoRelease instead of a skill id.
            if (Owner.IsOwner)
            {
                action.SkillId = 1001;
            }
            else
            {
                action.AutoRelease = true;
            }

            Action = action;

            Owner.BlackBoard.ActionAdd(Action);
            state = EState.Execing;
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
        state = EState.Normal;
    }

    public override bool IsActionComplete()
    {
        if (Action != null && Action.IsSuccess())
        {
            return true;
        }

        if(Action != null)
        {
            var action = Action as AgentActionReleaseSkill;
            if (action != null && action.IsCastAnimationEnd)
            {
                return true;
            }
        }

        if (state == EState.Fail)
        {
            return true;
        }

        return false;
    }

    public override bool ValidateAction()
    {
        // Validity depends only on the owner being alive, not on the target or range.
        return Owner.IsAlive;
    }
}
