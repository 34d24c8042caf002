using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions
{
    /// <summary>
    /// The belt speeds found at one stage.
    /// </summary>
    public sealed class ConditionsDataModel
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public StageDataModel Stage { get; set; }

        public decimal? InboundBeltSpeed { get; set; }

        public decimal? OutboundBeltSpeed { get; set; }

        public string NonMeasurableSpeedUnit { get; set; }
    }
}
