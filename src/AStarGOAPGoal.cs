/// <summary>
/// The planner's goal test and costs. A node's GoalState holds what must be true before its
/// action runs (the goal for the start node), its CurrentState what is true then: values an action
/// nearer the goal brings about, else the agent's own world state. The distance is the number of
/// properties that still differ; a node with none left is the plan's first step.
/// </summary>
public class AStarGOAPGoal
{
  private GOAPGoal goal;
  private AStarGOAPMap map;
  private AStarNode nextParent;

  public void Setup(GOAPGoal goal, AStarGOAPMap map)
  {
    this.goal = goal;
    this.map = map;
    nextParent = null;
  }

  /// <summary>
  /// The cost of the action of nodeB, reached from nodeA; the next heuristic call builds nodeB's
  /// states from nodeA.
  /// </summary>
  public float GetActualCost(AStarNode nodeA, AStarNode nodeB)
  {
    nextParent = nodeA;
    return map.GetAction(nodeB.NodeID).Cost;
  }

  public float GetHeuristicDistance(Agent agent, AStarNode node, bool firstRun)
  {
    if (firstRun)
    {
      goal.InitPlanning(node.CurrentState, node.GoalState);
    }
    else
    {
      Copy(nextParent.GoalState, node.GoalState);
      Copy(nextParent.CurrentState, node.CurrentState);
      GOAPAction action = map.GetAction(node.NodeID);
      action.SolvePlanWSVariable(node.CurrentState, node.GoalState);
      action.SetPlanWSPreconditions(node.GoalState);
      // Before this action runs, what it needs is as the agent has it now.
      for (PropertyKey key = PropertyKey.Start; key < PropertyKey.Count; key++)
      {
        if (action.WorldPreconditions.IsPropertySet(key) && agent.WorldState.IsPropertySet(key))
          node.CurrentState.SetProperty(agent.WorldState.GetProperty(key));
      }
    }
    for (PropertyKey key = PropertyKey.Start; key < PropertyKey.Count; key++)
    {
      if (node.GoalState.IsPropertySet(key) && !node.CurrentState.IsPropertySet(key) && agent.WorldState.IsPropertySet(key))
        node.CurrentState.SetProperty(agent.WorldState.GetProperty(key));
    }
    return node.GoalState.GetNumUnsatisfiedWorldStateProps(node.CurrentState);
  }

  public bool IsAStarFinished(AStarNode node)
  {
    return node.GoalState.GetNumUnsatisfiedWorldStateProps(node.CurrentState) == 0;
  }

  private static void Copy(WorldState from, WorldState to)
  {
    to.Reset();
    for (PropertyKey key = PropertyKey.Start; key < PropertyKey.Count; key++)
    {
      if (from.IsPropertySet(key))
        to.SetProperty(from.GetProperty(key));
    }
  }
}
