using UnityEngine;

/**
 * This is the engine for the AStar planner.
 * It can do A-star search on a set of AStarNodes,
 * where the nodes represent different world states.
 * It's used by the AStarPlanner.
 */
public class AStarEngine
{
  /*
  * Construction and setup.
  *
  */
  private AStarGOAPGoal goal; // The goal
  private AStarGOAPMap map; // The map
  private AStarStorage storage; // Holds the queues

  public AStarNode CurrentNode { get; private set; } // The current node

  public AStarEngine()
  {
  }

  public void Setup(AStarGOAPGoal goal, AStarStorage storage, AStarGOAPMap astarMap)
  {
    this.goal = goal;
    this.storage = storage;
    this.map = astarMap;

    // Reset storage
    storage.ResetStorage();
  }

  public void RunAStar(Agent agent)
  {
    float newG, newH, newF;
    int numNeighbours = 0;

    CurrentNode = map.CreateNode(GOAPActionType.Invalid);

    // Add the starting node to the open list
    storage.AddToOpenList(CurrentNode, map);
    
    /*
    * Run the A-star search. We repeat until we either
    * find a goal, or until astar fails.
    */
    newH = goal.GetHeuristicDistance(agent, CurrentNode, true);

    CurrentNode.G = 0;
    CurrentNode.H = newH;
    CurrentNode.F = newH;
    
    // Ends only by break; afterwards CurrentNode is null when no plan was found.
    while (true)
    {
      // Get current node - cheapest node from openList
      CurrentNode = storage.RemoveCheapestOpenNode();

      // Failed the search - no plan found
      if (CurrentNode == null)
        break;

      // The goal test runs when a node leaves the open list, so the finished node taken is the
      // cheapest one on it.
      if (goal.IsAStarFinished(CurrentNode))
        break; // Success

      // Otherwise, iterate all neighbours:
      numNeighbours = map.GetNumAStarNeighbours(CurrentNode);

      for (short i = 0; i < numNeighbours; i++)
      {

        // An Invalid id ends the neighbour list early rather than marking one entry to skip.
        GOAPActionType neighbourID = map.GetAStarNeighbour(CurrentNode, i);

        // Invalid node - we're done in this loop
        if (neighbourID == GOAPActionType.Invalid)
          break;

        AStarNode neighbour = map.CreateNode(neighbourID);

        // Skip stepping straight back to the node the current one was reached from.
        if (neighbour == null || CurrentNode.Parent == neighbour)
          continue; // Same node we came from - ignore

        newG = CurrentNode.G + goal.GetActualCost(CurrentNode, neighbour);
        
        // Use our custom method to determine heuristics
        newH = goal.GetHeuristicDistance(agent, neighbour, false);

        newF = newG + newH;
        
        // Keep the existing path unless this one is strictly cheaper; an equal F leaves the
        // earlier parent in place.
        if (newF >= neighbour.F)
          continue;

        neighbour.F = newF;
        neighbour.G = newG;
        neighbour.H = newH;
  
        storage.AddToOpenList(neighbour, map);
        neighbour.Parent = CurrentNode;
      }
    }
  }
}
