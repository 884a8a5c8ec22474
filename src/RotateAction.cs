/*
 * Guide step for turning the view. Rocker input goes through CrossDectOnRockerEvent. If
 * triggerFinish is "rotate" (Aim mode), a frame is drawn over GuideMgr.fristEnemy with a guide
 * line from the tip box, and it is refreshed on every look drag. Completion then waits for the
 * static aimeShotCall hook. In any other case, triggerFinish is parsed as degrees, and horizontal
 * drag deltas are summed until they reach that value. The state is static because the static
 * filter and FindEnemy use it.
 */
using UnityEngine;
using LuaInterface;

public class RotateAction : GuideBaseAction {

    public delegate void AimedShotCall();
    public static AimedShotCall aimeShotCall;
    private Transform originParent;
    private Transform crossScreen;
    private Transform bg;
    public  static GameObject kuangObj;
    private GameObject line;
    public static GuideLine guideLine;
    public static float maxAngle;
    public static float nowAngle;

    /// <summary>
    /// A static copy of the attr, so the static FindEnemy knows which step to finish.
    /// </summary>
    private static GuideAttr tempGuideAttr;

    public enum RotateType {
        Aim = 0,
        Angle,
    }

    private static RotateType type;

    public static void CrossDectOnRockerEvent(Rocker.RockerData data)
    {
        if (data.name.Equals("CrossScreen"))
        {
            if (type == RotateType.Aim)
            {
                PlayerControlsMobile.OnRockerEvent(data);               
                setPos();
            }
            else
            {
                PlayerControlsMobile.OnRockerEvent(data);
                // Leftward drags subtract from the total. For example, with maxAngle 90, drags of
                // +60, -20 and +50 reach 90 on the third event.
                nowAngle += data.delta.x;
                if (nowAngle >= maxAngle)
                {
                    FindEnemy();
                }
            }
               
        } else
        {
            PlayerControlsMobile.OnRockerEvent(data);
        }
    }

    public override void InitGuideAttr(GuideAttr attr)
    {
        guideAttr = attr;
    }

    public override void PerformAction(string param)
    {
        base.PerformAction(param);
        tempGuideAttr = guideAttr;
        // Adding the filter and removing the normal handler leaves the filter as the only path to
        // the player controls.
        Rocker.RockerEvent += CrossDectOnRockerEvent;
        Rocker.RockerEvent -= PlayerControlsMobile.OnRockerEvent;
        nowAngle = 0f;
        if (guideAttr.triggerFinish.Equals("rotate"))
        {
            type = RotateType.Aim;
            aimeShotCall = FindEnemy;           
            line = GuideMgr.Instance.uiGuide.line;
            line.SetActive(true);
            guideLine = line.GetComponent<GuideLine>();
            setPos();
        }
        else
        {
            type = RotateType.Angle;
            // triggerFinish must be a number in this mode; float.Parse throws otherwise.
            maxAngle = float.Parse(guideAttr.triggerFinish);
            aimeShotCall = FindEnemy;
        }
      

        if (guideAttr.maskType == 1)
        {
            bg = GuideMgr.Instance.uiGuide.bgObject.transform;
            crossScreen = GameObject.Find("Client/UI Root/Battle/RockerCrossScreen").transform;
            originParent = crossScreen.transform.parent;
            crossScreen.transform.parent = bg;
            crossScreen.gameObject.SetActive(false);
            crossScreen.gameObject.SetActive(true);
        }
    }

    private static void setPos()
    {
        // The enemy's world position is projected to the screen with the main camera, then mapped
        // into UI world space with the NGUI camera, so the frame lands over the enemy on screen.
        Vector3 pos = GuideMgr.Instance.fristEnemy.transform.position;
        pos = Camera.main.WorldToScreenPoint(pos);
        pos = UICamera.currentCamera.ScreenToWorldPoint(pos);
        kuangObj = GuideMgr.Instance.uiGuide.kuangObject;
        kuangObj.transform.position = pos;
        Vector3 kuangPos = kuangObj.transform.localPosition;
        UISprite kuangSprite = UIHelper.Child(kuangObj.transform, "Sprite").gameObject.GetComponent<UISprite>();
        // The frame is raised by half the sprite height plus 30; for example, a sprite 100 high is
        // raised 80 above the projected point.
        kuangObj.transform.localPosition = new Vector3(kuangPos.x, kuangPos.y + kuangSprite.height / 2 + 30, 0);
        kuangObj.SetActive(true);
        GameObject textGo = GuideMgr.Instance.uiGuide.tipObject;
        UISprite bgSp = textGo.GetComponent<UISprite>();
        // The line runs from an offset corner of the tip box to a point one full sprite height
        // above the projected point.
        Vector3 to = new Vector3(kuangPos.x, kuangPos.y + kuangSprite.height, 0);
        Vector3 from = textGo.transform.localPosition + new Vector3(bgSp.width / 2, -bgSp.height / 2, 0);
        guideLine.SetDir(from, to);
    }

    public static void FindEnemy()
    {
        aimeShotCall = null;
        GuideActionMgr.Instance.DealPostAction(tempGuideAttr);
        GuideMgr.Instance.on_Trigger_SubStep_Finish(tempGuideAttr.guideStep, tempGuideAttr.guideSubStep);
    }

    public override void FreeAction()
    {
        base.FreeAction();
        // Clearing the hook stops a late invoke from finishing an already freed step.
        aimeShotCall = null;
        if (line != null)
        {
            line.SetActive(false);
        }
        if (kuangObj != null)
        {
            kuangObj.SetActive(false);
        }
        Rocker.RockerEvent -= CrossDectOnRockerEvent;
        Rocker.RockerEvent += PlayerControlsMobile.OnRockerEvent;
        if (guideAttr.maskType == 1)
        {
            crossScreen.transform.parent = originParent;
            crossScreen.gameObject.SetActive(false);
            crossScreen.gameObject.SetActive(true);
        }
    }
}
