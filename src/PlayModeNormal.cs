/*
 * Normal mode registers clearance, drop, cutscene, mission, storage, custom-victory, target and
 * battle-statistics components, each initialized as added.
 */
using UnityEngine;

public class PlayModeNormal : ModeBase
{
    public PlayModeNormal()
    {
    }

    public override void RegisterComponents()
    {
        AddComponent(new NormalClearanceComp());
        AddComponent(new DropItemComp());
        AddComponent(new CutSceneComp());
        AddComponent(new LevelMissionComp());
        AddComponent(new LevelStorageComp());
        AddComponent(new CustomVictoryComp());
        AddComponent(new LevelTargetComp());
        AddComponent(new BattleStatisComp());

    }
}
