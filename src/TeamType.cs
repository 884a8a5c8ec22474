/// <summary>
/// An agent's side: the hero's (with the vehicles on his side) or the enemies'.
/// </summary>
public enum TeamType
{
    Good,
    Bad,
}
