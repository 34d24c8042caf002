/*
 * Checks a repeatability reading candidate's indication and returns the errors found as a
 * validation state. The value must be present and lie within whichever of its own minimum and
 * maximum bounds are set.
 */
namespace PRIRONOR.Certificates.EP.Domain.Repeatability.Specification;

using System;
using Shared.Domain.Common.Candidates;
using Shared.Domain.Repeatability.Candidates;
using MediatR;
using DDD.Core.Domain.Validation;
using DDD.Core.Domain.Validation.Fluent;
using CSharpFunctionalExtensions;
using DDD.Core.Domain;

/// <summary>
/// Additional domain validation for <see cref="RepeatabilityTestReadingModel"/>
/// </summary>
public class RepeatabilityTestReadingSpecification : ISpecification<AuditableRepeatabilityTestReadingCandidate>
{
    /// <inheritdoc/>
    public Result<Unit, IValidationState> IsSatisfiedBy(AuditableRepeatabilityTestReadingCandidate candidate)
    {
        // A null candidate throws rather than producing a validation error.
        if (candidate == null)
        {
            throw new ArgumentNullException(nameof(candidate));
        }

        // A bound that is not set passes its check. For example, 5 with a maximum of 4 fails with
        // IndicationValueOutOfRange.
        return ValidationStateBuilder.Pure().AppendErrors(candidate.Value
            .RequireArgument("Indication", false)
            .NotNull("IndicationInvalid")
            .Must(i => !i.Maximum.HasValue || i <= i.Maximum, null, "IndicationValueOutOfRange")
            .Must(i => !i.Minimum.HasValue || i >= i.Minimum, null, "IndicationValueOutOfRange")
            .Errors);
    }
}
