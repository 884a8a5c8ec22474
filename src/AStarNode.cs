using UnityEngine;

/**
 * This class keeps track of one node in the A* graph
 * calculation.
 */
public class AStarNode
{
  public enum AStarFlags
  {
    Unchecked,
    Open,
    Closed
  }

  public GOAPActionType NodeID;
  public float G, H, F; // Used for AStar calculations

  public WorldState CurrentState; // This is the effect state after the action has been executed
  public WorldState GoalState; // This is the conditional state that must be satisfied before the action can play

  public AStarNode Next; // Used for sorting
  public AStarNode Previous;

  public AStarNode Parent;

  public AStarFlags Flag;

  public AStarNode ()
  {
    CurrentState = new WorldState();
    GoalState = new WorldState();
    Reset();
  }

  public virtual void Reset()
  {
    NodeID = GOAPActionType.Invalid;
    G = 0;
    H = 0;
    // F starts at float.MaxValue so the first computed path always passes the engine's
    // strictly-cheaper check.
    F = float.MaxValue;
    Next = null;
    Previous = null;
    Parent = null;
    Flag = AStarFlags.Unchecked;

    // The state objects are reset in place rather than replaced, so a node can be reused.
    CurrentState.Reset();
    GoalState.Reset();
  }
}
