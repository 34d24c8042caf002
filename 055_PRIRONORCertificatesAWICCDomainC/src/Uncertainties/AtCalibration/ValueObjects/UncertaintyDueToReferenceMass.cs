/*
 * Derives u5, the standard uncertainty from the reference weights, by treating the test load's
 * total maximum permissible error as a rectangular distribution.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects
{
    public class UncertaintyDueToReferenceMass : ValueObject
    {
        internal static UncertaintyDueToReferenceMass CalculateU5(TestLoad testLoad)
        {
            if (testLoad == null) throw new ArgumentNullException(nameof(testLoad));

            // Example: a total MPE of 0.3 divided by √3 (about 1.7320508) gives about 0.1732.
            return new UncertaintyDueToReferenceMass(testLoad.GetTotalMPE() / (decimal)Math.Sqrt(3));
        }

        public Numeric Value { get; }

        /// <summary>
        /// The value is kept as a Numeric at the shared precision of 16.
        /// </summary>
        private UncertaintyDueToReferenceMass(decimal value) => Value = new Numeric(value, UncertaintyAtCalibration.CalculationPrecision);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
        }
    }
}
