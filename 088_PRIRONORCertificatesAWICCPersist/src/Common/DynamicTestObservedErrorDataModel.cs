using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Common
{
    /// <summary>
    /// The smallest and largest error observed in a dynamic test, with its result.
    /// </summary>
    public sealed class DynamicTestObservedErrorDataModel
    {
        public NumericDataModel Min { get; set; }

        public NumericDataModel Max { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel Result { get; set; }
    }
}
