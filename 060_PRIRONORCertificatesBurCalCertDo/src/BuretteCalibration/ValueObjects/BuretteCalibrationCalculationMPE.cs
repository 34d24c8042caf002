/*
 * Looks up the maximum permissible error for a burette's nominal volume and error type in a fixed
 * table. The decimal it finds goes through BuretteMpeRoundingRule to become a Numeric. The class
 * has a private constructor and a required init property, so the internal Create method is the
 * only way to build one. Two instances are equal when their rounded MPE values are equal.
 */
using System;
using System.Collections.Generic;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Rounding;
using PRIRONOR.Certificates.BurCalCert.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects
{
    public sealed class BuretteCalibrationCalculationMPE : ValueObject
    {
        private BuretteCalibrationCalculationMPE()
        {
        }

        public required Numeric MPE { get; init; }

        /// <summary>
        /// The table lookup comes first, so an unsupported volume or error type throws before any
        /// object is built or any rounding is done.
        /// </summary>
        internal static BuretteCalibrationCalculationMPE Create(BuretteVolume volume, ErrorType errorType)
        {
            var mpe = ResolveMPE(volume, errorType);
            return new BuretteCalibrationCalculationMPE
            {
                MPE = mpe.ToNumeric<BuretteMpeRoundingRule>()
            };
        }

        /// <summary>
        /// For example, a 10 ml burette gives 0.02 for Systematic and 0.007 for Random. For each of
        /// the four volumes the Random limit is smaller than the Systematic one. A volume outside
        /// ML2 to ML20, or an error type other than these two, throws ArgumentException rather than
        /// returning a validation failure.
        /// </summary>
        private static decimal ResolveMPE(BuretteVolume volume, ErrorType errorType)
        {
            return volume switch
            {
                BuretteVolume.ML2 => errorType switch
                {
                    ErrorType.Systematic => 0.01m,
                    ErrorType.Random => 0.002m,
                    _ => throw new ArgumentException($"Could not find MPE for Volume: {volume} and ErrorType: {errorType}")
                },
                BuretteVolume.ML5 => errorType switch
                {
                    ErrorType.Systematic => 0.015m,
                    ErrorType.Random => 0.005m,
                    _ => throw new ArgumentException($"Could not find MPE for Volume: {volume} and ErrorType: {errorType}")
                },
                BuretteVolume.ML10 => errorType switch
                {
                    ErrorType.Systematic => 0.02m,
                    ErrorType.Random => 0.007m,
                    _ => throw new ArgumentException($"Could not find MPE for Volume: {volume} and ErrorType: {errorType}")
                },
                BuretteVolume.ML20 => errorType switch
                {
                    ErrorType.Systematic => 0.04m,
                    ErrorType.Random => 0.014m,
                    _ => throw new ArgumentException($"Could not find MPE for Volume: {volume} and ErrorType: {errorType}")
                },
                _ => throw new ArgumentException($"Could not find MPE for Volume: {volume} and ErrorType: {errorType}")
            };
        }

        /// <summary>
        /// Equality uses only the rounded MPE, because it is the object's only property.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return MPE;
        }
    }
}
