/*
 * Guide step for walking to a trigger. It routes rocker input through MoveDectOnRockerEvent. It
 * spawns a marker prefab at the trigger position, found by parsing the number in triggerFinish.
 * For maskType 1 it lifts the move rocker above the mask. For Forward or RightForward it shows a
 * direction arrow. FreeAction undoes all of this, runs the post-action, destroys the marker and
 * unloads unused assets. The direction and knob fields are static because the static filter reads
 * them, so only one move step is tracked at a time.
 */
using UnityEngine;
using LuaInterface;

public class MoveAction : GuideBaseAction {
    public enum MoveDir
    {
        Forward = 0,
        RightForward = 1,
        None = 2,
    }

    private GameObject markObject;
    private Transform bg;
    private Transform originParent;
    private Transform moveRocker;
    private GameObject moveEffect;
    private Transform moveEffctParent;
    private Transform moveBg;
    public static Transform moveCenter;
    /// <summary>
    /// Set by PerformAction and read by the static rocker filter.
    /// </summary>
    private static MoveDir type;
    public static void MoveDectOnRockerEvent(Rocker.RockerData data)
    {
        if (data.name.Equals("Move"))
        {
            // Forward-only: the knob and the offset lose their x part, and a negative y becomes 0.
            // For example, an offset of (-0.3, -0.5) becomes (0, 0), and (0.4, 0.7) becomes (0,
            // 0.7).
            if (type == MoveDir.Forward)            
            {
                float y = moveCenter.transform.localPosition.y;
                y = y < 0 ? 0 : y;
                moveCenter.transform.localPosition = new Vector3(0f, y, 0f);
                float y1 = data.offset.y;
                y1 = y1 < 0 ? 0 : y1;
                data.offset.Set(0, y1);
                PlayerControlsMobile.OnRockerEvent(data);
            }
            else
            {
                // RightForward and None pass the input through unchanged; they differ only in the
                // arrow shown.
                PlayerControlsMobile.OnRockerEvent(data);
            }
        }
        else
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
        Rocker.RockerEvent -= PlayerControlsMobile.OnRockerEvent;
        Rocker.RockerEvent += MoveDectOnRockerEvent;
        UnityEngine.Object obj = UnGfx.Load("Prefabs/ef_xinshouyindao");
        markObject = GameObject.Instantiate(obj) as GameObject;

        string name = guideAttr.triggerFinish;
        string substr = "boxcollider_";
        // A value such as "boxcollider_3" yields 3, which selects flock index 2 because the lookup
        // is zero-based. The substring is everything after the prefix.
        int index = name.IndexOf(substr);
        int num = int.Parse(name.Substring(index + substr.Length, name.Length - index - substr.Length));
        GuideFlockDataCenter guideFlockDataCenter = GuideMgr.Instance.GetGuideFlockDataCenter();
        LevelFlock flock = guideFlockDataCenter.GetLevelGuideFlock(num - 1);
        GameObject root = guideFlockDataCenter.GetGuideRootGameObject();

        markObject.transform.parent = root.transform;

        Vector3 position = flock.Trigger.normalAttr.Position;
        // The marker keeps the trigger's x and z and starts at a fixed local height before
        // AdjustCharacterToLand is applied.
        markObject.transform.localPosition = new Vector3(position.x, 4.82f, position.z);
        markObject.transform.localScale = Vector3.one;
        Utility_GameObject.AdjustCharacterToLand(markObject);

        moveRocker = GameObject.Find("Client/UI Root/Battle/RockerMove").transform;
        moveCenter = moveRocker.transform.Find("Bg/Center");
        if (guideAttr.maskType == 1)
        {
            bg = GuideMgr.Instance.uiGuide.bgObject.transform;

            originParent = moveRocker.transform.parent;
            moveRocker.transform.parent = bg;
            moveRocker.gameObject.SetActive(false);
            moveRocker.gameObject.SetActive(true);
        }
        if (param != null)
        {
            // param is compared with the enum names "Forward" and "RightForward"; any other value,
            // or null, sets None and shows no arrow.
            if (param.Equals(MoveDir.Forward.ToString()))
            {
                moveEffect = GameObject.Find("Client/UI Root/Guide/ef_xiangshang");
                moveEffctParent = moveEffect.transform.parent;
                moveEffect.transform.parent = moveRocker.transform.parent;
                moveEffect.transform.localPosition = moveRocker.transform.localPosition;
                Quaternion q = new Quaternion();
                q.eulerAngles = new Vector3(0f, 0f, 0f);
                moveEffect.transform.localRotation = q;
                moveEffect.SetActive(true);
                type = MoveDir.Forward;
            }
            else if (param.Equals(MoveDir.RightForward.ToString()))
            {
                moveEffect = GameObject.Find("Client/UI Root/Guide/ef_xiangshang");
                moveEffctParent = moveEffect.transform.parent;
                moveEffect.transform.parent = moveRocker.transform.parent;
                moveEffect.transform.localPosition = moveRocker.transform.localPosition;
                Quaternion q = new Quaternion();
                // A z rotation of -45 degrees turns the upward arrow clockwise, so it points up
                // and to the right.
                q.eulerAngles = new Vector3(0f, 0f, -45f);
                moveEffect.transform.localRotation = q;
                moveEffect.SetActive(true);
                type = MoveDir.RightForward;
            }
            else
            {
                type = MoveDir.None;
            }
        }
        else
        {
            type = MoveDir.None;
        }
    }

    public override void FreeAction()
    {
        base.FreeAction();
        Rocker.RockerEvent -= MoveDectOnRockerEvent;
        Rocker.RockerEvent += PlayerControlsMobile.OnRockerEvent;
        if (guideAttr.maskType == 1)
        {
            moveRocker.transform.parent = originParent;
            moveRocker.gameObject.SetActive(false);
            moveRocker.gameObject.SetActive(true);
        }
        if (moveEffect != null)
        {
            moveEffect.transform.parent = moveEffctParent;
            moveEffect.SetActive(false);
        }

        // This class never finishes the sub-step itself, so the post-action runs here, when the
        // manager frees the action.
        GuideActionMgr.Instance.DealPostAction(guideAttr);
        GameObject.Destroy(markObject);
        // After the marker is destroyed, unloading unused assets can release the loaded prefab if
        // nothing else holds it.
        Resources.UnloadUnusedAssets();
    }
}
