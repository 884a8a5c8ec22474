/// <summary>
/// Prologue mode registers normal clearance, drop, cutscene, storage and battle-statistics
/// components, each initialized as it is added.
/// </summary>
public class PlayModePrologue : ModeBase
{
    public PlayModePrologue()
    {
    }

    public override void RegisterComponents()
    {
        AddComponent(new NormalClearanceComp());
        AddComponent(new DropItemComp());
        AddComponent(new CutSceneComp());
        AddComponent(new LevelStorageComp());
        AddComponent(new BattleStatisComp());
    }
}
