using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions
{
    /// <summary>
    /// Whether, and how, the sensitivity was adjusted at one stage; locked once the stage's tests are completed.
    /// </summary>
    public sealed class SensitivityAdjustmentDataModel
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public StageDataModel Stage { get; set; }

        public bool Locked { get; set; }

        public bool AdjustmentMade { get; set; }

        public bool External { get; set; }

        public string WeightNote { get; set; }
    }
}
