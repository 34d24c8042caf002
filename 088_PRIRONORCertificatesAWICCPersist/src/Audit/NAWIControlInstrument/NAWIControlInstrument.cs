using System.Collections.ObjectModel;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.NAWIControlInstrument
{
    /// <summary>
    /// The NAWI control instrument audit log.
    /// </summary>
    public class NAWIControlInstrumentAudit
    {
        /// <summary>
        /// The options used for the NAWI control instrument test.
        /// </summary>
        public NAWIControlInstrumentPreTestSetup Setup { get; set; }

        /// <summary>
        /// All the logged indications by the operator.
        /// </summary>
        public Collection<IndicationAuditItem> Readings { get; } = new Collection<IndicationAuditItem>();
    }

    /// <summary>
    /// The options used for the NAWI control instrument test.
    /// </summary>
    public class NAWIControlInstrumentPreTestSetup : BaseArticleSetupAudit
    {
    }

    /// <summary>
    /// Summary statistics of the NAWI control instrument pre-test readings.
    /// </summary>
    public class NAWIControlInstrumentPreTestResults
    {
        /// <summary>
        /// The value of the mean of the measurements.
        /// </summary>
        public decimal MeanValue { get; set; }

        /// <summary>
        /// The standard deviation of the measurements.
        /// </summary>
        public decimal StandardDeviation { get; set; }
    }
}
