using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicCalibrations.Aggregates
{
    /// <summary>
    /// A catchweigher's calibration passes when the errors observed in its repeatability test, joined with those
    /// of its eccentricity test when one was run, stay within the eccentricity tolerance.
    /// </summary>
    public sealed class DynamicCatchweigherCalibration : DynamicCalibration
    {
        private DynamicCatchweigherCalibration()
        {
        }

        private DynamicCatchweigherCalibration(CertificateTestId id) : base(id)
        {
        }

        public DynamicTestObservedError ObservedError { get; private set; }

        public static DynamicCatchweigherCalibration Create(CertificateTestId id) =>
            new(id ?? throw new ArgumentNullException(nameof(id)));

        public Result<Unit, IValidationState> CalculateCalibrationResult(DynamicTestObservedError observedError,
            Maybe<DynamicEccentricityTest> ecc, IDynamicEccentricityResultsService service)
        {
            if (observedError == null) throw new ArgumentNullException(nameof(observedError));
            if (service == null) throw new ArgumentNullException(nameof(service));

            ObservedError = ecc.HasValue && ecc.Value.Results?.ObservedError != null
                ? service.GetCombinedObservedError(observedError, ecc.Value.Results.ObservedError, ecc.Value.Setup?.Tolerance)
                : observedError;
            Result = ObservedError.Result;
            return ValidationStateBuilder.Pure();
        }
    }
}
