/*
 * Each Fire call eases the barrel speed toward rotMaxSpeed, and Update turns GatGuan by that many
 * degrees per frame. Once no Fire arrived, Update eases the speed back toward zero.
 */
using UnityEngine;

public class WeaponGatling : WeaponBase
{
	public Transform GatGuan;
	public float rotMaxSpeed = 30.0f;
	public int rotInA = 5;
	public int rotOutA = 5;

	private float rotSpeed = 0.0f;
	private bool isFiring = false;

	public Transform FireLight;

	public void Initialize(Agent agent, GunData gunData)
	{
		base.Initialize(agent, gunData);


		FireLight = UnGfx.FindNode(transform, "MuzzleLight");
		if (Owner.IsOwner && FireLight != null)
		{
			FireLight.gameObject.SetActive(true);
		}
		else if (!Owner.IsOwner && FireLight != null)
		{
			FireLight.gameObject.SetActive(false);
		}
	}

	public override void Fire(Vector3 fromPos, Vector3 direction, Vector3 desiredTargetPos)
	{
		isFiring = true;
		// The Lerp factor is rotInA × deltaTime: with 5 and 0.02 s, one call from rest gives a
		// speed of 3 out of 30.
		rotSpeed = Mathf.Lerp(rotSpeed, rotMaxSpeed, rotInA * Time.deltaTime);
		base.Fire(fromPos, direction, desiredTargetPos);
	}

	protected override void Update()
	{
		base.Update();

		if (GatGuan != null && rotSpeed > 0.05f)
		{
			GatGuan.Rotate(0, rotSpeed, 0);
			if (!isFiring)
			{
				rotSpeed = Mathf.Lerp(rotSpeed, 0, rotOutA * Time.deltaTime);
			}
		}

		// Cleared every frame, so Fire must keep being called to hold the spin.
		isFiring = false;
	}
}
