using Xunit;

// The form and its database folder are process-wide: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
