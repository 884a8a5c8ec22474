/// <summary>
/// The locally played agent's player component, set when that agent is activated.
/// </summary>
public static class Player
{
    public static ComponentPlayer LocalInstance { get; set; }
}
