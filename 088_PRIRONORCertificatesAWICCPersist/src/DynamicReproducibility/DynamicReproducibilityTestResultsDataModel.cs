/*
 * Results of a dynamic reproducibility test: the maximum and minimum indications, the span between
 * them and a recommended correction factor, each as a numeric value.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicReproducibility
{
    public class DynamicReproducibilityTestResultsDataModel
    {
        public NumericDataModel RecommendedCorrectionFactor { get; set; }

        public NumericDataModel IndicationSpan { get; set; }

        public NumericDataModel MaximumIndication { get; set; }

        public NumericDataModel MinimumIndication { get; set; }
    }
}
