/*
 * Holds the overall outcome of an SEOI test as a single enum value.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.SEOI
{
    [Serializable]
    public class SEOITestResultsDataModel
    {
        /// <summary>
        /// StringEnumConverter writes the enum member's name rather than its number in JSON, so
        /// renaming a member changes the stored text.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TestResultDataModel Result { get; set; }
    }
}
