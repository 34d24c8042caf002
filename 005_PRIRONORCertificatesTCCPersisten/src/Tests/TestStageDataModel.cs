namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests
{
    /// <summary>
    /// A value representing the TestStage of a TestData object
    /// </summary>
    public enum TestStageDataModel
    {
        /// <summary>
        /// The test data is the 'before' test results
        /// </summary>
        AsFound,

        /// <summary>
        /// The test data is the 'after' test results
        /// </summary>
        AsLeft
    }
}
