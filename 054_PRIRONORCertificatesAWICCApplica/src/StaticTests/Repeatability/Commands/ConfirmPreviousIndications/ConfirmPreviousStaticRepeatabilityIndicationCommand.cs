/*
 * MediatR request naming an indication by Guid within a numbered range of the progress state, but
 * with no value or reason; its handler answers with Unit or an IValidationState.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.ConfirmPreviousIndications;

public record ConfirmPreviousStaticRepeatabilityIndicationCommand(
    StaticTestProgressStateDto State,
    int RangeNo,
    Guid IndicationId) : IRequest<Result<Unit, IValidationState>>;
