namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests
{
    /// <summary>
    /// A value representing the state of a Test Data set
    /// </summary>
    public enum TestStateDataModel
    {
        /// <summary>
        /// The test has been locked with a closed or finished
        /// </summary>
        Locked,

        /// <summary>
        /// The test may unlocked and open
        /// </summary>
        Open,

        /// <summary>
        /// The test has been finished, all test results have been logged
        /// </summary>
        Finished,

        /// <summary>
        /// The names the infrastructure reads a finished test under
        /// </summary>
        Completed = Finished,

        Final = Finished,

        /// <summary>
        /// The test progress states written by the infrastructure
        /// </summary>
        Failed,

        OutOfPlan,

        Passed,

        /// <summary>
        /// A test being performed, and one passed after failed runs (the domain's other states)
        /// </summary>
        InProgress,

        PassedAfterFailures
    }
}
