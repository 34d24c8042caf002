/*
 * Pairs WeightSystem Metric with the stored Metric, and US with the stored Uslc.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    /// <summary>
    /// The prefix selects the stored WeightSystem.
    /// </summary>
    public class WeightSystemMapper :
             MapBasedEnumMapper<WeightSystem, Storage.Models.Common.WeightSystem>
    {
        /// <summary>
        /// Every read constructs a new mapper.
        /// </summary>
        public static WeightSystemMapper Instance => new WeightSystemMapper();

        public WeightSystemMapper()
        {
            // US is the only pair whose stored name differs.
            SetMap(new Dictionary<WeightSystem, Storage.Models.Common.WeightSystem>
            {
                [WeightSystem.Metric] = Storage.Models.Common.WeightSystem.Metric,
                [WeightSystem.US] = Storage.Models.Common.WeightSystem.Uslc
            });
        }
    }
}
