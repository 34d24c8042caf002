/*
 * A MediatR request carrying a customer contact candidate; its handler returns Unit on success or
 * an IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Customer.Commands
{
    public record SetCustomerContactCommand : IRequest<Result<Unit, IValidationState>>
    {
        public CustomerContactCandidate Contact { get; init; }
    }
}
