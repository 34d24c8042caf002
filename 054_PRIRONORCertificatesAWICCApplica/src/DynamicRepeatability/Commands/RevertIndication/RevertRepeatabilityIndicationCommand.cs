/*
 * Immutable MediatR request pairing a certificate test identifier with a single indication Guid.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.RevertIndication;

/// <summary>
/// A success result carries only Unit with no payload, while a failure carries an IValidationState.
/// </summary>
public record RevertRepeatabilityIndicationCommand(
    CertificateTestIdDto CertificateTestId,
    Guid IndicationId)
    : IRequest<Result<Unit, IValidationState>>;
