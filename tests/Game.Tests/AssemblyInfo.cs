using Xunit;

// The engine stand-in keeps one world and one clock, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
