/// <summary>
/// A full-screen effect of the battle screen, the index of its object in UIFullScreenEfx.efxs.
/// </summary>
public enum UIEfxType
{
    None = -1,
}
