/*
 * Movement request toward FinalPosition; by default it moves forward at a run, with no look target
 * and a 0.5 arrival distance.
 */
using UnityEngine;

public class AgentActionGoTo : AgentAction
{
    public AgentActionGoTo()
        : base(AgentActionFactory.Type.Goto)
    {
        this.MoveType = global::MoveType.Forward;
        this.Motion = MotionEnumType.Run;
        this.LookTarget = null;
        this.MinDistance = 0.5f;
        this.DontChangeParameters = false;
        this.UseNavMeshAgentRotation = false;
    }

    public Vector3 FinalPosition
    {
        get;
        set;
    }

    public MoveType MoveType { get; set; }

    public MotionEnumType Motion { get; set; }

    public Transform LookTarget { get; set; }

    /// <summary>
    /// Squared arrival distance, written by the MinDistance setter, so it can be compared against
    /// squared distances.
    /// </summary>
    public float SqrDistance;

    private float minDistance;
    public float MinDistance
    {
        get
        {
            return minDistance;
        }

        set
        {
            // Setting 0.5 stores 0.25 here; writing SqrDistance directly does not update
            // minDistance.
            this.SqrDistance = value * value;
            this.minDistance = value;
        }

    }

    public bool DontChangeParameters { get; set; }
    public bool UseNavMeshAgentRotation { get; set; }
}
