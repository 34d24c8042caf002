/*
 * Parameterless MediatR request for a customer's internal memo; on success it yields a single
 * Lockable<string>, and on failure an IValidationState.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Customer.Queries
{
    #region Using Directives

    #endregion

    public record GetCustomerInternalMemoQuery : IRequest<Result<Lockable<string>, IValidationState>>
    {
    }
}
