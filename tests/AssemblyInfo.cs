using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

// The engine stand-in is one static world: test classes that drive it must not run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
// The game's storage singletons outlive Headless.Init, and a first start on a fresh folder stores
// the seeded gun only when the singletons don't hold it yet: the start test runs first.
[assembly: TestCollectionOrderer("StartFirstOrderer", "Game.Tests")]

public class StartFirstOrderer : ITestCollectionOrderer
{
    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
    {
        return collections.OrderBy(c => c.DisplayName.EndsWith(" StartTests") ? 0 : 1).ToList();
    }
}
