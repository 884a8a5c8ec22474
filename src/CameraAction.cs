/*
 * Guide action for the "camera" type that does only the base work: performing pauses all AI,
 * freeing restarts it, and its UI and click hooks are empty.
 */
using UnityEngine;

public class CameraAction : GuideBaseAction
{
    public override void InitGuideAttr(GuideAttr attr)
    {
        guideAttr = attr;
    }
    public override void PerformAction(string param)
    {
        base.PerformAction(param);
    }

    public override void FreeAction()
    {
        base.FreeAction();
    }

    public void ShowGuideUI()
    {
    }

    public void ClickListener(GameObject go)
    {
    }
}
