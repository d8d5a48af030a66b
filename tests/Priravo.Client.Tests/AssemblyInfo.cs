using Xunit;

// The start steps share the static ReferenceCollector (RC): run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
