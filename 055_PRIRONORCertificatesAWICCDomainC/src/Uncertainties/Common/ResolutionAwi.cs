/*
 * Finds the resolution that applies at a nominal test load, together with its variance. Both
 * Create overloads look up the range in the RangeList that contains the nominal value. One takes
 * the range's D, and the other asks a high-resolution service for the resolution of that range.
 * ToResolutionAwi then turns the resolution into the variance d²/12. Equality uses both the value
 * and the variance.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using Range = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects.Range;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    public sealed class ResolutionAwi : ValueObject
    {
        public decimal Value { get; }
        public double Uncertainty { get; }

        private ResolutionAwi(decimal value, double uncertainty)
        {
            Value = value;
            Uncertainty = uncertainty;
        }

        internal static ResolutionAwi Create(NominalValueTestLoad nominal, RangeList ranges)
        {
            var range = GetValueRange(nominal, ranges);

            var resolutionValue = range.D;

            return ToResolutionAwi(resolutionValue);
        }

        internal static ResolutionAwi Create(
            NominalValueTestLoad nominal,
            RangeList ranges,
            IAwiccHighResolutionService highResolution)
        {
            // The service is checked before the range lookup, so a null service throws before a
            // null nominal or null range list is reported.
            if (highResolution == null) throw new ArgumentNullException(nameof(highResolution));
            var range = GetValueRange(nominal, ranges);

            var resolutionValue = highResolution.GetResolution(range);

            return ToResolutionAwi(resolutionValue);
        }

        private static Range GetValueRange(NominalValueTestLoad nominal, RangeList ranges)
        {
            if (nominal == null) throw new ArgumentNullException(nameof(nominal));
            if (ranges == null) throw new ArgumentNullException(nameof(ranges));
            
            // Find Range where nominal falls
            return ranges.GetValueRange(nominal.Value);
        }

        private static ResolutionAwi ToResolutionAwi(decimal resolutionValue)
        {
            // Uncertainty is a variance in double, which UncertaintyCombined adds directly before
            // taking the square root. For example, d = 0.1 gives (0.1 / 3.4641)² ≈ 0.000833, which
            // equals 0.01 / 12.
            var uncertainty = Math.Pow((double)resolutionValue / (2 * Math.Sqrt(3)), 2);

            // d^2 / 12 or ((d /2) / Sqrt(3)) ^ 2
            return new ResolutionAwi(resolutionValue, uncertainty);
        }
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
            yield return Uncertainty;
        }
    }
}
