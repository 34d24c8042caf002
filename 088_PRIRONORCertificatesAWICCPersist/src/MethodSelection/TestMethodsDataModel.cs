/*
 * The chosen test methods: the indication collect method, written to JSON by name, a flag for a
 * non-AWI control instrument and optional lane and conveyor test loads.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.MethodSelection
{
    public sealed class TestMethodsDataModel
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public IndicationCollectMethodDataModel IndicationCollectMethod { get; set; }

        public bool UseNonAWIControlInstrument { get; set; }

        /// <summary>
        /// Nullable: null when no lane test load is set.
        /// </summary>
        public int? LaneTestLoad { get; set; }

        public int? ConveyorTestLoad { get; set; }
    }
}
