using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData
{
    public static class WeightSetTypeExtender
    {
        /// <summary>
        /// OIML sets, basket or not, are valid only for the metric system; ASTM and NistF sets are
        /// accepted for every system.
        /// </summary>
        public static bool IsValidForSystem(this WeightSetType type, WeightSystem system)
        {
            switch (type)
            {
                case WeightSetType.Oiml:
                    return system == WeightSystem.Metric;
                case WeightSetType.OimlWeightBasket:
                    return system == WeightSystem.Metric;
                case WeightSetType.Astm:
                case WeightSetType.NistF:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
