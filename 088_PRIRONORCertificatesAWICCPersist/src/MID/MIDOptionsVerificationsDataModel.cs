/*
 * Outcome of the MID verifications: six checks stored as enum results and written to JSON by name,
 * and four yes/no flags for design checks, assessment, type plate and sealing.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.MID
{
    public class MIDOptionsVerificationsDataModel
    {
        /// <summary>
        /// StringEnumConverter stores the member name, so renaming an enum member changes the JSON,
        /// and older files may then fail to read.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public MIDVerificationsResultDataModel BeltSpeed { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public MIDVerificationsResultDataModel PlatformDimension { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public MIDVerificationsResultDataModel OverloadTest { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public MIDVerificationsResultDataModel InitialZeroSetting { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public MIDVerificationsResultDataModel AutomaticZeroSetting { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public MIDVerificationsResultDataModel SemiAutomaticZeroSetting { get; set; }
        /// <summary>
        /// Plain booleans, which stay false when the value is missing from the JSON being read.
        /// </summary>
        public bool DesignChecks { get; set; }
        public bool MIDAssessment { get; set; }
        public bool TypePlateCompleted { get; set; }
        public bool InstrumentSealed { get; set; }
    }
}
