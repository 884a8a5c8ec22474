/// <summary>
/// A level's kind, the levelType column of the level table. Its values are also the level's play
/// mode (eLevelPlayMode), as LevelSys casts the same column to both; 0 is no level, which falls
/// through to the main menu. The chapter map lists the levels of type 1.
/// </summary>
public enum LevelType
{
    Level_Normal_Type = 1,
    Level_Endless_Type = 2,
    Level_PVP_Type = 3,
    Level_Guard_Type = 4,
    Level_Story_Type = 5,
    Level_Challenge_Type = 6,
    Level_Menu_Type = 7,
}

/// <summary>
/// How a level is played, from the level table's levelType column (see LevelType).
/// </summary>
public enum eLevelPlayMode
{
    normal_mode = LevelType.Level_Normal_Type,
    endless_mode = LevelType.Level_Endless_Type,
    pvp_mode = LevelType.Level_PVP_Type,
    convoy_mode = LevelType.Level_Guard_Type,
    prologue_mode = LevelType.Level_Story_Type,
}

/// <summary>
/// The difficultyId column of the level table; the chapter map's icons are indexed by it.
/// </summary>
public enum LevelDiffculty
{
    Level_Normal = 1,
    Level_Trouble = 2,
    Level_Hell = 3,
}
