/*
 * Fires an instant laser beam. At init it raycasts from the projectile along its direction, up to
 * 100 units. It applies a hit to the first valid enemy zone, at most once per gun fire interval,
 * and sizes the beam from the distance returned. ProjectileUpdate does nothing, so the beam stays
 * at its init length. IsFinished ends the beam and zeroes its length once the owner is gone or
 * dead, the weapon is busy, the trigger is released or the object is inactive.
 */
using UnityEngine;

public class ProjectileLaser : Projectile {
	private float lastTime;
	private int hitSize;
	private Agent Owner;
	[SerializeField]
	private LaserBeam laserBeam;
	private float length;
	private Vector3 fromPos;
	/// <summary>
	/// Maximum ray distance passed to PerformLineHit on every init.
	/// </summary>
	private int hitLength = 100;

	public override void ProjectileInit(Vector3 pos, Vector3 dir, Projectile.InitSettings inSettings)
	{
		transform.position = pos;
		transform.forward = dir;
		Settings = inSettings;
		BuffID = inSettings.BuffId;
		Owner = inSettings.agent;
		fromPos = pos;
		float hitDistance = PerformLineHit(pos, dir, hitLength);
		// Moves from the previous length toward the hit distance by a Time.deltaTime fraction. For
		// example, with length 0, hitDistance 100 and deltaTime 0.02, the beam becomes 2 units
		// long.
		length = Mathf.Lerp(length, hitDistance, Time.deltaTime);
		laserBeam.MaxBeamLength = length;
	}

	public override void ProjectileUpdate()
	{
	}

	private float PerformLineHit(Vector3 inFrom, Vector3 inDir, float inMaxDistance)
	{
		float distance = inMaxDistance;
		int hitCount = Physics.RaycastNonAlloc(transform.position, inDir, UnGfx.rayHits, distance, ObjectLayerMask.ProjectileMask, QueryTriggerInteraction.Ignore);
		if (hitCount > 1)
		{
			// Only the first hitCount entries of the shared buffer are ordered, so entries left
			// over from earlier casts are not touched.
			System.Array.Sort<RaycastHit>(UnGfx.rayHits, 0, hitCount, new CompareRaycastHit());
		}

		Vector3 endPos = inFrom + inDir * inMaxDistance;
		bool hitSomething = false;
		RaycastHit firstHit = UnGfx.rayHits[0];
		for (int i = 0; i < Mathf.Min(UnGfx.rayHits.Length, hitCount); i++)
		{
			RaycastHit hit = UnGfx.rayHits[i];
			if (hit.transform == Settings.ignoreTransform)
			{
				continue;
			}

			HitZone zone = hit.transform.GetComponent<HitZone>();
			if (zone && zone.HitZoneOwner is AgentHuman && (zone.HitZoneOwner as AgentHuman).transform == Settings.ignoreTransform)
			{
				continue;
			}

			if (!zone || !ValidateHitAgainstEnemy(zone))
			{
				continue;
			}

			if (!hitSomething)
			{
				firstHit = hit;
			}
			hitSomething = true;

			// Setting lastTime to now makes the next valid hit in the same call fail this test and
			// break. With a non-negative FireInterval, at most one zone gets OnProjectileHit per
			// call, while firstHit is still recorded for effects.
			if (Time.timeSinceLevelLoad - lastTime > (float)Settings.gunData.FireInterval)
			{
				lastTime = Time.timeSinceLevelLoad;
			}
			else
			{
				break;
			}

			HitPosition = hit.point;
			if (zone != null)
			{
				zone.OnProjectileHit(this);
			}

			// A pending ricochet is consumed without shortening the distance. Otherwise a trigger
			// collider is skipped and a solid one sets the returned distance.
			if (RicochetThisHit)
			{
				RicochetThisHit = false;
			}
			else
			{
				if (hit.collider.isTrigger)
				{
					continue;
				}
				distance = hit.distance;
			}
		}

		if (hitSomething)
		{
			endPos = firstHit.point;
			SpawnHitEffects = true;
			if (SpawnHitEffects)
			{
				PlayHitSound(firstHit.transform.gameObject.layer);
				CombatEffectsManager.Instance.PlayHitEffect(firstHit.transform.gameObject, firstHit.point, firstHit.normal, Type, this.Agent != null && this.Agent.IsOwner);
			}
		}
		return distance;
	}

	public override bool IsFinished()
	{
		bool finished = false;
		// Owner is checked for null first so the later checks never dereference it.
		if (Owner == null)
		{
			finished = true;
		}
		else if (!Owner.IsAlive)
		{
			finished = true;
		}
		else if (Owner.WeaponComponent.GetCurrentWeapon().IsBusy())
		{
			finished = true;
		}
		else if (!Owner.BlackBoard.Desires.WeaponTriggerOn)
		{
			finished = true;
		}

		if (!gameObject.activeSelf)
		{
			finished = true;
		}

		if (finished)
		{
			// Zeroing length makes the next init's Lerp start the beam from zero again.
			length = 0f;
			laserBeam.MaxBeamLength = 0f;
		}
		return finished;
	}
}
