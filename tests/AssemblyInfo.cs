// The game keeps its state in statics, so no two tests may run at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
