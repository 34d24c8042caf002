using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.StaticRepeatability
{
    /// <summary>
    /// Overall repeatability result, with the spread of the readings as range and standard
    /// deviation.
    /// </summary>
    [Serializable]
    public class StaticRepeatabilityTestResultsDataModel
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel Result { get; set; }
        
        public NumericDataModel? Range { get; set; }
        
        public NumericDataModel? StandardDeviation { get; set; }

        /// <summary>
        /// The standard deviation before rounding, which the uncertainties read after a resume.
        /// </summary>
        public decimal UnroundedStandardDeviation { get; set; }
    }
}
