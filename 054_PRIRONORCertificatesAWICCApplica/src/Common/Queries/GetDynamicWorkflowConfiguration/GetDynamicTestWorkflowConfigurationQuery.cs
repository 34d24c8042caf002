/*
 * MediatR request keyed by conveyor number, lane number and article id, answered with a
 * DynamicTestWorkflowConfigurationDto.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetDynamicWorkflowConfiguration
{
    public record GetDynamicTestWorkflowConfigurationQuery(int ConveyorNumber, int LaneNumber, string ArticleId): IRequest<DynamicTestWorkflowConfigurationDto>;
}
