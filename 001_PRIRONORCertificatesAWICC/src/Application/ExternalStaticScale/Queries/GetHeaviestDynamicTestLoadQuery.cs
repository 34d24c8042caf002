/*
 * Defines a MediatR request with no parameters. Its response holds an optional article DTO from
 * the dynamic test DTOs, which is null until set.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;

namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Queries;

public class GetHeaviestDynamicTestLoadQuery : IRequest<HeaviestDynamicTestLoadResponse>
{
}

public class HeaviestDynamicTestLoadResponse
{
    public ArticleDto? Article
    {
        get;
        set;
    }
}
