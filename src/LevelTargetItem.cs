/*
 * Pairs one trigger condition with one behavior so the behavior runs once per match. InitItem and
 * UninitItem pass through to the condition's subscriptions, and BehaviorExecute marks the behavior
 * executed before running it. SetBehaviorExecuted sets both flags together: true suppresses the
 * behavior, false re-arms the pair to wait for a new match.
 */
using System.Collections.Generic;

public class LevelTargetItem {
    public LevelTargetCondition targetCondition;
    public LevelTargetBehavior targetBehavior;

    public LevelTargetItem(string triggerType, List<string> triggerParam, string beaviorType, List<string> behaviorParam) {
        targetCondition = new LevelTargetCondition(triggerType, triggerParam);
        targetBehavior = new LevelTargetBehavior(beaviorType, behaviorParam);
    }

    public void InitItem() {
        targetCondition.Init();
    }

    public void UninitItem() {
        targetCondition.Uninit();
    }

    public void CheckConditionMatched() {
        targetCondition.CheckConditionMatched();
    }

    // 条件满足且尚未执行时执行行为
    public void BehaviorExecute(LevelTargetComp targetComponent) {
        if (!targetCondition.IsMatched || targetBehavior.IsExecuted) {
            return;
        }

        targetBehavior.IsExecuted = true;
        targetBehavior.Execute(targetComponent);
    }

    public void SetBehaviorExecuted(bool enable) {
        targetCondition.IsMatched = enable;
        targetBehavior.IsExecuted = enable;
    }
}
