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
        Finished
    }
}
