/*
 * MediatR request carrying only the static test progress state, with no other arguments.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SendTestToAWI;

/// <summary>
/// The outcome is Unit or an IValidationState.
/// </summary>
public record SendSEOITestToAWICommand(StaticTestProgressStateDto State) : IRequest<Result<Unit, IValidationState>>;
