/*
 * Tracks whether the level's victory condition is met, in the same shape as LevelTargetCondition.
 * The constructor parses the type name; Init and Uninit add and remove an enemy-death or
 * battle-timeover listener for the event-driven types. Kill-all and trigger-finish types are
 * polled by CheckConditionMatched. Once matched, the flag stays set until written through
 * IsMatched.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class VictoryCondition{
    public VictoryConditionType id;         //触发条件类型
    public List<string> param;              //触发参数
    private bool isMatched;                 //触发条件是否满足

    public VictoryCondition(string triggerid, List<string> triList) {
        // With an empty name, id keeps the enum's default value and param stays null.
        if (!string.IsNullOrEmpty(triggerid)) {
            id = (VictoryConditionType)Enum.Parse(typeof(VictoryConditionType), triggerid);
            param = triList;
        } 
    }

    public bool IsMatched {
        get { return isMatched; }
        set { isMatched = value; }
    }

    public void Init() {
        switch (id) {
            case VictoryConditionType.KillApointEnemy:
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
                break;
            case VictoryConditionType.TimeOver:
                Messenger.AddListener("MSG_BATTLE_TIMEOVER", onMSG_BATTLE_TIMEOVER);
                break;
            default:
                break;
        }
    }

    public void Uninit() {
        switch (id) {
            case VictoryConditionType.KillApointEnemy:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
                break;
            case VictoryConditionType.TimeOver:
                Messenger.RemoveListener("MSG_BATTLE_TIMEOVER", onMSG_BATTLE_TIMEOVER);
                break;
            default:
                break;
        }
    }

    private void onMSG_BATTLE_TIMEOVER() {
        isMatched = true;
    }

    private void onMSG_ENEMY_DEATH(Agent enemy, AgentActionDeath arg2) {
        EnemyAttr attr = enemy.BlackBoard.ModelData.EAttr;
        
        int id = 0;
        // TryParse leaves 0 for unparsable text, so no exception is thrown; it then matches only
        // an enemy whose id is 0.
        int.TryParse(param[0], out id);

        if (attr.id == id) {
            IsMatched = true;
        }
    }

    public void CheckConditionMatched() {
        if (isMatched) { return; }

        switch (id) {
            case VictoryConditionType.KillAllEnemy:     // 全部消灭
                // Both checks are needed: every current enemy dead and no batch left to spawn.
                if (LevelSys.Instance.IsAllEnemyDied() && LevelSys.Instance.IsAllBatchOver()) {
                    isMatched = true;
                }
                break;
            case VictoryConditionType.TriggerFinish:    // 区域通过
                BaseSwitch switchObj = LevelSwitchMgr.Instance.GetLevelSwitchByID(int.Parse(param[0]));
                // The switch is tested through its bool conversion; a missing one is skipped
                // without logging and looked up again on the next poll.
                if (switchObj) {
                    if (switchObj.IsFinish()) {
                        IsMatched = true;
                    }
                }                
                break;
        }
    }
}
