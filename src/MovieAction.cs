/*
 * Finishes a sub-step after a fixed one-second wait: the coroutine runs the post-action and then
 * reports the sub-step as done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class MovieAction : GuideBaseAction
{
    public override void InitGuideAttr(GuideAttr attr)
    {
        guideAttr = attr;
    }

    public override void PerformAction(string param)
    {
        base.PerformAction(param);
        // This reads guideAttr.actionParam, not param, so as a pre-action or post-action it still
        // receives the main action's parameter.
        string cutScene = guideAttr.actionParam;
        Client.StartMonoCoroutine(OnStartCutScene(cutScene));
    }
    IEnumerator OnStartCutScene(string cutScene)
    {
        yield return new WaitForSeconds(1f);
        GuideActionMgr.Instance.DealPostAction(guideAttr);
        GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
    }

    public override void FreeAction()
    {
        base.FreeAction();
    }
}
