/// <summary>
/// An agent's side.
/// </summary>
public enum TeamType
{
    Good,
}
