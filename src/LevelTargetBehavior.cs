/*
 * Carries out one level-target action, parsed from a type name and string parameters, against a
 * LevelTargetComp. Execute switches on the type: show-tip, hide and fade actions start a coroutine
 * that waits a parsed delay and then calls the component, while dialogue and target-finish are
 * called at once. Show-tip types read text from param[0] and delay from param[1]; delayed hides
 * read the delay from param[0]. IsExecuted is only a flag, set by the caller to keep the action
 * from repeating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelTargetBehavior {
    private TargetBehaviorType id;          //行为类型
    private bool isExecuted;                //是否已执行
    private List<string> param;             //行为参数
    private float delay;
    private Action action;

    public LevelTargetBehavior(string behaviorid, List<string> behavList) {
        // Enum.Parse throws when the name is not a TargetBehaviorType member.
        id = (TargetBehaviorType)Enum.Parse(typeof(TargetBehaviorType), behaviorid);
        param = behavList;
    }

    public bool IsExecuted {
        get { return isExecuted; }
        set { isExecuted = value; }
    }

    public void Execute(LevelTargetComp targetComponent) {
        switch (id) {
            case TargetBehaviorType.ShowFrameTip:
                action = () => { targetComponent.ShowTargetTip(param[0], true); };
                // TryParse leaves the delay at 0 for unparsable text, so the tip shows with no
                // added wait.
                float.TryParse(param[1], out delay);
                Client.StartMonoCoroutine(DelayToCall(delay, action));
                break;
            case TargetBehaviorType.DelayHideFrame:
                float.TryParse(param[0], out delay);
                Client.StartMonoCoroutine(DelayToCall(delay, targetComponent.HideTargetTipFrame));
                break;
            case TargetBehaviorType.DelayHideFrameTip:
                float.TryParse(param[0], out delay);
                Client.StartMonoCoroutine(DelayToCall(delay, targetComponent.HideTargetTip));
                break;
            case TargetBehaviorType.ShowNoFrameTip:
                action = () => { targetComponent.ShowTargetTip(param[0], false); };
                float.TryParse(param[1], out delay);
                Client.StartMonoCoroutine(DelayToCall(delay, action));
                break;
            case TargetBehaviorType.DelayHideNoFrameTip:
                float.TryParse(param[0], out delay);
                Client.StartMonoCoroutine(DelayToCall(delay, targetComponent.HideTargetTip));
                break;
            case TargetBehaviorType.ShowDialogue:
                // Unlike the other cases, float.Parse throws on unparsable text.
                targetComponent.ShowTargetDialogue(param[0], float.Parse(param[1]));
                break;
            case TargetBehaviorType.ShowTargetFinish:
                targetComponent.ShowTargetFinish(param[0]);
                break;
            case TargetBehaviorType.DelayHideTargetFinish:
                float.TryParse(param[0], out delay);
                // The same value is used twice: "1.5" waits 1.5 seconds, then fades over
                // FadeTargetFinish(1.5).
                action = () => { targetComponent.FadeTargetFinish(delay); };
                Client.StartMonoCoroutine(DelayToCall(delay, action));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The started coroutines are not kept, so they cannot be stopped from this class.
    /// </summary>
    private IEnumerator DelayToCall(float delayTime, Action call) {
        yield return new WaitForSeconds(delayTime);
        call();
    }
}
