/// <summary>
/// What HallSys.GotoScene opens when the main scene is back: the hall picks its screen from the
/// level just left.
/// </summary>
public static class GameScene
{
    public const int Hall = 0;
}
