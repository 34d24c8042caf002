using System.Collections.Generic;

using CSharpFunctionalExtensions;

using MediatR;


using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetRightUSBData
{
    /// <summary>
    /// The <see cref="SetDynamicEccentricityRightUSBCommand" />
    /// this represents a command to set the USB data for the current
    /// dynamic eccentricity lane.
    /// </summary>
    public record SetDynamicEccentricityRightUSBCommand(
            IEnumerable<IndicationUSBDataDto> Indications,
            int ConveyorNumber,
            int LaneNumber,
            string ArticleId,
            string Stage
        ) : IRequest<Result<Unit, IValidationState>>;
}
