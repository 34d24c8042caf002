/*
 * MediatR request that sets a nullable decimal Value for range RangeNo of the given progress
 * state, answered with Unit or an IValidationState.
 */
#region

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

#endregion

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetMpeValue;

public record SetMpeValueCommand(decimal? Value, StaticTestProgressStateDto State, int RangeNo)
    : IRequest<Result<Unit, IValidationState>>;
