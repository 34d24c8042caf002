/*
 * Checks whether a weight set class belongs to the list of classes allowed for a weight set type.
 * Each type is tied to one static class list in WeightSetClasses.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;

namespace PRIRONOR.Certificates.Shared.Enums
{
    public static class WeightSetClassExtender
    {
        public static bool IsValidForType(this WeightSetClass wsClass, WeightSetType type)
        {
            // Picks the allowed class list for the type. An unlisted type throws
            // ArgumentOutOfRangeException instead of returning false.
            var classes = type switch
            {
                WeightSetType.OIML => WeightSetClasses.Oiml,
                WeightSetType.ASTM => WeightSetClasses.Astm,
                WeightSetType.NIST => WeightSetClasses.NistF,
                WeightSetType.OIML_WEIGHT_BASKET => WeightSetClasses.OimlWeightBasket,
                WeightSetType.FR_NATIONAL_WEIGHT => WeightSetClasses.FRNationalWeight,
                _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
            };

            // For example, E1 with type OIML is true only if WeightSetClasses.Oiml contains E1.
            return classes.Any(x => x == wsClass);
        }
    }
}
