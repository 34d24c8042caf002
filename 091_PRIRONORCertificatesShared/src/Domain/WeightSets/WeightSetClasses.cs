/*
 * Groups weight set classes into fixed lists, one per standard family, and uses them for two
 * things: listing the classes allowed for a weight set type, and deciding whether one class ranks
 * above another. Ranking reads each class's position in the OIML or ASTM list, so the order of
 * those arrays is part of the behaviour. NIST and French national classes can only be listed, not
 * ranked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSets
{
    public static class WeightSetClasses
    {
        /// <summary>
        /// Ordered from best to worst: IsBetterThan treats a lower index as a better class, so E1
        /// at index 0 outranks M3 at index 8. Inserting or reordering entries changes every
        /// comparison.
        /// </summary>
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
        /// Every member also appears in Oiml, so comparisons between basket classes use the Oiml
        /// ordering.
        /// </summary>
        public static readonly IReadOnlyCollection<WeightSetClass> OimlWeightBasket = Array.AsReadOnly(new[]
            {
                WeightSetClass.M1,
                WeightSetClass.M1_2,
                WeightSetClass.M2,
                WeightSetClass.M2_3,
                WeightSetClass.M3
            });

        /// <summary>
        /// Uses the same best-first rule as Oiml, so Astm0 ranks above Astm7.
        /// </summary>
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
                WeightSetClass.NistF
            });

        public static readonly IReadOnlyCollection<WeightSetClass> FRNationalWeight = Array.AsReadOnly(new[]
            {
                WeightSetClass.M3000,
                WeightSetClass.M5000,
                WeightSetClass.M6000,
                WeightSetClass.Seuil
            });

        /// <summary>
        /// Equality is checked first. A class compared with itself therefore returns true even
        /// where IsBetterThan would throw, for example NistF against NistF.
        /// </summary>
        public static bool IsBetterOrEqualThan(this WeightSetClass compareClass, WeightSetClass classReference)
        {
            return compareClass == classReference || compareClass.IsBetterThan(classReference);
        }

        public static bool IsBetterThan(this WeightSetClass compareClass, WeightSetClass classReference)
        {
            // The family is chosen from compareClass, and classReference must belong to the same
            // family. Comparing E1 with Astm1 therefore throws instead of returning false.
            if (Oiml.Contains(compareClass))
            {
                if (!Oiml.Contains(classReference))
                {
                    throw new ArgumentOutOfRangeException(nameof(classReference), classReference, @"Reference class is not Oiml");
                }

                // The cast holds because Array.AsReadOnly returns a ReadOnlyCollection, which
                // provides IndexOf while the interface type does not. Example: F1 (index 2)
                // against M1 (index 4) gives 2 < 4, so the result is true.
                var oiml = (ReadOnlyCollection<WeightSetClass>)Oiml;
                return oiml.IndexOf(compareClass) < oiml.IndexOf(classReference);
            }

            if (Astm.Contains(compareClass))
            {
                if (!Astm.Contains(classReference))
                {
                    throw new ArgumentOutOfRangeException(nameof(classReference), classReference, @"Reference class is not Astm");
                }

                var astm = (ReadOnlyCollection<WeightSetClass>)Astm;
                return astm.IndexOf(compareClass) < astm.IndexOf(classReference);
            }

            throw new NotSupportedException($"Class {compareClass} is not comparable");
        }

        /// <summary>
        /// Returns the shared read-only list instances rather than copies, and throws for enum
        /// values it does not map.
        /// </summary>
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
                case WeightSetType.FR_NATIONAL_WEIGHT:
                    return FRNationalWeight;
                default:
                    throw new ArgumentOutOfRangeException(nameof(weightSetType), weightSetType, null);
            }
        }
    }
}
