/*
 * When notified, shows the shared countdown UI, titled from param2. Each frame it counts down from
 * param1 seconds while clips[0] loops. Near the end, clips[1] replaces that sound. When time runs
 * out, it hides the UI, notifies the next switch, stops its sound, marks itself finished and
 * deactivates.
 */
using UnityEngine;
using LuaInterface;

public class SwitchCountDown : BaseSwitch
{
    GameObject countdownGo;
    float begin;
    float countdown;
    string des;
    bool lessTen = false;

    UILabel timeLabel;

    public override void Initilize()
    {
        base.Initilize();

        try
        {
            // On bad input TryParse leaves countdown at 0, so the countdown ends on its first
            // active frame.
            float.TryParse(Attr.param1, out this.countdown);
            des = Attr.param2;
        }
        catch
        {
            Debugger.Log("SwitchCountDown---参数没有配置:" + Attr.param1 + "_" + Attr.param2);
        }

        countdownGo = BattleMgr.Ins.GetCountDown(); //倒计时的通用UI组件.
        timeLabel = countdownGo.transform.Find("time").GetComponent<UILabel>();
        SetFinish(false);
    }

    public override void BeNotify()
    {
        if(countdownGo != null)
        {
            countdownGo.SetActive(true);
            countdownGo.transform.Find("title").GetComponent<UILabel>().text = des;
            begin = 0;
            if (clips.Count > 0)
            {
                SoundPlay(clips[0], true);
            }
        }    
    }

    public override void Update()
    {
        base.Update();
        #region 倒计时部分….

        // The return in base.Update cannot stop this method, so the pause check is repeated here.
        if (isStop)
        {
            return;
        }

        if (countdownGo && countdownGo.activeSelf)
        {
            //倒计时结束后执行....
            if (begin >= countdown)
            {
                countdownGo.SetActive(false);

                EndToNotify();
                SoundReset();

                SetFinish(true);

                gameObject.SetActive(false);
                return;
            }

            // Whole seconds left, truncated. For example, with countdown 30 and begin 26.4 the
            // result is 3. That switches to clips[1] once, guarded by lessTen, and turns the text
            // red.
            int time = (int)(countdown - begin);
            if (time > 10)
            {
                timeLabel.text = ConstStringTable.GetNumIntern(time);
            }
            else
            {
                //播放音效
                if (lessTen == false && time <= 3)
                {
                    lessTen = true;
                    SoundPlay(clips[1], true);
                }
                timeLabel.color = Color.red;
                timeLabel.text = ConstStringTable.GetNumIntern(time);
            }
            // Time advances only while the countdown UI is shown and the player is not dead.
            begin += Time.deltaTime;
        }
        #endregion
    }
}
