/*
 * Decides whether a weight-set type may be used with a given weight system. OIML and OIML basket
 * sets are allowed only with the metric system, and ASTM and NIST sets with any system. Any other
 * type throws.
 */
using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData
{
    public static class WeightSetTypeExtender
    {
        public static bool IsValidForSystem(this WeightSetType type, WeightSystem system)
        {
            switch (type)
            {
                case WeightSetType.OIML:
                    return system == WeightSystem.Metric;
                case WeightSetType.OIML_WEIGHT_BASKET:
                    return system == WeightSystem.Metric;
                case WeightSetType.ASTM:
                case WeightSetType.NIST:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
