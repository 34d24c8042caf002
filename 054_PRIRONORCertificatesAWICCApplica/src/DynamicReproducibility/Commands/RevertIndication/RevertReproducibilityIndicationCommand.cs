/*
 * MediatR request to revert one indication of a certificate test, returning Unit or an
 * IValidationState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.RevertIndication
{
    /// <summary>
    /// Positional record, so TestId and IndicationId are init-only and instances compare by value.
    /// </summary>
    public record RevertReproducibilityIndicationCommand(CertificateTestIdDto TestId
        , Guid IndicationId) : IRequest<Result<Unit, IValidationState>>;
}
