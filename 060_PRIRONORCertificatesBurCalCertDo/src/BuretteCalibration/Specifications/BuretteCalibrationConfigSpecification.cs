/*
 * Validates a burette calibration configuration candidate by checking that its burette, burette
 * drive, balance, reference burette and calibration step are set. Each missing part adds its own
 * not-null error to one validation state, so a candidate that lacks several parts reports all of
 * them in a single result. A null candidate goes through ThrowIfNull instead of producing a
 * validation error.
 */
using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Specifications
{
    public sealed class BuretteCalibrationConfigSpecification : ISpecification<BuretteCalibrationConfigCandidate>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(BuretteCalibrationConfigCandidate candidate)
        {
            // ThrowIfNull runs as the first step of the chain, before any property is read; the
            // property reads below depend on that order.
            return ValidationStateBuilder.Pure(candidate.ThrowIfNull(nameof(candidate)))
                .AsUnit()
                .AppendErrors(candidate.Burette.AutoRequireArgument().NotNull().Errors)
                .AppendErrors(candidate.BuretteDrive.AutoRequireArgument().NotNull().Errors)
                .AppendErrors(candidate.Balance.AutoRequireArgument().NotNull().Errors)
                .AppendErrors(candidate.ReferenceBurette.AutoRequireArgument().NotNull().Errors)
                .AppendErrors(candidate.CalibrationStep.AutoRequireArgument().NotNull().Errors);
        }
    }
}
