/*
 * Convoy mode registers cutscene, storage, drop, defend-clearance and battle-statistics
 * components, initialized in that order.
 */
using UnityEngine;

public class PlayModeConvoy : ModeBase 
{
    public PlayModeConvoy()
	{
        
    }

    public override void RegisterComponents()
    {
        AddComponent(new CutSceneComp());
        AddComponent(new LevelStorageComp());
        AddComponent(new DropItemComp());
        AddComponent(new DefendClearance());
        AddComponent(new BattleStatisComp());

    }
}
