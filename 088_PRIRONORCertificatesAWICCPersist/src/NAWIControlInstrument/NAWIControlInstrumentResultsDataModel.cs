/*
 * Statistics of the pre-test: the mean, the rounded mean and the standard deviation, each stored
 * as a numeric value.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument
{
    public sealed class NAWIControlInstrumentResultsDataModel
    {
        public NumericDataModel MeanValue { get; set; }

        public NumericDataModel RoundedMeanValue { get; set; }

        public NumericDataModel StandardDeviation { get; set; }
    }
}
