/*
 * Derives the drift contribution from a test load. The summed uncertainties of its weights,
 * already in the device unit, are scaled by the project's KdFactor and divided by √3.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects
{
    public class CorrectionForDriftOfWeights : ValueObject
    {
        public Numeric Value { get; }

        public CorrectionForDriftOfWeights(decimal value)
            => Value = Numeric.Create(value);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
        }

        /// <summary>
        /// For example, a total uncertainty of 0.003 with a KdFactor of 1 gives 0.003 / 1.732 ≈
        /// 0.00173.
        /// </summary>
        internal static CorrectionForDriftOfWeights CalculateU7(
            TestLoad testLoad,
            IAwiccProjectSettings awiccSettings)
        {
            if (testLoad == null) throw new ArgumentNullException(nameof(testLoad));
            if (awiccSettings == null) throw new ArgumentNullException(nameof(awiccSettings));

            return new CorrectionForDriftOfWeights(
                testLoad.GetTotalUncertainty() * awiccSettings.KdFactor / (decimal)Math.Sqrt(3d)
            );
        }
    }
}
