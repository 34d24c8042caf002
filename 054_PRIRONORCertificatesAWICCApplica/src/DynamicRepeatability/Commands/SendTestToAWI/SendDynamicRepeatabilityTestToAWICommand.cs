/*
 * Immutable MediatR request carrying an article id along with a conveyor number and a lane number.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SendTestToAWI;

/// <summary>
/// The record applies no range check to either int.
/// </summary>
public record SendDynamicRepeatabilityTestToAWICommand(
    int ConveyorNumber,
    int LaneNumber,
    string ArticleId)
    : IRequest<Result<Unit, IValidationState>>;
