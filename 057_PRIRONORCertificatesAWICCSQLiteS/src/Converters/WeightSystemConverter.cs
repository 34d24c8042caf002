using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters
{
    /// <summary>
    /// Maps the weight system to its one-letter stored code: Metric is "M" and Avoirdupois (imperial) is "A".
    /// </summary>
    public class WeightSystemConverter : MapBasedEnumConverter<WeightSystem>
    {
        public WeightSystemConverter()
        {
            SetMap(StringCase.None, new Dictionary<WeightSystem, string>
            {
                [WeightSystem.Metric] = "M",
                [WeightSystem.Avoirdupois] = "A",
            });
        }
        /// <summary>
        /// Shared instance, so callers do not need a new one.
        /// </summary>
        public static readonly WeightSystemConverter Instance = new WeightSystemConverter();
    }
}
