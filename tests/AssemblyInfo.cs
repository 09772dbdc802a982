using Xunit;

// The tests share Mono's registry, the export file and the working directory.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
