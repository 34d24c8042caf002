/*
 * Identifies the article and the test load used for the NAWI control instrument pre-test.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument
{
    public sealed class NAWIControlInstrumentPreTestSetupDataModel
    {
        public string ArticleName { get; set; }

        public string ArticleId { get; set; }

        public AwiccTestLoadDataModel TestLoad { get; set; }
    }
}
