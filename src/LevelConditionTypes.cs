/// <summary>
/// A level's victory condition, named in the level table.
/// </summary>
public enum VictoryConditionType
{
    KillAllEnemy,
    KillApointEnemy,
    TimeOver,
    TriggerFinish,
}

/// <summary>
/// A level target's condition, named in the target table.
/// </summary>
public enum LevelTargetConditionType
{
    KillAllEnemy,
    KillApointEnemy,
    KillWaveEnemy,
    TriggerFinish,
}

/// <summary>
/// What a level target shows when its condition is met, named in the target table.
/// </summary>
public enum TargetBehaviorType
{
    ShowFrameTip,
    DelayHideFrame,
    DelayHideFrameTip,
    ShowNoFrameTip,
    DelayHideNoFrameTip,
    ShowDialogue,
    ShowTargetFinish,
    DelayHideTargetFinish,
}

/// <summary>
/// A level's star missions, numbered in the level table's mission1..3 columns.
/// </summary>
public enum LevelMissionConditionType
{
    HealthPercent = 1,
    ComboKillNumber = 2,
    HeadShootNumber = 3,
    KillAppointEnemy = 4,
    WithinTimeSuccess = 5,
    KillAllEnemy = 6,
    StandTime = 7,
    UseGrandeKillNumber = 8,
    Success = 9,
}
