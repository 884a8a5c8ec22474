using System.Xml.Serialization;

/// <summary>
/// When a flock of a level's data file comes out.
/// </summary>
public enum TriggerBirth
{
    ENEMY_DIE_LEFT,
    ENEMY_CONTINUE_RELIVE,
    ENEMY_ELAPSE_SEC,
    ENEMY_DIE_ALL_ELAPSE_SEC,
    CONTROL_BY_SCRIPTS,
}

/// <summary>
/// How many times a flock's trigger comes out; LevelBatch counts and compares it as a number,
/// and the level data file holds it as one: &lt;Trig&gt;2&lt;/Trig&gt;.
/// </summary>
public struct TriggerType
{
    [XmlText]
    public int count;

    public static implicit operator int(TriggerType t)
    {
        return t.count;
    }

    public static implicit operator TriggerType(int count)
    {
        TriggerType t;
        t.count = count;
        return t;
    }
}

/// <summary>
/// What opens or closes a scene block of a level's data file.
/// </summary>
public enum SceneBlockTrigger
{
    Enabled,
    Triggered,
}

/// <summary>
/// How a batch brings an enemy of a level's data file out. LevelBatch compares it with the enemy's
/// EnemyBirthType: 0 is an enemy born when its batch comes out (Type_BornBeforeEvent).
/// </summary>
public enum LevelEnemyBirthType
{
    BIRTH_BY_AGENT_STATE = 0,
}

/// <summary>
/// What a common point of a level's data file is for.
/// </summary>
public enum CommPointType
{
    Type_RandomBox,
}
