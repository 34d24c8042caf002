/*
 * Parameterless MediatR request whose result is either a Lockable<string> value or, on failure, an
 * IValidationState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Common.Application.CertificatesImport.Queries;

public class GetImportedCertificateIdQuery
    : IRequest<Result<Lockable<string>, IValidationState>>
{
}
