/// <summary>
/// The parts a play mode is built from, one of each kind.
/// </summary>
public enum ModeComponentType
{
    COMP_CLEARANCE,
    COMP_CUTSCENE,
    COMP_DROPITEM,
    COMP_ENDLESS,
    COMP_ENEMYMGR,
    COMP_PVPBATTLE,
    COMP_STATISTICS,
    COMP_STORAGE,
    COMP_TARGET,
    COMP_THREESTAR,
    COMP_VICTORY,
}
