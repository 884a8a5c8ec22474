/// <summary>
/// Keys of an actor's attributes (ActorAttribute keeps ints, floats and strings apart).
/// </summary>
public enum AttributeIndex
{
    ConfigID,
    Level,
    GroupCampID,
    Hp,
    MaxHp,
    MP,
    MaxMp,
    RoleName,
    RunSpeed,
    WalkSpeed,
    weaponids,
    ShowPicBasic,
}

/// <summary>
/// Keys of the player's role data. The hero's role is the equipped role's config id.
/// </summary>
public enum PlayerDataType
{
    ROLE_CONFIG_ID = AttributeIndex.ConfigID,
}
