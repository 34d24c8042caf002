using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicEccentricity
{
    public sealed class DynamicEccentricityTestIndicationDataModel
    {
        public Guid Id { get; set; }

        public RangedNumericDataModel Indication { get; set; }

        public RangedNumericDataModel InitialValue { get; set; }

        public int Position { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        public NumericDataModel Error { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel Result { get; set; }

        public bool Confirmed { get; set; }

        /// <summary>
        /// Whether the reading may be shown in the next or the previous range's readability.
        /// </summary>
        public bool CanUseNextRange { get; set; }

        public bool CanUsePreviousRange { get; set; }
    }
}
