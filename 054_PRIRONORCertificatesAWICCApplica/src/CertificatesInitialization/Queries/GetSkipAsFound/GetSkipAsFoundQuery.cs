/*
 * Parameterless MediatR request asking whether the as-found step is skipped, answered as a boolean
 * or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetSkipAsFound
{
    public class GetSkipAsFoundQuery : IRequest<Result<bool, IValidationState>>
    {
    }
}
