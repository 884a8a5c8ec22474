using UnityEngine;

/// <summary>
/// One thing an agent knows: what happened (Type), who did it and where. It counts only after
/// Delay seconds and is forgotten after LiveTime seconds; Memory.Update counts both down.
/// </summary>
public class Fact
{
	public EventTypes Type;
	public Agent Agent;
	public Vector3 Position;
	public float Delay;
	public float LiveTime;

	public void Reset()
	{
		Type = EventTypes.None;
		Agent = null;
		Position = Vector3.zero;
		Delay = 0;
		LiveTime = 0;
	}
}
