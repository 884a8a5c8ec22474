/*
 * PVP mode adds PVPBattleComp first, so its team setup finishes before the drop, cutscene and
 * statistics components initialize.
 */
using UnityEngine;


public class PlayModePVP : ModeBase 
{
    public PlayModePVP()
    {
    }

    public override void RegisterComponents()
    {
        AddComponent(new PVPBattleComp());
        
        AddComponent(new DropItemComp());
        AddComponent(new CutSceneComp());
        AddComponent(new BattleStatisComp());
    }
}
