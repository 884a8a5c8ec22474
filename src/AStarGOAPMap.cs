using System.Collections.Generic;

/// <summary>
/// The planner's graph: one node per step of a plan, its neighbours the agent's actions that can
/// bring about a property the node still needs. The search runs backwards from the goal, so a
/// node's neighbours are the actions that would run before it. An action already on the way from
/// the node to the goal is not offered again, which keeps every search finite.
/// </summary>
public class AStarGOAPMap
{
  private Agent owner;
  private List<GOAPAction> actions = new List<GOAPAction>();
  private List<AStarNode> nodes = new List<AStarNode>();
  private int usedNodes;

  private AStarNode neighboursOf;
  private List<GOAPAction> neighbours = new List<GOAPAction>();

  /// <summary>
  /// Takes the agent's actions, the higher Precedence first.
  /// </summary>
  public void Initialize(Agent agent)
  {
    owner = agent;
    actions.Clear();
    for (GOAPActionType type = 0; (int)type < 27; type++)
    {
      GOAPAction action = agent.GetAction(type);
      if (action != null)
        actions.Add(action);
    }
    // Insertion sort keeps actions of equal precedence in type order.
    for (int i = 1; i < actions.Count; i++)
    {
      GOAPAction a = actions[i];
      int j = i - 1;
      while (j >= 0 && actions[j].Precedence < a.Precedence)
      {
        actions[j + 1] = actions[j];
        j--;
      }
      actions[j + 1] = a;
    }
  }

  /// <summary>
  /// Frees all nodes for a new search.
  /// </summary>
  public void ResetNodes()
  {
    usedNodes = 0;
    neighboursOf = null;
  }

  public GOAPAction GetAction(GOAPActionType type)
  {
    return owner.GetAction(type);
  }

  /// <summary>
  /// A fresh node for a step of the plan (Invalid: the goal itself).
  /// </summary>
  public AStarNode CreateNode(GOAPActionType id)
  {
    if (usedNodes == nodes.Count)
      nodes.Add(new AStarNode());
    AStarNode node = nodes[usedNodes++];
    node.Reset();
    node.NodeID = id;
    return node;
  }

  public int GetNumAStarNeighbours(AStarNode node)
  {
    FindNeighbours(node);
    return neighbours.Count;
  }

  public GOAPActionType GetAStarNeighbour(AStarNode node, int index)
  {
    FindNeighbours(node);
    return index < neighbours.Count ? neighbours[index].Type : GOAPActionType.Invalid;
  }

  private void FindNeighbours(AStarNode node)
  {
    if (neighboursOf == node)
      return;
    neighboursOf = node;
    neighbours.Clear();
    for (int i = 0; i < actions.Count; i++)
    {
      GOAPAction action = actions[i];
      if (!IsOnPath(node, action.Type) && SolvesSomething(action, node) &&
          action.ValidateContextPreconditions(owner.WorldState, true))
        neighbours.Add(action);
    }
  }

  private static bool IsOnPath(AStarNode node, GOAPActionType type)
  {
    for (AStarNode n = node; n != null; n = n.Parent)
    {
      if (n.NodeID == type)
        return true;
    }
    return false;
  }

  // True when the action sets a property the node needs, to the value it needs, and the
  // node's state does not hold that value yet.
  private static bool SolvesSomething(GOAPAction action, AStarNode node)
  {
    for (PropertyKey key = PropertyKey.Start; key < PropertyKey.Count; key++)
    {
      WorldStateProperty effect = action.WorldEffects.GetProperty(key);
      WorldStateProperty needed = node.GoalState.GetProperty(key);
      if (effect != null && needed != null && effect == needed && node.CurrentState.GetProperty(key) != needed)
        return true;
    }
    return false;
  }
}
