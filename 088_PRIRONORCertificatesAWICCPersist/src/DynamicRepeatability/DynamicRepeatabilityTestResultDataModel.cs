using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicRepeatability
{
    /// <summary>
    /// The statistics of a repeatability test and their results.
    /// </summary>
    public sealed class DynamicRepeatabilityTestResultDataModel
    {
        public NumericDataModel Mean { get; set; }

        public NumericDataModel StandardDeviation { get; set; }

        public NumericDataModel SystematicError { get; set; }

        public NumericDataModel BeltSpeedDeviation { get; set; }

        public NumericDataModel InfeedBeltSpeedDeviation { get; set; }

        public NumericDataModel OutfeedBeltSpeedDeviation { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel Result { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel StandardDeviationResult { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel SystematicErrorResult { get; set; }

        /// <summary>
        /// The smallest and largest reading error against the reference, and their verdict.
        /// </summary>
        public decimal MinError { get; set; }

        public decimal MaxError { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel MinMaxResult { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel BeltSpeedDeviationResult { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel MIDResult { get; set; }

        public NumericDataModel RecommendedCorrectionFactor { get; set; }
    }
}
