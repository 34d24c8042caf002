namespace PRIRONOR.Certificates.Shared.Types
{
    /// <summary>
    /// Lifecycle state of a test.
    /// </summary>
    public enum TestState
    {
        Locked,
        Open,
        Finished,
        // The states the titrator modules' test progress adds: a test being performed and the
        // outcomes it is stored with.
        InProgress,
        Failed,
        OutOfPlan,
        Passed,
        PassedAfterFailures,
        // The state of a test whose state is not known (the TCC progress screen opens no such
        // test).
        Undefined,
        // The names the titrator modules give the same states.
        Free = Open,
        Completed = Finished,
        FINISHED = Finished,
        // The name BTR gives a finished test.
        Accepted = Finished,
        // The name the EP progress summary gives a test that waits to be started.
        NotStarted = Open,
        // The names EP's screens of another version give a test (or linearity point) that is
        // being performed and not yet finished, as EP's queries answer it.
        Active = InProgress,
        Started = InProgress,
        FirstMeasurementPending = InProgress
    }
}
