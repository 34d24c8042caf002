/*
 * Checks a linearity test point reading candidate's indication. It must be present and, where the
 * indication carries a maximum or minimum, lie within those bounds, with both bound failures
 * reported under the same error key. Errors are gathered into a validation state rather than
 * thrown; only a null candidate throws.
 */
using System;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Exceptions;

namespace PRIRONOR.Certificates.EP.Domain.Linearity.Specification
{
    public class LinearityTestPointReadingSpecification :
        ISpecification<AuditableLinearityTestPointReadingCandidate>
    {
        public Result<MediatR.Unit, IValidationState> IsSatisfiedBy(AuditableLinearityTestPointReadingCandidate candidate)
        {
            if (candidate == null)
            {
                throw new ArgumentNullException(nameof(candidate));
            }

            // A null bound skips its check, so an unbounded indication passes once it is non-null.
            return ValidationStateBuilder.Pure()
                                         .AppendErrors(candidate.Value.RequireArgument("Indication", false)
                                                                .NotNull("IndicationInvalid")
                                                                .Must(i => i.Maximum == null || i <= i.Maximum, null, "IndicationValueOutOfRange")
                                                                .Must(i => i.Minimum == null || i >= i.Minimum, null, "IndicationValueOutOfRange").Errors);
        }
    }
}
