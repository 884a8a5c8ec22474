/*
 * Deactivates each comma-separated path under "Client/UI Root" and skips any path that is not
 * found. FreeAction does not show them again.
 */
using System.Collections;
using UnityEngine;

public class HideUIAction : GuideBaseAction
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
            // GameObject.Find returns only active objects, so a path that is already hidden is
            // simply skipped.
            GameObject go = GameObject.Find("Client/UI Root/" + actionParamSplite[i]);
            if (go != null)
            {
                go.SetActive(false);
            }
        }
    }

    public override void FreeAction()
    {
        base.FreeAction();
    }

    IEnumerator HideCoroutine(string param)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        string[] actionParamSplite = param.Split(new char[] { ',' });
        for (int i = 0; i < actionParamSplite.Length; i++)
        {
            GameObject go = GameObject.Find("Client/UI Root/" + actionParamSplite[i]);
            if (go != null)
            {
                go.SetActive(false);
            }
        }
    }
}
