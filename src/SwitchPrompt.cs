/*
 * Shows the shared NPC tip object with the configured text when any collider enters the trigger.
 * Update then counts down a configured delay and, when it runs out, hides the tip, sends the end
 * notification, marks the switch finished and disables it. Initilize must run first, because it
 * fetches the tip object and reads the delay and text from the parameters.
 */
using UnityEngine;
using LuaInterface;

/// <summary>
/// 提示触发器
/// </summary>
public class SwitchPrompt : BaseSwitch
{
    private GameObject tipGo;   //NPC提示
    private string des;
    private float delay;

    public override void Initilize()
    {
        base.Initilize();
        tipGo = BattleMgr.Ins.GetNPCTip();
        try
        {
            // If param1 does not parse, TryParse leaves delay at 0, so the tip hides on the first
            // Update after it is shown.
            float.TryParse(Attr.param1, out delay);
            des = Attr.param2;
        }
        catch
        {
            Debugger.Log("SwitchPrompt---参数没有配置:" + Attr.param1 + "_" + Attr.param2);
        }
        SetFinish(false);
    }

    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        if (tipGo != null)
        {
            tipGo.SetActive(true);
            tipGo.transform.Find("lbl_des").GetComponent<UILabel>().text = des;
            BeginToNotify();
        }
    }

    public override void Update()
    {
        // The countdown only advances while the tip is visible and the switch is not stopped.
        if (!isStop && tipGo && tipGo.activeSelf)
        {
            delay -= Time.deltaTime;
            if (delay <= 0)
            {
                tipGo.SetActive(false);
                EndToNotify();
                SetFinish(true);
                gameObject.SetActive(false);
            }
        }
    }
}
