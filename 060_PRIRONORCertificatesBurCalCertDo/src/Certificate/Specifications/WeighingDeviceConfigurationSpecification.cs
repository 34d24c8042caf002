/*
 * Validates a weighing device configuration. It always requires a titrator, and it also requires
 * the model value to be non-null when the titrator's model reports HasValue. A null candidate
 * throws instead of returning errors.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using MediatR;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Specifications;

/// <summary>
/// Specification for <see cref="WeighingDeviceConfigurationCandidate"/> candidate.
/// </summary>
public sealed class WeighingDeviceConfigurationSpecification : ISpecification<WeighingDeviceConfigurationCandidate>
{
    /// <inheritdoc />
    public Result<Unit, IValidationState> IsSatisfiedBy(WeighingDeviceConfigurationCandidate candidate)
    {
        // The missing-titrator error is appended, not thrown, so the method still returns normally
        // and must not read Titrator without a null guard afterwards.
        Result<Unit, IValidationState> resultState = ValidationStateBuilder.Pure(candidate.ThrowIfNull(nameof(candidate)))
            .AsUnit()
            .AppendErrors(candidate.Titrator.AutoRequireArgument().NotNull().Errors);

        // The null-conditional with "is true" treats both a missing titrator and a model without a
        // value as "skip". Model.Value is therefore read only when HasValue holds.
        bool hasModel = candidate.Titrator?.Model.HasValue is true;
        return hasModel
            ? resultState.AppendErrors(
                candidate.Titrator.Model.Value.AutoRequireArgument(nameof(candidate.Titrator.Model)).NotNull().Errors)
            : resultState;
    }
}
