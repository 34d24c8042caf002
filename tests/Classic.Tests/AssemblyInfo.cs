// Each certificate test starts its own container behind the one process-wide service locator, as the
// program runs one certificate per process, so the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
