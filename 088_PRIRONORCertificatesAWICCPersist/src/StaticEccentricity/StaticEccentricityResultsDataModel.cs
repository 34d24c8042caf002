/*
 * Holds the summary of a static eccentricity test: the largest deviation, the range of errors from
 * the load, the maintenance MPE they are judged against, and two outcomes.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.StaticEccentricity
{
    [Serializable]
    public class StaticEccentricityResultsDataModel
    {
        public NumericDataModel? MaximumDeviation { get; set; }
        
        public NumericDataModel? RangeOfErrorFromLoad { get; set; }
        
        public NumericDataModel? MpeMaintenance { get; set; }
        
        /// <summary>
        /// Kept as a separate outcome from Result, and written by enum name like Result.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel RangeResult { get; set; }
        
        /// <summary>
        /// Overall outcome, written by enum name.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel Result { get; set; }
    }
}
