/*
 * Base for the per-article uncertainty records, keying each one by stage, article, lane and
 * conveyor and holding its uncertainty value.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Uncertainties
{
    [Serializable]
    public class UncertaintyArticleDataModel
    {
        /// <summary>
        /// Stage is written by enum name, and Order set to Int32.MinValue sorts it ahead of any
        /// member that has no explicit Order.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(Order = Int32.MinValue)]
        public StageDataModel Stage { get; set; }

        /// <summary>
        /// Every member of this type has the minimum Order, so in the derived in-use and mean-error
        /// records these key fields are written before the derived fields in JSON.
        /// </summary>
        [JsonProperty(Order = Int32.MinValue)]
        public string? ArticleId { get; set; }

        [JsonProperty(Order = Int32.MinValue)]
        public int LaneNumber { get; set; }

        [JsonProperty(Order = Int32.MinValue)]
        public int ConveyorNumber { get; set; }

        [JsonProperty(Order = Int32.MinValue)]
        public NumericDataModel? Uncertainty { get; set; }
    }
}
