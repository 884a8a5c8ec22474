/// <summary>
/// Base for agent sensors: it stores the owning agent, starts active, and leaves Update and Reset
/// to subclasses.
/// </summary>
public abstract class SensorBase
{
	public SensorBase(Agent agent)
	{
		Owner = agent;
		Active = true;
	}

	public abstract void Update();

	public abstract void Reset();
		
	public Agent Owner { get; protected set; }
	public bool Active { get; set; }
}
