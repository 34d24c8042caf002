/*
 * MediatR request that carries IndicationId, range RangeNo and the static test progress state,
 * answered with Unit on success or an IValidationState on failure.
 */
#region

using System;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

#endregion

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetNextIndicationRange;

public record SetNextStaticRepeatabilityIndicationRangeCommand(StaticTestProgressStateDto State, int RangeNo, Guid IndicationId)
    : IRequest<Result<Unit, IValidationState>>;
