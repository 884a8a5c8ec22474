/*
 * Guides the player to tap one or more NGUI widgets under "Client/UI Root". PerformAction defers
 * DealClick to the end of the frame. DealClick finds the widgets and hooks ClickListener. For
 * maskType 1 it moves the first widget under the guide's bg overlay. It also borrows a pointer
 * effect and places it beside that widget: an arrow rotated by angle, or a finger. ClickListener
 * then unhooks every widget, restores the parents, runs the post-action, finishes the sub-step and
 * hands the click to the widget's saved handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class ClickAction : GuideBaseAction
{
    /// <summary>
    /// This is the original parent of clickObject, restored after the click when maskType is 1.
    /// </summary>
    private GameObject parent;
    private GameObject clickObject;
    /// <summary>
    /// fire is the borrowed pointer effect from uiGuide, and fireParent is where it came from.
    /// </summary>
    private GameObject fire;
    private Transform fireParent;
    private List<GameObject> clickObjects = new List<GameObject>();
    /// <summary>
    /// Holds the single target's previous onClick handler, saved before ClickListener replaces it.
    /// </summary>
    private UIEventListener.VoidDelegate  CallBack;
    public override void InitGuideAttr(GuideAttr attr)
    {
        guideAttr = attr;
    }

    IEnumerator DealClick(string param)
    {
        // GameObject.Find only sees active objects, so waiting lets widgets activated earlier in
        // this frame be found.
        yield return new WaitForEndOfFrame();
        if (param.Contains(","))
        {
            // For a list such as "Battle/A,Battle/B", both widgets are hooked with +=, so their
            // own handlers stay attached. The first widget becomes clickObject, the one used for
            // the mask and the pointer.
            string[] widgetNames = param.Split(new char[] { ',' });
            clickObjects.Clear();
            for (int i = 0; i < widgetNames.Length;i++)
            {
                string clickName = "Client/UI Root/" + widgetNames[i];
                if (i == 0)
                {
                    clickObject = GameObject.Find(clickName);
                    UIEventListener.Get(clickObject).onClick += ClickListener;
                    clickObjects.Add(clickObject);
                }
                else
                {
                    GameObject go = GameObject.Find(clickName);
                    UIEventListener.Get(go).onClick += ClickListener;
                    clickObjects.Add(go);
                }
            }
        }
        else
        {
            clickObject = GameObject.Find("Client/UI Root/" + param);
            if (clickObject == null)
            {
                Debugger.Log("guideAttr--->" + guideAttr.guideStep + "   " + guideAttr.guideSubStep + "   " + param);
            }
             // With a single widget, its handler is saved and then overwritten, so only
             // ClickListener runs until the click restores the saved handler.
             CallBack = UIEventListener.Get(clickObject).onClick;
            UIEventListener.Get(clickObject).onClick = ClickListener;
        }
        if (guideAttr.maskType == 1)
        {
            GameObject whiteBgObject = GameObject.Find("Client/UI Root/Guide/bg");
            parent = clickObject.transform.parent.gameObject;
            // Moving the widget under bg lifts it above the mask. Switching it off and on re-runs
            // OnDisable and OnEnable so it picks up its new parent.
            clickObject.transform.parent = whiteBgObject.transform;
            clickObject.SetActive(false);
            clickObject.SetActive(true);
        }
        if (guideAttr.angle != 0)
        {
            // Only the last three digits are used as the z rotation; for example, 1090 gives 90
            // degrees.
            int angle = guideAttr.angle % 1000;
            fire = GuideMgr.Instance.uiGuide.fire;
            fireParent = fire.transform.parent.transform;
            fire.transform.parent = clickObject.transform.parent;
            fire.transform.localPosition = clickObject.transform.localPosition;

            float rotate_z = float.Parse(angle.ToString());
            Quaternion q = new Quaternion();
            q.eulerAngles = new Vector3(0f, 0f, rotate_z);
            fire.transform.localRotation = q;
            fire.SetActive(true);
        }
        else
        {
            // An angle of 0 selects the finger effect, which is placed without rotation.
            fire = GuideMgr.Instance.uiGuide.fingersClick;
            fireParent = fire.transform.parent.transform;

            fire.transform.parent = clickObject.transform.parent;
            fire.transform.localPosition = clickObject.transform.localPosition;
            fire.SetActive(true);
        }
    }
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
        // The clicked object and every listed widget are unhooked, so a second tap does not finish
        // the sub-step again.
        UIEventListener.Get(go).onClick -= ClickListener;
        foreach (GameObject widget in clickObjects)
        {
            if (widget != null)
            {
                UIEventListener.Get(widget).onClick -= ClickListener;
            }
        }
        clickObjects.Clear();
        GuideActionMgr.Instance.DealPostAction(guideAttr);
        int type = guideAttr.maskType;
        if (type == 1 && clickObject != null)
        {
            clickObject.transform.parent = parent.transform;
        }
        // Toggling active refreshes the widget after it returns to its original parent.
        clickObject.SetActive(false);
        clickObject.SetActive(true);
        if (fire != null)
        {
            fire.transform.parent = fireParent;
        }
        fire.SetActive(false);
        GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
        if (CallBack != null)
        {
            if( guideAttr.actionParam.Contains(","))
            {
                CallBack.Invoke(go);
                return;
            }
            // The saved handler is put back on the widget and then called once with the clicked
            // object, so this tap still does the widget's normal job.
            UIEventListener.Get(go).onClick = CallBack;
            CallBack.Invoke(go);
        }

    }
}
