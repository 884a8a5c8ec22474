/*
 * When notified, shows the particle object and plays clips[0] once. After param1 seconds it
 * notifies the next switch, marks itself finished and deactivates.
 */
using UnityEngine;
using LuaInterface;

/// <summary>
/// 播放粒子特效开关
/// </summary>
public class SwitchPlayEffect : BaseSwitch
{
    public GameObject particle;
    float delay;
    float begin;

    public override void Initilize()
    {
        base.Initilize();
        //预设时候没有赋值
        try
        {
            float.TryParse(Attr.param1, out this.delay);            
        }
        catch
        {
            Debugger.Log("SwitchPlayEffect---参数没有配置:" + Attr.param1 + "_" + Attr.param2);
        }       
        
        SetFinish(false);
    }

    public override void BeNotify()
    {
        if (particle != null)
        {
            particle.SetActive(true);
            SoundPlay(clips[0], false);
        }

        BeginToNotify();
        begin = 0;
    }

    public override void Update()
    {

        // begin also accumulates while isStop is set, so the switch can end on the first frame
        // after revival. BeNotify resets it, so the delay counts from the last notification.
        if (!isStop && begin >= delay)
        {
            EndToNotify();
            SetFinish(true);

            gameObject.SetActive(false);
            return;
        }
        begin += Time.deltaTime;
    }
}
