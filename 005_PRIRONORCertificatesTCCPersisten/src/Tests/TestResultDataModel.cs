namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests
{
    /// <summary>
    /// Defines the valid test results
    /// </summary>
    public enum TestResultDataModel
    {
        /// <summary>
        /// Test not available
        /// </summary>
        NA,

        /// <summary>
        /// Test failed
        /// </summary>
        Failed,

        /// <summary>
        /// Test passed
        /// </summary>
        Passed,

        /// <summary>
        /// The names the infrastructure uses for Failed and Passed
        /// </summary>
        Fail = Failed,

        Pass = Passed
    }
}
