/*
 * Finishes an aim guide sub-step. If the current blackboard actor already has a dangerous enemy,
 * the sub-step completes at once. Otherwise AimedFinishListener is parked in the static
 * aimeShotCall hook, and whichever code invokes that hook later runs the post-action and completes
 * the sub-step.
 */
using UnityEngine;
using LuaInterface;

public class AimShotAction : GuideBaseAction
{
    public delegate void AimedShotCall();
    public static AimedShotCall aimeShotCall;

    public override void InitGuideAttr(GuideAttr attr)
    {
        guideAttr = attr;
    }

    public override void PerformAction(string param)
    {
        base.PerformAction(param);
        AgentBlackBoard agentBlackBoard = BattleMgr.Ins.GetNowBlackActor();
        if (agentBlackBoard != null && agentBlackBoard.DangerousEnemy != null)
        {
            GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
        }
        else
        {
            aimeShotCall = AimedFinishListener;
        }
    }

    public override void FreeAction()
    {
        base.FreeAction();
    }

    public void AimedFinishListener()
    {
        // The hook is cleared before any other work, so the static delegate no longer points at
        // this action.
        aimeShotCall = null;
        GuideActionMgr.Instance.DealPostAction(guideAttr);
        GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
    }
}
