/*
 * Extension methods that classify a device mass unit. System sorts a unit into the metric or
 * avoirdupois weight system, and Unit translates it to the matching WeightUnit value. Both
 * switches throw ArgumentOutOfRangeException for any value they don't list. A unit added to
 * MassUnitOfMeasure therefore needs a case in each method before either can accept it.
 */
using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts.Devices.Enums;
using MassUnitOfMeasure = PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure;

namespace PRIRONOR.Certificates.Shared.Enums
{
    public static class MassUnitOfMeasureExtender
    {
        /// <summary>
        /// Milligram, gram, kilogram and metric ton give Metric. Ounce, pound, short ton and long
        /// ton give Avoirdupois.
        /// </summary>
        public static WeightSystem System(this MassUnitOfMeasure unit)
        {
            switch (unit)
            {
                case MassUnitOfMeasure.Milligram:
                case MassUnitOfMeasure.Gram:
                case MassUnitOfMeasure.Kilogram:
                case MassUnitOfMeasure.Ton_Metric:
                    return WeightSystem.Metric;

                case MassUnitOfMeasure.Ounce:
                case MassUnitOfMeasure.Pound:
                case MassUnitOfMeasure.Ton_Short:
                case MassUnitOfMeasure.Ton_Long:
                    return WeightSystem.Avoirdupois;
                // Also reached by undefined values cast into the enum, for example
                // (MassUnitOfMeasure)999, which throws with that value attached.
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit), unit, null);
            }
        }

        /// <summary>
        /// One-to-one translation. For example, Ton_Short gives tsh and Ton_Long gives tlg.
        /// </summary>
        public static WeightUnit Unit(this MassUnitOfMeasure unit)
        {
            switch (unit)
            {
                case MassUnitOfMeasure.Milligram:
                    return WeightUnit.mg;
                case MassUnitOfMeasure.Gram:
                    return WeightUnit.g;
                case MassUnitOfMeasure.Kilogram:
                    return WeightUnit.kg;
                case MassUnitOfMeasure.Ton_Metric:
                    return WeightUnit.t;
                case MassUnitOfMeasure.Ton_Short:
                    return WeightUnit.tsh;
                case MassUnitOfMeasure.Pound:
                    return WeightUnit.lb;
                case MassUnitOfMeasure.Ounce:
                    return WeightUnit.oz;
                case MassUnitOfMeasure.Ton_Long:
                    return WeightUnit.tlg;
                // Any unlisted or undefined unit ends here and throws, so callers never get a
                // default WeightUnit.
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit), unit, null);
            }
        }
    }
}
