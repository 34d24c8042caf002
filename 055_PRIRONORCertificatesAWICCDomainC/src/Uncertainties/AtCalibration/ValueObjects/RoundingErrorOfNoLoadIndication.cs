/*
 * Computes the rounding error of the no-load indication from the static resolution of the conveyor
 * range with the finest division, as resolution / (2√3), and keeps the raw resolution as DValue.
 * Unlike the error at load, it does not depend on any test load.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects
{
    public class RoundingErrorOfNoLoadIndication : ValueObject
    {
        public Numeric Value { get; }
        public decimal DValue { get; }

        private RoundingErrorOfNoLoadIndication(decimal value, decimal dValue)
        {
            Value = Numeric.Create(value);
            DValue = dValue;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
            yield return DValue;
        }

        internal static RoundingErrorOfNoLoadIndication CalculateU2(
            Conveyor conveyor,
            IAwiccHighResolutionService highResolutionService)
        {
            if (conveyor == null) throw new ArgumentNullException(nameof(conveyor));
            if (highResolutionService == null) throw new ArgumentNullException(nameof(highResolutionService));

            // For example, a resolution of 0.0005 gives 0.0005 / 3.464 ≈ 0.000144 as Value and
            // 0.0005 as DValue.
            var range = conveyor.Ranges.GetFinestDRange();
            var ambitResolution = highResolutionService.GetResolution(range, AwiccTestType.Static);

            return new RoundingErrorOfNoLoadIndication(
                ambitResolution / (2 * (decimal)Math.Sqrt(3d)),
                ambitResolution);
        }
    }
}
