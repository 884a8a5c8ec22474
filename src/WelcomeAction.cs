/*
 * Guide action that waits for a click on a UI object named by the parameter, then hides it and
 * finishes its substep.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class WelcomeAction : GuideBaseAction
{
    private GameObject clickObject;
    public WelcomeAction()
    {
    }
    /// <summary>
    /// 初始化动作属性
    /// </summary>
    /// <param name="attr"></param>
    public override void InitGuideAttr(GuideAttr attr)
    {
        guideAttr = attr;
    }

    IEnumerator DealClick(string param)
    {
        // The lookup runs at the end of the frame; GameObject.Find skips inactive objects, so the
        // target must be active by then.
        yield return new WaitForEndOfFrame();
        string path = GuideDefine.GUIDEUI_ROOT_PATH + param;
        clickObject = GameObject.Find(path);
        UIEventListener.Get(clickObject).onClick += ClickListener;
    }

    /// <summary>
    /// 执行动作
    /// </summary>
    /// <param name="param"></param>
    public override void PerformAction(string param)
    {
        base.PerformAction(param);
        Client.StartMonoCoroutine(DealClick(param));
       
    }
    public override void FreeAction()
    {
        base.FreeAction();
    }
    public void ClickListener(GameObject go)
    {
        // The object hides itself and drops the handler before the substep moves on.
        clickObject.SetActive(false);
        UIEventListener.Get(go).onClick -= ClickListener;
        GuideActionMgr.Instance.DealPostAction(guideAttr);
        GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
    }
}
