/*
 * Computes a rounded tolerance for an automatic weighing class from a fixed table, and formats
 * rounded values through an injected rounding service. The constructor builds the table once, and
 * every lookup reads it afterwards. GetTolerance first applies the same gate that
 * ShouldCheckConfiguration exposes. It then turns nominal weight and e into a whole division
 * count, picks the first table row for that class, standard and count, and multiplies the row's
 * factor by e. The result is rounded by RoundedMpeFromValue. NumericMpeFromValue uses the same
 * rounding service to give a ranged value with step sizes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Services
{
    public class AwiccStaticToleranceService : IAwiccStaticToleranceService
    {
        /// <summary>
        /// Used by both rounding methods; a null service is rejected at construction, so it is
        /// always set afterwards.
        /// </summary>
        private readonly IRoundingService _rounding;

        public AwiccStaticToleranceService(IRoundingService rounding)
        {
            _rounding = rounding ?? throw new ArgumentNullException(nameof(rounding));
            // The table has no dependency on the rounding service; building it here means each
            // instance makes its list once and lookups never rebuild it.
            ConfigurationList = GenerateConfigurationList();
        }

        /// <summary>
        /// Only the constructor assigns this list and nothing adds to it later, so all lookups on
        /// one instance see the same rows in the same order.
        /// </summary>
        private List<ToleranceConfiguration> ConfigurationList { get; }

        public decimal? GetTolerance(string automaticWeighingClass, string awiccStandardTolerance,
            decimal nominalWeight, decimal? eValue, bool legalCertification, bool legalVerification)
        {
            // Null here means "no tolerance applies", not an error, so callers must handle null as
            // a normal result.
            if (!ShouldCheckConfiguration(awiccStandardTolerance, legalCertification, legalVerification)) return null;
            if (!eValue.HasValue) return null;

            // The division result is cast to int, which truncates toward zero; for example 1000.7
            // / 0.02 gives 50035. An eValue of zero makes decimal division throw, and a quotient
            // outside the int range makes the cast throw.
            var divisionNumber = (int)(nominalWeight / eValue)!;

            // Bounds are inclusive at both ends and neighbouring rows share their boundary, so
            // list order decides the result. For example, 1000 / 0.02 = 50000 matches the 0–50000
            // row first and gets factor 0.5, not 1. Reordering rows would change results at every
            // boundary.
            var config = ConfigurationList.FirstOrDefault(d =>
                d.AutomaticWeighingClass == automaticWeighingClass && d.AwiccStandardTolerance == awiccStandardTolerance &&
                divisionNumber >= d.MinimumDivisionNumber && divisionNumber <= d.MaximumDivisionNumber);

            // There is no match for an unlisted class, for a negative count, or for a count above
            // the class's top bound, such as above 100000 for the XII classes. In all of these
            // cases the method returns null.
            if (config == null) return null;

            // Continuing the example with e = 0.02 and factor 0.5 gives 0.01, which is then
            // rounded. Under the in-service standard the same count gives factor 1 and 0.02.
            var result = config.Tolerance * eValue.Value;
            return RoundedMpeFromValue(result);
        }

        public bool ShouldCheckConfiguration(string awiccStandardTolerance, bool legalCertification,
            bool legalVerification)
        {
            // Only the two names compared here pass. Any other tolerance name, including null,
            // makes the gate return false before either flag is checked.
            if (awiccStandardTolerance != AwiccTolerance.OimlInitial.Name && awiccStandardTolerance != AwiccTolerance.OimlInService.Name) return false;
            // At least one of the two legal flags must be true for a lookup to happen.
            if (!legalCertification && !legalVerification) return false;

            return true;
        }

        /// <summary>
        /// Each class has three consecutive division ranges. Within one class and count band, the
        /// in-service factors (1, 2, 3) are exactly double the initial ones (0.5, 1, 1.5). Only the
        /// XI and YI classes reach int.MaxValue; the other classes end at a fixed top bound.
        /// </summary>
        private static List<ToleranceConfiguration> GenerateConfigurationList()
        {
            return new List<ToleranceConfiguration>()
            {
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XI_0_1.Name, 0, 50000, 0.5m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XI_0_1.Name, 50000, 200000, 1m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XI_0_1.Name, 200000, int.MaxValue, 1.5m),

                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XI_0_2.Name, 0, 50000, 0.5m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XI_0_2.Name, 50000, 200000, 1m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XI_0_2.Name, 200000, int.MaxValue, 1.5m),

                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XI_0_5.Name, 0, 50000, 0.5m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XI_0_5.Name, 50000, 200000, 1m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XI_0_5.Name, 200000, int.MaxValue, 1.5m),

                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.YI.Name, 0, 50000, 0.5m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.YI.Name, 50000, 200000, 1m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.YI.Name, 200000, int.MaxValue, 1.5m),

                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XI_0_1.Name, 0, 50000, 1m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XI_0_1.Name, 50000, 200000, 2m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XI_0_1.Name, 200000, int.MaxValue, 3m),

                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XI_0_2.Name, 0, 50000, 1m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XI_0_2.Name, 50000, 200000, 2m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XI_0_2.Name, 200000, int.MaxValue, 3m),

                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XI_0_5.Name, 0, 50000, 1m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XI_0_5.Name, 50000, 200000, 2m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XI_0_5.Name, 200000, int.MaxValue, 3m),

                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.YI.Name, 0, 50000, 1m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.YI.Name, 50000, 200000, 2m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.YI.Name, 200000, int.MaxValue, 3m),

                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XII_0_2.Name, 0, 5000, 0.5m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XII_0_2.Name, 5000, 20000, 1m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XII_0_2.Name, 20000, 100000, 1.5m),

                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XII_0_5.Name, 0, 5000, 0.5m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XII_0_5.Name, 5000, 20000, 1m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XII_0_5.Name, 20000, 100000, 1.5m),

                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.YII.Name, 0, 5000, 0.5m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.YII.Name, 5000, 20000, 1m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.YII.Name, 20000, 100000, 1.5m),

                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XII_0_2.Name, 0, 5000, 1m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XII_0_2.Name, 5000, 20000, 2m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XII_0_2.Name, 20000, 100000, 3m),

                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XII_0_5.Name, 0, 5000, 1m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XII_0_5.Name, 5000, 20000, 2m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XII_0_5.Name, 20000, 100000, 3m),

                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.YII.Name, 0, 5000, 1m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.YII.Name, 5000, 20000, 2m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.YII.Name, 20000, 100000, 3m),

                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XIII_1.Name, 0, 500, 0.5m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XIII_1.Name, 500, 2000, 1m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XIII_1.Name, 2000, 10000, 1.5m),

                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.Ya.Name, 0, 500, 0.5m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.Ya.Name, 500, 2000, 1m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.Ya.Name, 2000, 10000, 1.5m),


                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XIII_1.Name, 0, 500, 1m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XIII_1.Name, 500, 2000, 2m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XIII_1.Name, 2000, 10000, 3m),

                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.Ya.Name, 0, 500, 1m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.Ya.Name, 500, 2000, 2m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.Ya.Name, 2000, 10000, 3m),

                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XIIII_2.Name, 0, 50, 0.5m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XIIII_2.Name, 50, 200, 1m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.XIIII_2.Name, 200, 1000, 1.5m),

                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.Yb.Name, 0, 50, 0.5m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.Yb.Name, 50, 200, 1m),
                new (AwiccTolerance.OimlInitial.Name, AutomaticWeighingClass.Yb.Name, 200, 1000, 1.5m),

                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XIIII_2.Name, 0, 50, 1m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XIIII_2.Name, 50, 200, 2m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.XIIII_2.Name, 200, 1000, 3m),

                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.Yb.Name, 0, 50, 1m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.Yb.Name, 50, 200, 2m),
                new (AwiccTolerance.OimlInService.Name, AutomaticWeighingClass.Yb.Name, 200, 1000, 3m)
            };
        }

        public decimal? RoundedMpeFromValue(decimal? value)
        {
            // A null input is returned unchanged. Otherwise the rounding service's formatted text
            // is parsed back with the current culture, so that text must use the current culture's
            // number format or the parse throws.
            return value == null
                ? value
                : decimal.Parse(_rounding.RoundValue(value.Value, "COMMON-DecimalsPointFourSigFigRounding").FormattedValue, CultureInfo.CurrentCulture);
        }

        public RangedNumeric NumericMpeFromValue(decimal? value)
        {
            // Rounding runs even for null, using zero, so that the step sizes it yields are still
            // available for the empty result below.
            var rangedNumeric = _rounding.RoundValue(value.GetValueOrDefault(), "COMMON-KeepReadabilityWithDecimalsPointFourRounding");

            // For null input, the result is an empty zero value that keeps the step deltas from
            // rounding zero. For non-null input, the rounding service's result is returned as it
            // is.
            return value == null
                ? RangedNumeric.Create(
                    new Numeric(decimal.Zero, 1),
                    incrementDeltaStep:rangedNumeric.IncrementDeltaStep,
                    decrementDeltaStep:rangedNumeric.DecrementDeltaStep,
                    isEmpty: true)
                : rangedNumeric;
        }

        /// <summary>
        /// One table row. A division count matches when it lies between the minimum and maximum,
        /// both included, and Tolerance is the factor applied to e.
        /// </summary>
        private record ToleranceConfiguration(string AwiccStandardTolerance, string AutomaticWeighingClass, int MinimumDivisionNumber, int MaximumDivisionNumber, decimal Tolerance);
    }
}
