/// <summary>
/// A rocker's phase in the data it sends.
/// </summary>
public enum ERockerState
{
    Begin,
    HoldOnce,
    Holding,
    End,
}

/// <summary>
/// Free: the rocker's centre goes where the finger lands. Semi_free: it is bounded.
/// </summary>
public enum ERockerType
{
    Free,
    Semi_free,
}
