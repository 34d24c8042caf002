namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests
{
    /// <summary>
    /// Base class for any setup that captures where a lot of relevant data comes from e.g. a weight, test load or SEPC. Or
    /// a test, with options such as direction, conveyor speed etc.
    /// AWICC is hostless, so we model data this way instead.
    /// </summary>
    public class BaseSetupAudit
    {
        /// <summary>
        /// The source of the data for this setup.
        /// </summary>
        public string Source { get; set; }
    }

    /// <summary>
    /// Setup for data tied to an article rather than to a stage, lane or conveyor, such as test
    /// load calibration and the NAWI pre-test.
    /// </summary>
    public class BaseArticleSetupAudit : BaseSetupAudit
    {
        /// <summary>
        /// The article the test is under.
        /// </summary>
        public string ArticleId { get; set; }
    }

    /// <summary>
    /// This is the base class of all test setups, capturing common options for all tests.
    /// Some tests may not have all of these options.
    /// </summary>
    public class BaseTestSetupAudit : BaseSetupAudit
    {
        /// <summary>
        /// The stage (Initial, As Found, As Left or Final).
        /// </summary>
        public string Stage { get; set; }

        /// <summary>
        /// The scale lane number.
        /// </summary>
        public int LaneNumber { get; set; }

        /// <summary>
        /// The conveyor number.
        /// </summary>
        public int ConveyorNumber { get; set; }
    }

    /// <summary>
    /// Adds the article to the stage, lane and conveyor of a test setup; this is the base for every
    /// dynamic test setup.
    /// </summary>
    public class DynamicTestSetupAudit : BaseTestSetupAudit
    {
        /// <summary>
        /// The article the test is under.
        /// </summary>
        public string ArticleId { get; set; }
    }
}
