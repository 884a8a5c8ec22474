/*
 * Pools Fact objects. Create reuses a queued Fact, resetting it, or allocates a new one, sets its
 * type and records it as in use; Collect moves it back to the queue.
 */
using System.Collections.Generic;
/// <summary>
/// 事实内存，复用对象池
/// </summary>
public static class FactFactory
{
    private static Queue<Fact> unused = new Queue<Fact>();
    private static List<Fact> inAction = new List<Fact>();
    public static Fact Create(EventTypes type)
    {
        Fact fact;
        if (unused.Count > 0)
        {
            fact = unused.Dequeue();
            fact.Reset();
        }
        else
        {
            fact = new Fact();
        }
        fact.Type = type;
        inAction.Add(fact);
        return fact;
    }
    public static void Collect(Fact fact)
    {
        inAction.Remove(fact);
        unused.Enqueue(fact);
    }
}
