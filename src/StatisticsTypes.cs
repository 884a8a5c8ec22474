// What DataStatistics reports, by name.

public enum ChapterState
{
    /// <summary>
    /// Values run from 0 in declaration order, so inserting a member renumbers every member after
    /// it.
    /// </summary>
    Enter,
    LoadFinish,
    Sucees,
    Failure,
    Timeout,
    Exite,
    ExiteFinish,
}

public enum EnemyBatchState
{
    Born,
    Death,
}

public enum PvpState
{
    Enter,
    Success,
    Failer,
}

public enum MoneyType
{
    Gold,
    Diamon,
}

public enum BuyPointType
{
    /// <summary>
    /// Non is 0 and so the default; BuyPointNULL is a separate value, 1.
    /// </summary>
    Non,
    BuyPointNULL,
    MainUI,
    Shop,
    Develop,
    Game,
}

public enum StrenghtType
{
    Normal,
    OneKeyRmb,
}

/// <summary>
/// Why money or items changed.
/// </summary>
public enum ChangeType
{
    /// <summary>
    /// Init is 0, the default of an unset ChangeType.
    /// </summary>
    Init,
    BuyGun,
    BuyItem,
    StrenghtGun,
    RisingGun,
    Combinegun,
    UpLevel,
    Rmbbuy,
    SignReward,
    TaskReward,
    EndlessReward,
    PvpReward,
}
