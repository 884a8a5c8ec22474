/// <summary>
/// A task's state, kept in local storage by number.
/// </summary>
public enum TaskState
{
    Inactive = 0,
    Doing = 1,
    Finish = 2,
    Receive = 3,
    Hide = 4,
}

/// <summary>
/// From the mission table's missionType: 1 is daily, anything else a main task.
/// </summary>
public enum TaskType
{
    Main,
    Daily,
}

/// <summary>
/// The mission table's missionComplete codes, as TaskMgr counts them. A task keeps its progress
/// in the game variable named after the code (a code without a name, such as a level id, names
/// the variable by its number).
/// </summary>
public enum GameVarType
{
    OwnGunCount = 1,
    StrengthenGun = 2,
    PassLevel = 4,
    HeadShotKillDaily = 5,
    KillDaily = 6,
    EndlessWave = 7,
    RoleLevel = 8,
    PvpGrading = 9,
    SetName = 10,
    PassBossLevel = 101,
    HeadShotKill = 102,
    KillEnemy = 103,
    StrengthenGunDaily = 104,
    JoinPvp = 105,
    BuyVip = 106,
    JoinEndless = 107,
    UseItem = 108,
}
