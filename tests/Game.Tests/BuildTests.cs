using Xunit;
// The engine stand-in's scene is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
