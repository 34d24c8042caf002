/*
 * Parameterless MediatR request whose handler yields a CustomerDataResponse, or an
 * IValidationState as the Result's error value.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.Shared.Application.Customer.Queries
{
    #region Using Directives

    #endregion

    public record GetCustomerDataQuery : IRequest<Result<CustomerDataResponse, IValidationState>>
    {
    }
}
