namespace TableDefine
{
    /// <summary>
    /// The role id a level passes for its hero: it stands for the player's own role.
    /// </summary>
    public enum ROLE_ID_ENUM
    {
        DEFAULT_ROLE_ID = 1,
    }
}
