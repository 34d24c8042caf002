/*
 * Holds the stored state of one static eccentricity test. The setup holds the load and MPE, the
 * execution holds the indications and the send and collect flags, and the results hold the derived
 * deviations and outcome. Completion is tracked on the test itself. The type is sealed, so it
 * cannot be extended by inheritance.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.StaticEccentricity
{
    [Serializable]
    public sealed class StaticEccentricityDataModel
    {
        public CertificateStaticTestIdDataModel? TestId { get; set; }
        
        public StaticEccentricitySetupDataModel? Setup { get; set; }
        
        public StaticEccentricityExecutionDataModel? Execution { get; set; }
        
        public StaticEccentricityResultsDataModel? Results { get; set; }
        
        /// <summary>
        /// Completion sits here, while the send and collect progress flags live on Execution.
        /// </summary>
        public bool Completed { get; set; }
        
        public DateTimeOffset? CompletedTimestamp { get; set; }
        
        public string? IndicationCollectMethod { get; set; }
    }
}
