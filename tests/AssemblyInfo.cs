using Xunit;

// The module's state (the licence fields, the facet, the stand-ins' locale) is process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
