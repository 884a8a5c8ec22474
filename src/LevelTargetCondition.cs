/*
 * Tracks whether one level-target trigger condition is met. The constructor parses the type name;
 * Init subscribes to enemy-death or wave-over messages for the event-driven types, and Uninit
 * removes that same listener, so both rely on id staying the same. Kill-all and trigger-finish
 * types are instead polled by CheckConditionMatched, which returns at once after a match.
 * IsMatched is writable, so an owner can reset or force it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelTargetCondition {
    public LevelTargetConditionType id;     //触发条件类型
    public List<string> param;              //触发参数
    private bool isMatched;                 //触发条件是否满足

    public LevelTargetCondition(string triggerid, List<string> triList) {
        // With an empty name, id keeps the enum's default value and param stays null.
        if (!string.IsNullOrEmpty(triggerid)) {
            id = (LevelTargetConditionType)Enum.Parse(typeof(LevelTargetConditionType), triggerid);
            param = triList;
        }
    }

    public bool IsMatched {
        get { return isMatched; }
        set { isMatched = value; }
    }

    public void Init() {
        switch (id) {
            case LevelTargetConditionType.KillApointEnemy:
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
                break;
            case LevelTargetConditionType.KillWaveEnemy:
                Messenger.AddListener<int, int>("MSG_LEVEL_BATCH_OVER", onWaveOver);
                break;
            default:
                break;
        }
    }

    public void Uninit() {
        switch (id) {
            case LevelTargetConditionType.KillApointEnemy:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
                break;
            case LevelTargetConditionType.KillWaveEnemy:
                Messenger.RemoveListener<int, int>("MSG_LEVEL_BATCH_OVER", onWaveOver);
                break;
            default:
                break;
        }
    }

    private void onWaveOver(int arg1, int wave) {
        int targetWave = 0;
        // The second argument is the finished wave; unparsable text leaves the target at wave 0.
        int.TryParse(param[0], out targetWave);

        if (wave == targetWave) {
            isMatched = true;
        }
    }

    private void onMSG_BATTLE_TIMEOVER() {
        isMatched = true;
    }

    private void onMSG_ENEMY_DEATH(Agent enemy, AgentActionDeath arg2) {
        EnemyAttr attr = enemy.BlackBoard.ModelData.EAttr;

        // int.Parse runs on every enemy death and throws if param[0] is not an integer.
        if (attr.id == int.Parse(param[0])) {
            IsMatched = true;
        }
    }

    public void CheckConditionMatched() {
        if (isMatched) { return; }

        switch (id) {
            case LevelTargetConditionType.KillAllEnemy:     // 全部消灭
                // Both checks are needed: every current enemy dead and no batch left to spawn.
                if (LevelSys.Instance.IsAllEnemyDied() && LevelSys.Instance.IsAllBatchOver()) {
                    isMatched = true;
                }
                break;
            case LevelTargetConditionType.TriggerFinish:    // 区域通过
                // A missing switch is logged and looked up again on the next poll.
                BaseSwitch switchObj = LevelSwitchMgr.Instance.GetLevelSwitchByID(int.Parse(param[0]));
                if (switchObj == null) {
                    LuaInterface.Debugger.Log("LevelTargetCondition switchObj is null!");
                } else if (switchObj.IsFinish()) {
                    IsMatched = true;
                }
                break;
        }
    }
}
