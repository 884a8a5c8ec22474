/*
 * Completes a guide sub-step when the player enters a vehicle. PerformAction parks
 * AimedFinishListener in the static enterVehiclerCall hook, and invoking the hook clears it, runs
 * the post-action and finishes the sub-step.
 */
using UnityEngine;
using LuaInterface;

public class EnterVehiclerAction : GuideBaseAction
{
    public delegate void EnterVehiclerCall();
    public static EnterVehiclerCall enterVehiclerCall;

    public override void InitGuideAttr(GuideAttr attr)
    {
        guideAttr = attr;
    }

    public override void PerformAction(string param)
    {
        base.PerformAction(param);
        enterVehiclerCall = AimedFinishListener;
    }

    public override void FreeAction()
    {
        // Delegate equality compares both target and method, so only this instance's own listener
        // is cleared. A hook set by a newer action survives.
        if (enterVehiclerCall == (EnterVehiclerCall)AimedFinishListener)
            enterVehiclerCall = null;
        base.FreeAction();
    }

    public void AimedFinishListener()
    {
        enterVehiclerCall = null;
        GuideActionMgr.Instance.DealPostAction(guideAttr);
        GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
    }
}
