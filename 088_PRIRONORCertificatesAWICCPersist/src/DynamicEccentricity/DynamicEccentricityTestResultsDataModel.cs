using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicEccentricity
{
    /// <summary>
    /// Each side's mean, deviation, systematic error and spread with their verdicts, the repeatability mean they
    /// are centred on and the eccentricity error (the domain results' members, by name).
    /// </summary>
    public sealed class DynamicEccentricityTestResultsDataModel
    {
        public decimal LeftMeanValue { get; set; }

        public decimal LeftDeviationValue { get; set; }

        public decimal? LeftSystematicError { get; set; }

        public decimal? LeftStandardDeviation { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel LeftStandardDeviationResult { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel LeftSystematicErrorResult { get; set; }

        public decimal RightMeanValue { get; set; }

        public decimal RightDeviationValue { get; set; }

        public decimal? RightSystematicError { get; set; }

        public decimal? RightStandardDeviation { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel RightStandardDeviationResult { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel RightSystematicErrorResult { get; set; }

        public decimal DynamicRepeatabilityMeanValue { get; set; }

        public DynamicTestObservedErrorDataModel ObservedError { get; set; }
    }
}
