/*
 * Endless mode registers its clearance and enemy manager first, then drop, cutscene, storage,
 * endless and battle-statistics components, each initialized as added.
 */
using UnityEngine;


public class PlayModeEndless : ModeBase 
{
    public PlayModeEndless()
	{
    }

    public override void RegisterComponents()
    {
        AddComponent(new EndlessClearanceComp());
        AddComponent(new EndlessEnemyMgrComp());
        AddComponent(new DropItemComp());
        AddComponent(new CutSceneComp());
        AddComponent(new LevelStorageComp());
        AddComponent(new EndlessComp());
        AddComponent(new BattleStatisComp());



    }
}
