/*
 * Scales the maximum deviation found in the static eccentricity test to the current test load, as
 * load × maximum deviation / (2 × eccentricity test load × √3).
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects
{
    public class ErrorDueToOffCenterPosition : ValueObject
    {
        public Numeric Value { get; }

        private ErrorDueToOffCenterPosition(decimal value)
            => Value = Numeric.Create(value);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
        }

        internal static ErrorDueToOffCenterPosition CalculateU3(
            TestLoad testLoad,
            StaticEccentricityTest ecc)
        {
            if (testLoad == null) throw new ArgumentNullException(nameof(testLoad));
            if (ecc == null) throw new ArgumentNullException(nameof(ecc));

            // An eccentricity test load that is almost zero would make the divisor vanish, so the
            // result is zero in that case. Otherwise, for load 10, maximum deviation 0.02 and
            // eccentricity load 5: 0.2 / (2 × 5 × 1.732) ≈ 0.01155.
            return ecc.Setup.TestLoad.Value.RoundedValue.AlmostEqual(0)
                ? new ErrorDueToOffCenterPosition(0)
                : new ErrorDueToOffCenterPosition(
                    testLoad.Value.RoundedValue * ecc.Results.MaximumDeviation
                    / (2 * ecc.Setup.TestLoad.Value.RoundedValue * (decimal)Math.Sqrt(3d)));
        }
    }
}
