/*
 * Holds the ranked class lists for each weight-set standard and offers extension methods that
 * compare two classes by their position in a list. A class placed earlier in a list counts as
 * better. `GetClassesForType` maps a set type to its list. The comparison methods only consult the
 * `Oiml` and `Astm` lists. Classes found only in `NistF` therefore cannot be ranked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData
{
    public static class WeightSetClasses
    {
        /// <summary>
        /// Equality is checked first, so two equal classes return true without reaching
        /// `IsBetterThan`. This holds even for `NistF`, which `IsBetterThan` would reject.
        /// </summary>
        public static bool IsBetterOrEqualThan(this WeightSetClass compareClass, WeightSetClass classReference)
        {
            return compareClass == classReference || compareClass.IsBetterThan(classReference);
        }

        /// <summary>
        /// For example, F1 sits at index 2 and M1 at index 4 in `Oiml`, so F1 is better than M1. A
        /// class compared with itself gives false because the indices are equal. Mixing an OIML
        /// class with an ASTM class throws.
        /// </summary>
        public static bool IsBetterThan(this WeightSetClass compareClass, WeightSetClass classReference)
        {
            if (Oiml.Contains(compareClass))
            {
                if (!Oiml.Contains(classReference))
                    throw new ArgumentOutOfRangeException(nameof(classReference), classReference, @"Reference class is not Oiml");

                // The cast succeeds because `Array.AsReadOnly` returns a `ReadOnlyCollection`, and
                // that type provides `IndexOf`.
                var classes = (ReadOnlyCollection<WeightSetClass>)Oiml;
                return classes.IndexOf(compareClass) < classes.IndexOf(classReference);
            }
            if (Astm.Contains(compareClass))
            {
                if (!Astm.Contains(classReference))
                    throw new ArgumentOutOfRangeException(nameof(classReference), classReference, @"Reference class is not Astm");
                var classes = (ReadOnlyCollection<WeightSetClass>)Astm;
                return classes.IndexOf(compareClass) < classes.IndexOf(classReference);
            }
            // Reached for `NistF` and for any class outside the OIML and ASTM lists.
            throw new NotSupportedException($"Class {compareClass} is not comparable");
        }

        public static IEnumerable<WeightSetClass> GetClassesForType(this WeightSetType weightSetType)
        {
            switch (weightSetType)
            {
                case WeightSetType.OIML:
                    return Oiml;
                case WeightSetType.ASTM:
                    return Astm;
                case WeightSetType.NIST:
                    return NistF;
                case WeightSetType.OIML_WEIGHT_BASKET:
                    return OimlWeightBasket;
                default:
                    throw  new ArgumentOutOfRangeException(nameof(weightSetType), weightSetType, null);
            }
        }

        public static readonly IReadOnlyCollection<WeightSetClass> Oiml = Array.AsReadOnly(new[]
        {
            WeightSetClass.E1,
            WeightSetClass.E2,
            WeightSetClass.F1,
            WeightSetClass.F2,
            WeightSetClass.M1,
            WeightSetClass.M1_2,
            WeightSetClass.M2,
            WeightSetClass.M2_3,
            WeightSetClass.M3
        });

        /// <summary>
        /// Every class here also appears in `Oiml`. Basket classes are therefore ranked by their
        /// OIML position in `IsBetterThan`.
        /// </summary>
        public static readonly IReadOnlyCollection<WeightSetClass> OimlWeightBasket = Array.AsReadOnly(new[]
        {
            WeightSetClass.M1,
            WeightSetClass.M1_2,
            WeightSetClass.M2,
            WeightSetClass.M2_3,
            WeightSetClass.M3
        });

        public static readonly IReadOnlyCollection<WeightSetClass> Astm = Array.AsReadOnly(new[]
        {
            WeightSetClass.Astm0,
            WeightSetClass.Astm1,
            WeightSetClass.Astm2,
            WeightSetClass.Astm3,
            WeightSetClass.Astm4,
            WeightSetClass.Astm5,
            WeightSetClass.Astm6,
            WeightSetClass.Astm7
        });

        public static readonly IReadOnlyCollection<WeightSetClass> NistF = Array.AsReadOnly(new[]
        {
            WeightSetClass.NistF,
        });
    }
}
