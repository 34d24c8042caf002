/*
 * Finds the resolution at zero load as the smallest resolution over every range of every device
 * range list, along with its variance d²/12. The first Create overload reads each range's D. The
 * second asks a high-resolution service for each range's resolution and lets project settings turn
 * off the variance. Equality uses both the value and the variance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    public sealed class ResolutionAwiAtZeroLoad : ValueObject
    {
        public decimal Value { get; }
        public double Uncertainty { get; }

        private ResolutionAwiAtZeroLoad(decimal value, double uncertainty)
        {
            Value = value;
            Uncertainty = uncertainty;
        }

        internal static ResolutionAwiAtZeroLoad Create(IReadOnlyCollection<RangeList> deviceRanges)
        {
            if (deviceRanges == null) throw new ArgumentNullException(nameof(deviceRanges));
            
            // Min throws InvalidOperationException when the collection, or every list in it, holds
            // no ranges.
            var resolutionValue = deviceRanges.SelectMany(x => x.Select(range => range.D)).Min();
            return ToResolutionAwiAtZeroLoad(resolutionValue);
        }

        /// <summary>
        /// Settings is not null-checked. A null settings is treated as including the uncertainty,
        /// just like the first overload.
        /// </summary>
        internal static ResolutionAwiAtZeroLoad Create(IReadOnlyCollection<RangeList> deviceRanges,
            IAwiccHighResolutionService highResolution, IAwiccProjectSettings settings)
        {
            if (deviceRanges == null) throw new ArgumentNullException(nameof(deviceRanges));
            if (highResolution == null) throw new ArgumentNullException(nameof(highResolution));

            var resolutionValue = deviceRanges.SelectMany(
                x => x.Select(range => highResolution.GetResolution(range))).Min();

            return ToResolutionAwiAtZeroLoad(resolutionValue, settings);
        }

        private static ResolutionAwiAtZeroLoad ToResolutionAwiAtZeroLoad(decimal resolutionValue, IAwiccProjectSettings settings = null)
        {
            // When IncludeResolutionZeroLoadUncertainty is false, Uncertainty is 0.0 while Value
            // still holds the minimum resolution. The term then adds nothing in
            // UncertaintyCombined.CreateMeanError.
            var uncertainty = (settings?.IncludeResolutionZeroLoadUncertainty ?? true) ? Math.Pow((double)resolutionValue / (2 * Math.Sqrt(3)), 2) : 0.0;
            return new ResolutionAwiAtZeroLoad(resolutionValue, uncertainty);
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
            yield return Uncertainty;
        }
    }
}
