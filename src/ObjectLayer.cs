using UnityEngine;

/// <summary>
/// The game's layers, by the names in the project's layer table.
/// </summary>
public static class ObjectLayer
{
	public static readonly int IgnoreRayCast = LayerMask.NameToLayer("Ignore Raycast");
	public static readonly int PhysicsScene = LayerMask.NameToLayer("PhysicsScene");
	public static readonly int PhysicsMetal = LayerMask.NameToLayer("PhysicsMetal");
	public static readonly int PhysicsWater = LayerMask.NameToLayer("PhysicsWater");
	public static readonly int MissionTrigger = LayerMask.NameToLayer("MissionTrigger");

	/// <summary>
	/// The layer NPCs are put on until they get one of their own: Default.
	/// </summary>
	public static readonly int __PleaseReDefineTemp = LayerMask.NameToLayer("Default");
}

/// <summary>
/// Layer masks for the game's ray casts and lights.
/// </summary>
public static class ObjectLayerMask
{
	public static readonly int PhysicsScene = LayerMask.GetMask("PhysicsScene");

	/// <summary>
	/// What blocks an agent's view of its enemy: the level's geometry.
	/// </summary>
	public static readonly int CheckLostMask = LayerMask.GetMask("PhysicsScene", "PhysicsMetal", "PhysicsWater");

	/// <summary>
	/// What blocks the view from a probed position to the enemy.
	/// </summary>
	public static readonly int SensorMask = CheckLostMask;

	/// <summary>
	/// What a projectile hits: the geometry and the bodies on Default and Hero.
	/// </summary>
	public static readonly int ProjectileMask = LayerMask.GetMask("Default", "Hero", "PhysicsScene", "PhysicsMetal", "PhysicsWater");

	/// <summary>
	/// What the sun lights: everything but the UI.
	/// </summary>
	public static readonly int SunLightMask = ~LayerMask.GetMask("UI");
}
