using Xunit;

// ApplicationServer instances share ports and statics: run the server tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
