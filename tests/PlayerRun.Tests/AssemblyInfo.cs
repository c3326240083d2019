using Xunit;

// The engine stand-in is one player loop per process, as Unity's is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
