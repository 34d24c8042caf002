/*
 * Holds the stored state of one SEOI test. The setup holds the planned test loads, the execution
 * holds the recorded indications, and the results hold the overall outcome. Flags on this type
 * track whether the test was sent out, whether its results were collected and whether it was
 * completed.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.SEOI
{
    [Serializable]
    public class SEOITestDataModel
    {
        public CertificateStaticTestIdDataModel? TestId { get; set; }
        public SEOITestExecutionDataModel? Execution { get; set; }
        public SEOITestResultsDataModel? Results { get; set; }
        public SEOITestSetupDataModel? Setup { get; set; }
        /// <summary>
        /// These progress flags sit on the test itself here, whereas the static-eccentricity model
        /// keeps them on its execution part.
        /// </summary>
        public bool TestSentToAWI { get; set; }
        public bool TestResultsCollected { get; set; }
        public bool Completed { get; set; }
        public DateTimeOffset? CompletedTimestamp { get; set; }
        public string? IndicationCollectMethod { get; set; }
    }
}
