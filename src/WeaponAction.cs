/// <summary>
/// The weapon animations an AnimSet names per weapon.
/// </summary>
public enum WeaponAction
{
    Fire = 0,
    Reload,
}
