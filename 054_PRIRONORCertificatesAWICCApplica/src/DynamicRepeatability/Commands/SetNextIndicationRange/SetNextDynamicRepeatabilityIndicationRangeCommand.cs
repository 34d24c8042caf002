/*
 * Immutable MediatR request that names a certificate test and one indication, by Guid, for a
 * handler to act on.
 */
using System;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetNextIndicationRange;

/// <summary>
/// Success carries Unit, meaning no payload, and failure is returned as an IValidationState value.
/// </summary>
public record SetNextDynamicRepeatabilityIndicationRangeCommand(
    CertificateTestIdDto CertificateTestId,
    Guid IndicationId
) : IRequest<Result<Unit, IValidationState>>;
