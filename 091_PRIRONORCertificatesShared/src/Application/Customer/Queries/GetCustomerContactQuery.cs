/*
 * Parameterless MediatR request whose handler returns a Result holding either a
 * CustomerContactResponse on success or an IValidationState as the error.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Customer.Queries
{
    #region Using Directives

    #endregion

    public record GetCustomerContactQuery : IRequest<Result<CustomerContactResponse, IValidationState>>
    {
    }
}
