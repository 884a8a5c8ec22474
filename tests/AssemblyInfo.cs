// The engine stand-in is one static world: test classes that drive it must not run at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
