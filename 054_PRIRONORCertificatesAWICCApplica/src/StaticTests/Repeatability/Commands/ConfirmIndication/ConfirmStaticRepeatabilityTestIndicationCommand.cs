/*
 * MediatR request naming one indication by Guid within a numbered range of the progress state,
 * with a decimal value; its handler answers with Unit or an IValidationState.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.ConfirmIndication;

public record ConfirmStaticRepeatabilityTestIndicationCommand(
    StaticTestProgressStateDto State,
    int RangeNo,
    Guid IndicationId,
    decimal Value,
    string? Reason = null) : IRequest<Result<Unit, IValidationState>>;
