/// <summary>
/// Keys of BlackBoard's number store. Only the keys strictly between eUnknow and eMax are stored.
/// </summary>
public enum EnumBlackBoard
{
    eUnknow = 0,
    eTriggerActor,
    eBatchEnemyGuard,
    eAIHurtCotrol,
    eMax
}

/// <summary>
/// Message ids BlackBoard.SendMessage takes (2 is the AI hurt control).
/// </summary>
public enum EnumNodeBBValueType
{
    ActorId = 0,
    BatchEnemyGuardId = 1
}
