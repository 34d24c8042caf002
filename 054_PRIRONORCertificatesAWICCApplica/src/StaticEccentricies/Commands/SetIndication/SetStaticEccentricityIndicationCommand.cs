/*
 * Declares the MediatR request that sets one static eccentricity indication value, replying with
 * Unit on success or a validation state on failure.
 */
using System;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetIndication
{
    public record SetStaticEccentricityIndicationCommand(Guid Id, decimal Value, WeighingRangeId RangeId, StaticTestProgressStateDto State) : IRequest<Result<Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>>;
}
