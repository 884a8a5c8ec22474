/// <summary>
/// What UserUI keeps for a user, by hash.
/// </summary>
public class UserRender
{
}
