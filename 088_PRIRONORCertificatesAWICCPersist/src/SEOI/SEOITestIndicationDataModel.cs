using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.SEOI
{
    /// <summary>
    /// One SEOI reading; Id and Timestamp are set per reading, not inherited.
    /// </summary>
    [Serializable]
    public class SEOITestIndicationDataModel
    {
        public RangedNumericDataModel? Indication { get; set; }

        /// <summary>
        /// The reading as last confirmed, which a change of a confirmed reading is audited against.
        /// </summary>
        public RangedNumericDataModel? InitialValue { get; set; }

        /// <summary>
        /// Set apart from Result, so a reading can be recorded before it is confirmed.
        /// </summary>
        public bool Confirmed { get; set; }

        public NumericDataModel? Error { get; set; }

        public int Position { get; set; }
        
        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel Result { get; set; }

        public NumericDataModel? MPE { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        public Guid Id { get; set; }

        /// <summary>
        /// Whether the reading may be shown in the next or the previous range's readability.
        /// </summary>
        public bool CanUseNextRange { get; set; }

        public bool CanUsePreviousRange { get; set; }
    }
}
