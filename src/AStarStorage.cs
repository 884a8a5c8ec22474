/// <summary>
/// The planner's open list: AStarNodes linked through Next/Previous, kept sorted by F. A node
/// added with the same F as others goes behind them, so the earlier one is taken first.
/// </summary>
public class AStarStorage
{
  private AStarNode openHead;

  public void ResetStorage()
  {
    openHead = null;
  }

  /// <summary>
  /// Adds the node, or moves it when it is already open and its F changed.
  /// </summary>
  public void AddToOpenList(AStarNode node, AStarGOAPMap map)
  {
    if (node.Flag == AStarNode.AStarFlags.Open)
      Unlink(node);

    node.Flag = AStarNode.AStarFlags.Open;

    if (openHead == null || node.F < openHead.F)
    {
      node.Previous = null;
      node.Next = openHead;
      if (openHead != null)
        openHead.Previous = node;
      openHead = node;
      return;
    }

    AStarNode at = openHead;
    while (at.Next != null && at.Next.F <= node.F)
      at = at.Next;

    node.Previous = at;
    node.Next = at.Next;
    if (at.Next != null)
      at.Next.Previous = node;
    at.Next = node;
  }

  /// <summary>
  /// Takes the cheapest open node off the list and closes it; null when the list is empty.
  /// </summary>
  public AStarNode RemoveCheapestOpenNode()
  {
    AStarNode node = openHead;
    if (node == null)
      return null;

    Unlink(node);
    node.Flag = AStarNode.AStarFlags.Closed;
    return node;
  }

  private void Unlink(AStarNode node)
  {
    if (node.Previous != null)
      node.Previous.Next = node.Next;
    else
      openHead = node.Next;

    if (node.Next != null)
      node.Next.Previous = node.Previous;

    node.Next = null;
    node.Previous = null;
  }
}
