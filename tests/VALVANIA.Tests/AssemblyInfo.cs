using Xunit;

// The Revit stand-in keeps one queue of raised external events for the process, so test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
