using System;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands;

/// <summary>
/// Command to modify a article in test article base domain collection.
/// </summary>
public class ModifyDynamicTestArticleCommand : IRequest
{
    // The id of the article class entity
    public Guid Id { get; set; }

    /// <summary>
    /// This is the article's own identifier, separate from the entity Guid above.
    /// </summary>
    public string ArticleId { get; set; }

    public string ArticleName { get; set; }

    public decimal NominalMass { get; set; }

    public decimal Tare { get; set; }
    public decimal Length { get; set; }
    public decimal Width { get; set; }
    public decimal Height { get; set; }


}
