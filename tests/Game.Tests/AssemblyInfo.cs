// The engine stand-in keeps one scene, as Unity does: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
