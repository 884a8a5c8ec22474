using System;
using UnityEngine;

/// <summary>
/// Positions around an agent that SensorPosition probes one per update: MaxPosition directions
/// spread evenly on a circle of radius Distance, each keeping what was found there.
/// </summary>
[Serializable]
public class AiRecon
{
	[Serializable]
	public class ReconPosition
	{
		public Vector3 Position;
		public float Distance;
		public bool SeeEnemy;
		public float DistanceToNearestEnemy;
	}

	public int MaxPosition = 8;
	public float Distance = 10f;

	[NonSerialized]
	public ReconPosition[] Positions;

	public AiRecon()
	{
		Reset();
	}

	/// <summary>
	/// Forgets every probed position, sized to MaxPosition.
	/// </summary>
	public void Reset()
	{
		if (Positions == null || Positions.Length != MaxPosition)
		{
			Positions = new ReconPosition[MaxPosition];
		}
		for (int i = 0; i < Positions.Length; i++)
		{
			Positions[i] = new ReconPosition();
		}
	}
}
