/*
 * Parameterless MediatR request asking to apply spec data, answered with a validation-aware
 * result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ApplySpecData
{
    public sealed record ApplySpecDataCommand : IRequest<Result<Unit, IValidationState>>
    {}
}
