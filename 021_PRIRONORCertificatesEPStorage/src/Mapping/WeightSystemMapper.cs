/*
 * Registers the two WeightSystem pairs with the inherited SetMap when a mapper is constructed,
 * giving each mapper its own table.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    /// <summary>
    /// Metric and Avoirdupois map by name.
    /// </summary>
    public class WeightSystemMapper :
             MapBasedEnumMapper<WeightSystem, Storage.Models.Common.WeightSystem>
    {
        /// <summary>
        /// Expression-bodied, so each read returns a separate mapper.
        /// </summary>
        public static WeightSystemMapper Instance => new WeightSystemMapper();

        public WeightSystemMapper()
        {
            // A repeated key would overwrite the earlier pair without error.
            SetMap(new Dictionary<WeightSystem, Storage.Models.Common.WeightSystem>
            {
                [WeightSystem.Metric] = Storage.Models.Common.WeightSystem.Metric,
                [WeightSystem.Avoirdupois] = Storage.Models.Common.WeightSystem.Avoirdupois
            });
        }
    }
}
