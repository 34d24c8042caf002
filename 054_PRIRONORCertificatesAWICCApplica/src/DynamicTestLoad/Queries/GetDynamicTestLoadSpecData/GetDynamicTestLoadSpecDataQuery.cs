/*
 * A MediatR request with no parameters, answered with a DynamicTestLoadDefinitionResult.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadSpecData
{
    using MediatR;

    public sealed record GetDynamicTestLoadSpecDataQuery : IRequest<DynamicTestLoadDefinitionResult>
    {
    }
}
