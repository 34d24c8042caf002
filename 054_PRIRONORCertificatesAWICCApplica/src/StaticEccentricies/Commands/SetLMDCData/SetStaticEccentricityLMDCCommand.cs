using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetLMDCData
{
    /// <summary>
    /// Represents the command for setting the LMDC data of the static eccentricity.
    /// </summary>
    /// <param name="TestOrder">
    /// The <see cref="TestOrderDto"/> that contains the LMDC data.
    /// </param>
    /// <param name="ConveyorNumber">
    /// The conveyor number for the current Eccentricity.
    /// </param>
    /// <param name="LaneNumber">
    /// The lane number for the current Eccentricity.
    /// </param>
    public record SetStaticEccentricityLMDCCommand(TestOrderDto TestOrder, int ConveyorNumber, int LaneNumber) : IRequest<Result<Unit, IValidationState>>
    {
    }
}
