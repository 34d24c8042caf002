/*
 * MediatR request for a repeatability test's indications by TestId; the result is either the
 * response or an IValidationState failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;


namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Queries
{
    public record GetRepeatabilityTestIndicationsQuery : IRequest<Result<RepeatabilityTestIndicationsResponse, IValidationState>>
    {
        public TestId TestId { get; init; }
    }
}
