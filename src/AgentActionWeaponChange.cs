/// <summary>
/// Weapon-change action carrying a weapon id; its Reset only calls the base Reset.
/// </summary>
public class AgentActionWeaponChange : AgentAction
{
    public AgentActionWeaponChange()
        : base(AgentActionFactory.Type.WeaponChange)
    {
    }

	public int weaponID;

	public override void Reset()
	{
		base.Reset();
	}
}
