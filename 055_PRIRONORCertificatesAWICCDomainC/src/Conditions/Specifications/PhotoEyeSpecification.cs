/*
 * Adapts PhotoEyes.Validate to the specification interface for photo-eye candidates, with no
 * services or state, returning that method's success or validation failure unchanged.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Specifications;

/// <inheritdoc />
public class PhotoEyeSpecification : ISpecification<PhotoEyesCandidate>
{
    /// <inheritdoc />
    public Result<Unit, IValidationState> IsSatisfiedBy(PhotoEyesCandidate candidate)
    {
        return PhotoEyes.Validate(candidate);
    }
}
