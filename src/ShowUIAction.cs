/*
 * Counterpart of HideUIAction: it activates each comma-separated path under "Client/UI Root" and
 * skips any that GameObject.Find does not return. FreeAction only restarts AI.
 */
using UnityEngine;

public class ShowUIAction : GuideBaseAction
{
    public override void InitGuideAttr(GuideAttr attr)
    {
        guideAttr = attr;
    }
    public override void PerformAction(string param)
    {
        base.PerformAction(param);
        string[] actionParamSplite = param.Split(new char[] { ',' });
        for (int i = 0; i < actionParamSplite.Length; i++)
        {
            GameObject go = GameObject.Find("Client/UI Root/" + actionParamSplite[i]);
            if (go != null)
            {
                go.SetActive(true);
            }
        }
    }

    public override void FreeAction()
    {
        base.FreeAction();
    }
}
