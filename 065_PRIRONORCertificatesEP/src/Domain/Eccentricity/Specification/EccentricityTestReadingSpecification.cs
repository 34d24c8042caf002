/*
 * Validates one eccentricity reading candidate's Value without any lookups. It must be present,
 * and any Maximum or Minimum it carries must hold. Both bound rules report the same
 * IndicationValueOutOfRange code, so the caller cannot tell which bound failed.
 */
using System;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Specification;

public class EccentricityTestReadingSpecification: ISpecification<AuditableEccentricityTestReadingCandidate>
{
    public Result<Unit, IValidationState> IsSatisfiedBy(AuditableEccentricityTestReadingCandidate candidate)
    {
        _ = candidate ?? throw new ArgumentNullException(nameof(candidate));

        // Errors are reported under the name Indication. For example, a value of 10.5 with Maximum
        // 10 adds IndicationValueOutOfRange.
        return ValidationStateBuilder.Pure().AppendErrors(
            candidate.Value.RequireArgument("Indication", false)
                .NotNull("IndicationInvalid")
                .Must(
                    i => i.Maximum is null || (decimal?)i <= i.Maximum,
                    null,
                    "IndicationValueOutOfRange")
                .Must(
                    i => i.Minimum is null || (decimal?)i >= i.Minimum,
                    null,
                    "IndicationValueOutOfRange")
                .Errors);
    }
}
