/*
 * MediatR request that names a conveyor, lane and range to send a static repeatability test to
 * AWI.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SendTestToAWI
{
    /// <summary>
    /// Unlike the restart and revert commands, it carries no test state DTO, only plain numbers.
    /// </summary>
    public record SendStaticRepeatabilityTestToAWICommand(int ConveyorNumber, int LaneNumber, int RangeNo) :
      IRequest<Result<Unit, IValidationState>>;
}
