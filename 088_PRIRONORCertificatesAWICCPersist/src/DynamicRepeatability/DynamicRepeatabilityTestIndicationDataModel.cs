/*
 * One reading of a dynamic repeatability test, with its measured values, two verdicts, position,
 * confirmation state, time and identifier; both verdicts are written to JSON by enum name.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicRepeatability
{
    public class DynamicRepeatabilityTestIndicationDataModel
    {
        public RangedNumericDataModel Indication { get; set; }

        public RangedNumericDataModel InitialValue { get; set; }

        public NumericDataModel Error { get; set; }

        public int Position { get; set; }

        /// <summary>
        /// StringEnumConverter stores the enum member name rather than its number, so renaming a
        /// member changes the stored JSON, and older JSON may then fail to read.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel Result { get; set; }

        /// <summary>
        /// A second verdict with the same string conversion, stored separately from Result.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel MIDResult { get; set; }

        public bool Confirmed { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        public Guid Id { get; set; }

        /// <summary>
        /// Whether the reading may be shown in the next or the previous range's readability.
        /// </summary>
        public bool CanUseNextRange { get; set; }

        /// <summary>
        /// Set independently of CanUseNextRange, so both flags may be true at once.
        /// </summary>
        public bool CanUsePreviousRange { get; set; }
    }
}
