/*
 * Holds the same two fields as the next-range command, but its distinct type makes MediatR send it
 * to its own handler.
 */
using System;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetPreviousIndicationRange;

/// <summary>
/// Being a record, two commands whose members compare equal are themselves equal.
/// </summary>
public record SetPreviousDynamicRepeatabilityIndicationRangeCommand(
    CertificateTestIdDto CertificateTestId,
    Guid IndicationId
) : IRequest<Result<Unit, IValidationState>>;
