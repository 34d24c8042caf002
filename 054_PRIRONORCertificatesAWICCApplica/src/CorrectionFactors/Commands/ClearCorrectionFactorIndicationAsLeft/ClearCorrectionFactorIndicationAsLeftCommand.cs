/*
 * A MediatR request that carries a lane number, a conveyor number and a Guid, and is answered with
 * Unit on success or an IValidationState on failure.
 */
using System;
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.ClearCorrectionFactorIndicationAsLeft;
public record ClearCorrectionFactorIndicationAsLeftCommand(int LaneNumber, int ConveyorNumber, Guid Id) : IRequest<Result<Unit, IValidationState>>;
