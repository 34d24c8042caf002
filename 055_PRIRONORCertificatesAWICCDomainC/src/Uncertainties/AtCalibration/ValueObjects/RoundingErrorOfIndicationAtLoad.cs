/*
 * Computes the rounding error at load from the resolution of one conveyor range. The range is
 * chosen from the test load, its static resolution comes from the high-resolution service, and the
 * value is resolution / (2√3). The raw resolution is kept beside it as DValue.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects
{
    public class RoundingErrorOfIndicationAtLoad : ValueObject
    {
        public Numeric Value { get; }
        /// <summary>
        /// Raw resolution the Value was derived from. It also takes part in equality, so two
        /// results with the same Value but different resolutions are not equal.
        /// </summary>
        public decimal DValue { get; }

        private RoundingErrorOfIndicationAtLoad(decimal value, decimal dValue)
        {
            Value = Numeric.Create(value);
            DValue = dValue;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
            yield return DValue;
        }

        internal static RoundingErrorOfIndicationAtLoad CalculateU1(
            TestLoad testLoad,
            Conveyor conveyor,
            IAwiccHighResolutionService highResolutionService)
        {
            if (testLoad == null) throw new ArgumentNullException(nameof(testLoad));
            if (conveyor == null) throw new ArgumentNullException(nameof(conveyor));
            if (highResolutionService == null) throw new ArgumentNullException(nameof(highResolutionService));

            // Finds a range whose capacity the rounded load value almost equals; this is null when
            // the load sits on no capacity.
            var loadEqualsCapacity = conveyor
                .Ranges
                .FirstOrDefault(x => testLoad.Value.RoundedValue.AlmostEqual(x.Capacity));

            // All three conditions must hold: the load sits on a range capacity, the indication is
            // strictly above the load, and that capacity is not the largest one.
            var useIndication = loadEqualsCapacity != null &&
                testLoad.Indication.RoundedValue > testLoad.Value.RoundedValue &&
                !testLoad
                    .Value
                    .RoundedValue
                    .AlmostEqual(conveyor.Ranges.GetMaxCapacityRange().Capacity);

            // We use indication as reference load for resolution when the load value equals the capacity of a range other than the largest one and the indication exceeds it.
            var usedLoad = useIndication
                ? testLoad.Indication.RoundedValue
                : testLoad.Value.RoundedValue;

            // For example, with ranges of capacity 3 and 6, load 3 and indication 3.001, all
            // conditions hold and the range is chosen for 3.001. A resolution of 0.001 then gives
            // a Value of 0.001 / 3.464 ≈ 0.000289. For a load of 6 the load value itself is used.
            var range = conveyor.Ranges.GetValueRange(usedLoad);

            var ambitResolution = highResolutionService.GetResolution(
                range,
                AwiccTestType.Static);

            return new RoundingErrorOfIndicationAtLoad(
                ambitResolution / (2 * (decimal)Math.Sqrt(3d)),
                ambitResolution);
        }
    }
}
