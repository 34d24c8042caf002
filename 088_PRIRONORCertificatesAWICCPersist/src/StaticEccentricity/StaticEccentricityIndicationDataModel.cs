/*
 * Extends the common indication with the values derived for eccentricity: the deviation from the
 * centre reading, the error against the load, and a pass or fail result for each indication.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.StaticEccentricity
{
    [Serializable]
    public class StaticEccentricityIndicationDataModel : AwiccIndicationDataModel
    {
        public NumericDataModel? DeviationFromCenter { get; set; }
        
        public NumericDataModel? ErrorFromLoad { get; set; }
        
        /// <summary>
        /// Written as the enum name in JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel Result { get; set; }
    }
}
