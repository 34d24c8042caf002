/*
 * MID test verdicts for one lane and conveyor: static, dynamic and overall, each written to JSON
 * by enum name.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.MID
{
    public class MidTestDataModel
    {
        public int Lane { get; set; }
        public int Conveyor { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel StaticTestResult { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel DynamicTestResult { get; set; }
        /// <summary>
        /// Stored separately; this class does not derive it from the other two results.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel OverallResult { get; set; }
    }
}
