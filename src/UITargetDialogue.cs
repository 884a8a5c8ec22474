/*
 * Plays colon-separated dialogue one segment at a time. Update does nothing until Show sets
 * beShow; it then shows each segment for showTime seconds and hides the panel once the last
 * segment's time has passed.
 */
using UnityEngine;

//流程说明
//1.先执行 SetContent
//2.执行show函数 显示
//3.通过Update循环结束自动执行hide函数
//4.确定当前一句话播放完毕后 再次调用 SetContent 再Show
public class UITargetDialogue : MonoBehaviour
{
    public UILabel lblDes;
    public UISprite sprBg;
    public UISprite sprHook;
    public UIPanel panel;

    private bool beShow;
    private string[] contentArray;
    private float curTime;
    private float intervalTime;
    private int curContentIndex;

    private void Awake()
    {
        lblDes = transform.Find("lblDes").GetComponent<UILabel>();
        sprBg = transform.Find("sprBg").GetComponent<UISprite>();
        sprHook = transform.Find("sprHead").GetComponent<UISprite>();
        panel = gameObject.GetComponent<UIPanel>();
        beShow = false;
    }

    public void ShowFrame(bool isShow)
    {
        sprBg.gameObject.SetActive(isShow);
        sprHook.gameObject.SetActive(isShow);
    }

    public void SetContent(string content, float showTime)
    {
        // The text is split on ':', so "a:b" yields two segments and no segment can contain a
        // colon.
        contentArray = content.Split(':');
        intervalTime = showTime;
        // The clock starts at SetContent time, so the first segment appears on the first Update
        // after Show.
        curTime = Time.timeSinceLevelLoad;        
        curContentIndex = 0;
    }

    public void Show()
    {
        beShow = true;
        if(panel == null)
        {
            panel = gameObject.GetComponent<UIPanel>();
        }
        panel.Show();
    }

    public void Hide()
    {
        beShow = false;
        panel.Hide();
    }

    void Update()
    {
        if(!beShow)
        {
            return;
        }
        if(curContentIndex < contentArray.Length)
        {
            if(curTime <= Time.timeSinceLevelLoad)
            {
                // "{n}" inside a segment becomes a line break, and the background is then resized
                // to the label width plus 124.
                string content = contentArray[curContentIndex].Replace(@"{n}", "\n");

                lblDes.text = content;
                sprBg.width = lblDes.width + 124;
                curTime = Time.timeSinceLevelLoad + intervalTime;
                curContentIndex++;
            }
        }
        else 
        {
            if (curTime <= Time.timeSinceLevelLoad)
            {
                Hide(); 
            }
        }
    }
}
