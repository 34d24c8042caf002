/*
 * MediatR request that names a lane by conveyor and lane number, answered with Unit on success or
 * an IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SendTestToAWI;

/// <summary>
/// The record itself places no range check on either number.
/// </summary>
public record SendTestToAWICommand(
    int ConveyorNumber, 
    int LaneNumber) : 
    IRequest<Result<Unit, IValidationState>>;
