/*
 * After base initialization, finds the MuzzleLight child and shows it only for the owning agent,
 * hiding it otherwise.
 */
using UnityEngine;

public class WeaponSMG : WeaponBase
{
	public Transform FireLight;

	public override void Initialize( Agent agent, GunData gunData )
	{
		base.Initialize( agent, gunData );


		FireLight = UnGfx.FindNode(transform, "MuzzleLight");
		if (Owner.IsOwner &&  FireLight != null )
		{
			FireLight.gameObject.SetActive( true );
		}
		else if (!Owner.IsOwner &&  FireLight != null )
		{
			FireLight.gameObject.SetActive( false );
		}
	}
}
