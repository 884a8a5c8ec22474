/*
 * Item-use action carrying the throw direction, target and start points, a Throw flag and a call
 * time.
 */
using UnityEngine;
public class AgentActionUseItem : AgentAction
{
    public AgentActionUseItem()
        : base(AgentActionFactory.Type.UseItem)
    {
    }

    //  Cur Dir
    public Vector3 ThrowDir { get; set; }

    // Target Position
    public Vector3 ThrowTarPos { get; set; }

    // Begin Throw Point
    public Vector3 ThrowFromPos { get; set; }

    public bool Throw;

    // 技能实际释放的时间点 单位ms
    public  float ActionCallTime { get; set; }

    /// <summary>
    /// Clears only Throw; the three vectors and ActionCallTime keep their last values.
    /// </summary>
    public override void Reset()
	{
		Throw = false;
	}
}
