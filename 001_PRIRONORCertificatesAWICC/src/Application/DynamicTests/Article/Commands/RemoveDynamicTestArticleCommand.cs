using System;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands;

/// <summary>
/// Command to remove a article from test article base domain collection.
/// </summary>
public class RemoveDynamicTestArticleCommand : IRequest
{
    /// <summary>
    /// The entity Guid of the article, not its string ArticleId.
    /// </summary>
    public Guid Id { get; set; }
}
