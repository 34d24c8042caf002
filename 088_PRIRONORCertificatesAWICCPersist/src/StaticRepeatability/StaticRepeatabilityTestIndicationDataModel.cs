/*
 * Extends the common indication with its error against the test load and a result for each
 * reading.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.StaticRepeatability
{
    [Serializable]
    public class StaticRepeatabilityTestIndicationDataModel : AwiccIndicationDataModel
    {
        public NumericDataModel? ErrorFromLoad { get; set; }
        
        /// <summary>
        /// Written as the enum name in JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel Result { get; set; }
    }
}
