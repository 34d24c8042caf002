/*
 * Defines a MediatR request identifying an indication within a certificate test, whose handler
 * answers with Unit on success or a validation state on failure.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.ConfirmIndication;

/// <summary>
/// Reason defaults to null, so callers may omit it.
/// </summary>
public record ConfirmDynamicReproducibilityIndicationCommand(
        CertificateTestIdDto TestId,
        Guid IndicationId,
        decimal Value,
        string? Reason = null
    )
    : IRequest<Result<Unit, IValidationState>>;
