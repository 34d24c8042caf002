using System.Collections.Generic;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects
{
    /// <summary>
    /// Pairs one measured error with its permitted limit and fixes the pass or fail verdict at
    /// construction, so the verdict always matches the two stored values.
    /// </summary>
    public class BuretteCalibrationCalculationError : ValueObject
    {
        private BuretteCalibrationCalculationError(Numeric error, Numeric mpe)
        {
            Error = error;
            MPE = mpe;
            // Compares the unrounded error's size (it is negative for a burette dispensing too
            // much) with the limit; an error exactly equal to the limit passes, only a strictly
            // larger one fails.
            Result = System.Math.Abs(Error.OriginalValue) > MPE.OriginalValue ? TestResult.Failed : TestResult.Passed;
        }

        public Numeric Error { get; }
        public Numeric MPE { get; }
        public TestResult Result { get; }

        internal static Result<BuretteCalibrationCalculationError, IValidationState> Create(Numeric error, Numeric mpe) => new BuretteCalibrationCalculationError(error, mpe);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Error;
            yield return MPE;
            yield return Result;
        }
    }
}
