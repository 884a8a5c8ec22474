/// <summary>
/// Watches the current level's configured victory condition and announces a normal-level victory
/// once it matches. Initialize reads the current level ID from LevelSys, looks up that level's
/// config row, and builds a VictoryCondition from its condition type and two parameter strings,
/// then calls its Init so it can subscribe to messages. Each Update polls the condition; on the
/// first match it broadcasts MSG_BATTLE_VICTORY with the level ID, unsubscribes the condition and
/// drops it, so the broadcast fires once per Initialize.
/// </summary>
public class CustomVictoryComp : ModeCompBase {
    private int curLevelID;
    private VictoryCondition curCondition;

    public CustomVictoryComp() {
    }

    public override void Initialize() {
        m_type = ModeComponentType.COMP_VICTORY;

        int id = LevelSys.Instance.GetCurLevelID();
        SetCurLevelID(id);
    }

    public override void Uninitialize() {
    }

    public VictoryCondition GetCurCondition() {
        return curCondition;
    }

    public override void Update() {
        if (curCondition != null) {
            curCondition.CheckConditionMatched();

            if (curCondition.IsMatched) {
                Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY", LevelType.Level_Normal_Type, curLevelID);
                curCondition.Uninit();
                curCondition = null;
            }
        }
    }

    // 设置当前关卡
    private void SetCurLevelID(int levelID) {
        curLevelID = levelID;
        InitCurrentLevel();
    }

    private void InitCurrentLevel() {
        LevelAttr attr = ConfigDataHelper.GetConfigDataById<LevelAttr>(LevelAttr.tableName, curLevelID);
      
        System.Collections.Generic.List<string> param = new System.Collections.Generic.List<string>();
        param.Add(attr.victoryParm1);
        param.Add(attr.victoryParm2);

        curCondition = new VictoryCondition(attr.victoryCondition, param);
        curCondition.Init();
    }
};
