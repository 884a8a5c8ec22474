/*
 * Runs a fill-bar countdown while the owner's agent stands in the trigger. Entering shows the
 * shared readline bar labelled with param2 and restarts progress, leaving hides it and resets
 * progress, and Update advances the slider until param1 seconds have passed. On completion it
 * sends the end notification, marks the switch finished and disables itself. Initilize fetches the
 * bar only when it is not already held.
 */
using UnityEngine;
using LuaInterface;

public class SwitchReadLine : BaseSwitch
{
    private GameObject timeGo;  //儒道时间
    private float countdown;    //儒道倒计时
    private float begin;

    private Agent agent;

    public override void Initilize()
    {
        base.Initilize();
        try
        {
            float.TryParse(Attr.param1, out countdown);
        }
        catch
        {
            Debugger.Log("SwitchReadLine---参数没有配置:" + Attr.param1 + "_" + Attr.param2);
        }
        if (timeGo == null)
        {
            timeGo = BattleMgr.Ins.GetReadline();
        }
        SetFinish(false);
    }

    public override void OnTriggerEnter(Collider other)
    {
        agent = other.gameObject.GetComponent<Agent>();
        if (agent == null || !agent.IsOwner)
            return;
    
        if (timeGo != null)
        {
            timeGo.SetActive(true);
            // Re-entering always restarts from zero, so the agent must stay inside for the whole
            // countdown in one visit.
            begin = 0;
            timeGo.transform.Find("name").GetComponent<UILabel>().text = Attr.param2;
            BeginToNotify();
        }
    }

    public override void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);
        Agent exitAgent = other.gameObject.GetComponent<Agent>();
        if (exitAgent == null || !exitAgent.IsOwner)
            return;
        if (timeGo != null)
        {
            timeGo.SetActive(false);
            begin = 0;
        }
    }

    public override void Update()
    {
        if (!isStop && timeGo && timeGo.activeSelf)
        {
            if (begin >= countdown)
            {
                timeGo.SetActive(false);
                EndToNotify();
                SetFinish(true);
                gameObject.SetActive(false);
            }
            else
            {
                // The slider shows elapsed/countdown; with countdown 4 and begin 1 it reads 0.25.
                // begin grows after the value is set, so the bar trails by one frame.
                timeGo.GetComponent<UISlider>().value = begin / countdown;
                begin += Time.deltaTime;
            }
        }
    }
}
