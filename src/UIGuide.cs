/*
 * Shows a tutorial guide overlay on an NGUI panel. Awake finds the child parts by name.
 * dealGuideAttrLayout first hides everything through InitUI, then turns on only what a GuideAttr
 * asks for: a tip bubble with an arrow, a reminder, masks, a flashing background and a pointing
 * finger. The bubble is placed beside a screen point taken from a centre offset, a 3D object or a
 * UI widget. A content reminder hides itself after three seconds unless a newer reminder has
 * started. Sizes and positions arrive as comma-separated strings parsed with float.Parse and
 * int.Parse, which throw on malformed text.
 */
using UnityEngine;
using System.Collections;
using ProtoBuf.Meta;

using System.Collections.Generic;
using ProtoBuf;
using System;
using LuaInterface;

public class UIGuide : UIBase
{
    public GameObject fingerObject = null;
    public GameObject bgObject = null;
    public GameObject contentObject = null;
    public GameObject tipObject = null;
    public GameObject arrowObject = null;
    public UILabel contentLabel;
    public UILabel tipLabel;
    public GameObject manHead;
    public GameObject womanHead;
    public GameObject noticeObject;
    public UILabel noticeLabel;
    public GameObject move = null;
    public GameObject[] bluebgs = null;
    public GameObject fire = null;
    public GameObject kuangObject;
    public GameObject line;
    public GameObject blackObject;
    public GameObject fingersClick = null;
    /// <summary>
    /// Runs the base setup before caching the children, so every public method can rely on the
    /// cached references.
    /// </summary>
    private void Awake()
    {
		base.Awake();
		InitComponent ();
    }

    void InitComponent()
    {
        // Depth 1000 draws this panel above any NGUI panel with a lower depth.
        UIPanel panel = base.GetComponent<UIPanel>();
        panel.depth = 1000;
        
        fingerObject = UIHelper.Child(base.transform, "fingers").gameObject;
        bgObject = UIHelper.Child(base.transform, "bg").gameObject;
        contentObject = UIHelper.Child(base.transform, "content").gameObject;
        tipObject = UIHelper.Child(base.transform, "tip").gameObject;
        arrowObject = UIHelper.Child(tipObject.transform, "arrow").gameObject;
        manHead = UIHelper.Child(contentObject.transform, "man_head").gameObject;
        womanHead = UIHelper.Child(contentObject.transform, "man_head").gameObject;

        contentLabel = UIHelper.Child(contentObject.transform, "content_label").gameObject.GetComponent<UILabel>();

        tipLabel = UIHelper.Child(tipObject.transform, "tiplabel").gameObject.GetComponent<UILabel>();

        // bgObject is the mask that dealGuideAttrLayout shows when maskType is 1.
        UIEventListener.Get(bgObject).onClick = click;
        noticeObject = UIHelper.Child(base.transform, "notice").gameObject;

        noticeLabel = UIHelper.Child(noticeObject.transform, "noticebg/Label").gameObject.GetComponent<UILabel>();
        move = UIHelper.Child(base.transform,"ef_xiangshang").gameObject;
        fire = UIHelper.Child(base.transform, "ef_dianji_kaihuo").gameObject;

        kuangObject = UIHelper.Child(base.transform, "Kuang").gameObject;
        line = UIHelper.Child(base.transform, "line").gameObject;
        // The three flashing backgrounds are named with suffixes 1 to 3. Index i holds suffix i +
        // 1, which matches the blueBgType - 1 lookup in dealGuideAttrLayout.
        bluebgs = new GameObject[3];
        for (int i = 0; i < bluebgs.Length; i++ )
        {
            bluebgs[i] = UIHelper.Child(base.transform, "efui_pingmushansuo" + (i + 1)).gameObject;
        }
        blackObject = UIHelper.Child(base.transform, "blackbg").gameObject;

        fingersClick = UIHelper.Child(base.transform, "fingersClick").gameObject;
       
    }


    void click(GameObject go)
    {
        
    }
  


    /******************************************************************
		函数:dealGuideAttrLayout
		说明:处理新手引导属性布局
		返回:非静态公有函数无返回
*******************************************************************/

    public void dealGuideAttrLayout(GuideAttr attr)
    {

        // InitUI hides the root and every part, so no layout leaks from one guide step into the
        // next. The root is switched back on right after.
        InitUI();
        base.gameObject.SetActive(true);
        int guideContentType = attr.guideContentType;
        switch (guideContentType)
        {
            // Only content type 3 lays out the tip bubble. Any other value leaves the tip hidden.
            case 3:
                MatchUIGuideContent(tipObject, tipLabel.gameObject, attr);
                break;

        }
        int guideReminderType = attr.guideReminderType;
        // Reminder type 0 means no reminder. Type 1 shows the notice, and any other value shows
        // the content box.
        if (guideReminderType != 0)
        {
            ShowRemind(guideReminderType, attr);
        }
        int MaskType = attr.maskType;
        if (MaskType == 1)
        {
            bgObject.SetActive(true);
        }
        if (attr.blackType == 1)
        {
            blackObject.gameObject.SetActive(true);
        }
        if (attr.blueBgType != 0)
        {
            // blueBgType 1 to 3 maps to bluebgs[0] to bluebgs[2]. Any other non-zero value throws
            // IndexOutOfRangeException.
            bluebgs[(int)attr.blueBgType - 1].SetActive(true);
        }
        string fingerPosition = attr.fingerPosition;
        // The format is "x,y,time". The third field must be present even for a fixed finger,
        // because it is parsed before the branch.
        if (fingerPosition != null && !fingerPosition.Equals(string.Empty))
        {
            fingerObject.SetActive(true);
            string[] positions = fingerPosition.Split(',');

            float time = float.Parse(positions[2]);
            
            // A '-' inside x or y marks a from-to range. For example, "100-200,50,1.5" moves the
            // finger from (100,50) to (200,50) over 1.5 seconds.
            if (positions[0].Contains("-") || positions[1].Contains("-"))
            {
                string[] hps = null;
                // A leading '-' is treated as a minus sign, not a range, so "-80" is used as a
                // fixed value for both ends of the tween.
                if (positions[0].Contains("-") && !positions[0].Substring(0, 1).Equals("-"))
                {
                    hps = positions[0].Split('-');
                }
                else
                {
                    // The single value is copied to both ends, so that axis stays still while the
                    // other axis moves.
                    hps = new string[2];
                    hps[0] = positions[0];
                    hps[1] = positions[0];
                }
                string[] vps = null;
                if (positions[1].Contains("-") && !positions[1].Substring(0, 1).Equals("-"))
                {
                    vps = positions[1].Split('-');
                }
                else
                {
                    vps = new string[2];
                    vps[0] = positions[1];
                    vps[1] = positions[1];
                }
                // The finger jumps to the start point at once, so it doesn't show at its old
                // position before the tween starts.
                fingerObject.transform.localPosition = new Vector3(float.Parse(hps[0]), float.Parse(vps[0]), 0);


                TweenPosition tp = fingerObject.GetComponent<TweenPosition>();
                tp.from = new Vector3(float.Parse(hps[0]), float.Parse(vps[0]), 0);
                tp.to = new Vector3(float.Parse(hps[1]), float.Parse(vps[1]), 0);
                tp.duration = time;
                // Enabling the TweenPosition makes it animate between from and to over time
                // seconds.
                tp.enabled = true;
            }
            else
            {
                float h = float.Parse(positions[0]);
                float v = float.Parse(positions[1]);
                TweenPosition tp = fingerObject.GetComponent<TweenPosition>();
                // The tween is disabled so an animation left from an earlier step can't move the
                // static finger away from (h, v).
                tp.enabled = false;

                fingerObject.transform.localPosition = new Vector3(h, v, 0);
            }

        }


    }
    
    /******************************************************************
  函数:MatchUIGuideContent
  说明:引导的对话内容布局文件目前所有的新手引导对话框都是使用此函数布局
  输入:GameObject parentObject 父物体
  labelObject 文本
  GuideAttr attr 属性类
  返回:非静公有函数无返回
*******************************************************************/

    public void MatchUIGuideContent(GameObject parentObject, GameObject labelObject, GuideAttr attr)
    {

        string strFlag = "3D_";
        // This starting value survives only when a 3D or UI target is not found. The bubble is
        // then laid out against the screen's top-right corner.
        Vector3 targetPosition = new Vector3(Screen.width, Screen.height, 0);
        float targetWidth = 0f;
        float targetHeight = 0f;
        int pivotOffsetX = 0;
        int pivotOffsetY = 0;

        // An empty position centres the target on the screen.
        if (attr.guideContentPosition == null || attr.guideContentPosition.Equals(string.Empty))
        {
            targetPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        }
        else if (attr.guideContentPosition.Contains(","))
        {
            string[] position = attr.guideContentPosition.Split(',');
            // "x,y" is a pixel offset from the screen centre. For example, "100,-50" on a 1280x720
            // screen gives (740, 310).
            targetPosition = new Vector3(Screen.width / 2 + float.Parse(position[0]), Screen.height / 2 + float.Parse(position[1]), 0);

        }
        else if (attr.guideContentPosition.Contains(strFlag))
        {
            string tempa = attr.guideContentPosition;
            int intposition = tempa.IndexOf(strFlag);
            // Takes the text after the first "3D_" as a scene path. For example, "3D_A/B" becomes
            // "A/B".
            string pathname = tempa.Substring(intposition + strFlag.Length, tempa.Length - intposition - strFlag.Length);

            GameObject guideTarget = GameObject.Find(pathname);

            if (guideTarget != null)
            {
                // A 3D target is projected with the main camera and treated as a 10x10 box, so the
                // bubble keeps a small gap from it.
                targetPosition = Camera.main.WorldToScreenPoint(guideTarget.transform.position);
                targetWidth = 10f;
                targetHeight = 10f;
            }
        }
        else
        {
            string pathname = attr.guideContentPosition;

            // Any other string is a path under the UI root. That widget is projected with the UI
            // camera, and its own size sets the gap.
            GameObject guideTarget = GameObject.Find("Client/UI Root/" + pathname);
            if (guideTarget != null)
            {
                GameObject camra = GameObject.Find("Client/UI Root/Camera");
                Camera maincamera = camra.GetComponent<Camera>();

                targetPosition = maincamera.WorldToScreenPoint(guideTarget.transform.position);
                UIWidget widget = guideTarget.GetComponent<UIWidget>();
                targetWidth = widget.width;
                targetHeight = widget.height;
                // A pivot x of 0 (left edge) or 1 (right edge) moves the target point by half the
                // width toward the widget's centre. Integer division truncates, so a width of 101
                // gives 50. Any other pivot adds no offset.
                if (widget.pivotOffset.x == 0)
                {
                    pivotOffsetX = widget.width / 2;
                }
                else if (widget.pivotOffset.x == 1)
                {
                    pivotOffsetX = -widget.width / 2;
                }
                if (widget.pivotOffset.y == 0)
                {
                    pivotOffsetY = widget.height / 2;
                }
                else if (widget.pivotOffset.y == 1)
                {
                    pivotOffsetY = -widget.height / 2;
                }
            }
        }

        // guideContentSize "w,h" sizes both the bubble sprite and its label, so the text area
        // fills the bubble.
        parentObject.SetActive(true);

        UISprite contentSprite = parentObject.GetComponent<UISprite>();

        string[] size = attr.guideContentSize.Split(',');
        contentSprite.width = int.Parse(size[0]);
        contentSprite.height = int.Parse(size[1]);


        UILabel label = labelObject.GetComponent<UILabel>();

        label.width = int.Parse(size[0]);
        label.height = int.Parse(size[1]);

        label.text = attr.guideContent;

        arrowObject.SetActive(true);

        UISprite arrow = arrowObject.GetComponent<UISprite>();

        int arrowtype = (int)attr.arrowType;

        switch (arrowtype)
        {
            case 1: //左指向
                // The bubble goes to the right of the target. Its centre x is the target x plus
                // half the target width, half the bubble width and the arrow width, and half the
                // screen is subtracted to get local units. For example, target x 640 on a
                // 1280-wide screen, target width 100, bubble 200 and arrow 20 give 0 + 50 + 100 +
                // 20 = 170. The arrow sits on the bubble's left edge, turned 180 degrees.
                parentObject.transform.localPosition = new Vector3(targetPosition.x - UnityEngine.Screen.width / 2 + targetWidth / 2 + contentSprite.width / 2 + arrow.width + pivotOffsetX, targetPosition.y - UnityEngine.Screen.height / 2 + pivotOffsetY, 0);
                arrowObject.transform.localPosition = new Vector3(-contentSprite.width / 2, 0, 0);
                arrowObject.transform.eulerAngles = new Vector3(0, 0, 180);
                break;
            case 2: //右指向
                // This mirrors the case above. The bubble sits left of the target, and the arrow
                // stays unrotated on its right edge.
                parentObject.transform.localPosition = new Vector3(targetPosition.x - UnityEngine.Screen.width / 2 - targetWidth / 2 - contentSprite.width / 2 - arrow.width + pivotOffsetX, targetPosition.y - UnityEngine.Screen.height / 2 + pivotOffsetY, 0);
                arrowObject.transform.localPosition = new Vector3(contentSprite.width / 2, 0, 0);
                arrowObject.transform.eulerAngles = new Vector3(0, 0, 0);
                break;
            case 3://上指向
                // The bubble goes below the target. It is shifted so that the arrow, placed
                // arrow.width / 2 + 18 in from the bubble's left edge, lands exactly on the
                // target's x. The arrow sits on the top edge, turned 90 degrees.
                parentObject.transform.localPosition = new Vector3(targetPosition.x - UnityEngine.Screen.width / 2 + contentSprite.width / 2 - (arrow.width / 2 + 18) + pivotOffsetX, targetPosition.y - UnityEngine.Screen.height / 2 - targetHeight / 2 - contentSprite.height / 2 - arrow.height + pivotOffsetY, 0);
                arrowObject.transform.localPosition = new Vector3(-contentSprite.width / 2 + arrow.width / 2 + 18, contentSprite.height / 2, 0);
                arrowObject.transform.eulerAngles = new Vector3(0, 0, 90);

                break;
            case 4://上指向 （靠右）
                // Same as the case above, except the arrow is placed 18 plus half its width in
                // from the bubble's right edge, so the bubble extends to the left of the target.
                parentObject.transform.localPosition = new Vector3(targetPosition.x - UnityEngine.Screen.width / 2 - contentSprite.width / 2 + (arrow.width / 2 + 18) + pivotOffsetX, targetPosition.y - UnityEngine.Screen.height / 2 - targetHeight / 2 - contentSprite.height / 2 - arrow.height + pivotOffsetY, 0);
                arrowObject.transform.localPosition = new Vector3(contentSprite.width / 2 - arrow.width / 2 - 18, contentSprite.height / 2, 0);
                arrowObject.transform.eulerAngles = new Vector3(0, 0, 90);

                break;
            case 5://下指向
                // The bubble goes above the target, with the arrow on its bottom edge near the
                // left, turned -90 degrees.
                parentObject.transform.localPosition = new Vector3(targetPosition.x - UnityEngine.Screen.width / 2 + contentSprite.width / 2 - (arrow.width / 2 + 18) + pivotOffsetX, targetPosition.y - UnityEngine.Screen.height / 2 + targetHeight / 2 + contentSprite.height / 2 + arrow.height + pivotOffsetY, 0);
                arrowObject.transform.localPosition = new Vector3(-contentSprite.width / 2 + arrow.width / 2 + 18, -contentSprite.height / 2, 0);
                arrowObject.transform.eulerAngles = new Vector3(0, 0, -90);

                break;
            case 6://下指向  靠右
                // The bubble goes above the target, with the arrow on its bottom edge near the
                // right.
                parentObject.transform.localPosition = new Vector3(targetPosition.x - UnityEngine.Screen.width / 2 - contentSprite.width / 2 + (arrow.width / 2 + 18) + pivotOffsetX, targetPosition.y - UnityEngine.Screen.height / 2 + targetHeight / 2 + contentSprite.height / 2 + arrow.height + pivotOffsetY, 0);
                arrowObject.transform.localPosition = new Vector3(contentSprite.width / 2 - arrow.width / 2 - 18, -contentSprite.height / 2, 0);
                arrowObject.transform.eulerAngles = new Vector3(0, 0, -90);

                break;
            default:
                // Any other arrow type centres the bubble on the target and hides the arrow.
                parentObject.transform.localPosition = new Vector3(targetPosition.x - UnityEngine.Screen.width / 2, targetPosition.y - UnityEngine.Screen.height / 2, 0);
                arrowObject.SetActive(false);
                break;
        }
    }

    /******************************************************************
函数:ShowRemind
说明:提示框函数处理
输入:int Types 提示框类型
GuideAttr attr 属性类
返回:非静公有函数无返回
*******************************************************************/

    public void ShowRemind(int Types, GuideAttr attr)
    {



        if (Types == 1)
        {
            // Only the content-box branch below starts a timer, so the notice stays visible until
            // InitUI or a content timer hides it.
            noticeObject.SetActive(true);
            noticeLabel.text = attr.guideReminderContent;
        }

        else
        {
            contentObject.SetActive(true);

            UISprite contentSprite = contentObject.GetComponent<UISprite>();
            string[] size = attr.guideReminderSize.Split(',');

            contentSprite.width = int.Parse(size[0]);
            contentSprite.height = int.Parse(size[1]);

            UISprite manspri = manHead.GetComponent<UISprite>();
            // The label is narrower than the box by half the head's width, which leaves room for
            // the head sitting on the box's left edge.
            contentLabel.width = contentSprite.width - manspri.width / 2;

            contentLabel.height = contentSprite.height;

            contentLabel.text = attr.guideReminderContent;


            int designx = Screen.width;

            // Puts the box's left edge 20 pixels plus half the head's width in from the screen's
            // left edge. For example, screen 1280, head 100 and box 600 give -640 + 20 + 50 + 300
            // = -270.
            contentObject.transform.localPosition = new Vector3(-designx / 2 + 20 + manspri.width / 2 + contentSprite.width / 2, 0, 0);

            // The head is anchored at the box's bottom-left corner.
            manHead.transform.localPosition = new Vector3(-contentSprite.width / 2, -contentSprite.height / 2, 0);

            // Raising the serial makes any timer started earlier skip its hide, so only the newest
            // reminder's timer hides the box.
            remindSerial++;
            Client.StartMonoCoroutine(AutoHideRemind(3));
        }
    }

    /// <summary>
    /// Counts content reminders. AutoHideRemind compares it with the value it captured to tell
    /// whether it is still the newest timer.
    /// </summary>
    private int remindSerial = 0;


    IEnumerator AutoHideRemind(int time)
    {
        // The serial is captured before the wait. A reminder shown during the wait raises
        // remindSerial and cancels this hide.
        int serial = remindSerial;

        yield return new WaitForSeconds(time);

        if (serial != remindSerial)
        {
            yield break;
        }

        // Hides the notice as well as the content box, even if the notice was shown after this
        // timer started.
        contentObject.SetActive(false);
        noticeObject.SetActive(false);

    }

    /// <summary>
    /// Hides the root and every part, leaving the arrow and the heads as they are.
    /// MatchUIGuideContent sets the arrow's state each time it runs.
    /// </summary>
    public void InitUI()
    {

        base.gameObject.SetActive(false);

        fingerObject.SetActive(false);
        bgObject.SetActive(false);
        contentObject.SetActive(false);

        tipObject.SetActive(false);
        noticeObject.SetActive(false);
        move.SetActive(false);


        for (int i = 0; i < bluebgs.Length; i++)
        {
            bluebgs[i].SetActive(false);
        }
        fire.SetActive(false);
        kuangObject.SetActive(false);
        line.SetActive(false);
        blackObject.SetActive(false);
        fingersClick.SetActive(false);
    }


    /******************************************************************
       函数:HideGuideObject
       说明:隐藏整个新手引导界面
       返回:公共函数无返回
   *******************************************************************/

    public void HideGuideObject()
    {
        // Only the root is hidden. The children keep their states, so ShowGuideObejct brings back
        // the same layout.
        base.transform.gameObject.SetActive(false);
    }


    /******************************************************************
       函数:ShowGuideObejct
       说明:显示整个新手引导界面
       返回:公共函数无返回
   *******************************************************************/

    public void ShowGuideObejct()
    {
        base.transform.gameObject.SetActive(true);
    }

    public void ClearUI()
    {
        // Unity's Destroy removes the object at the end of the current frame, so the cached
        // references become unusable after that.
        Destroy(base.transform.gameObject);
    }


}
