/*
 * A command carrying a device weight-set candidate; all of its shape comes from the shared base
 * command, and it adds no members of its own.
 */
using PRIRONOR.Certificates.Shared.Types;
using MediatR;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.BTR.Domain.SpecData;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Commands;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Candidates;

namespace PRIRONOR.Certificates.BTR.Application.WeightSets.Commands
{

    public record SetDeviceSelectedWeightSetsCommand : SetBaseSelectedWeightsetsCommand<DeviceWeightSetsCandidate>
    {

    }
}
