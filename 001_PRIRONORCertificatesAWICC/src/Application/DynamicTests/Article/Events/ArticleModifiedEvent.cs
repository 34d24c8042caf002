/*
 * MediatR notification carrying a modified article's id and its ArticleDto. Id and DTO travel
 * together, so subscribers do not need to reload the article.
 */
using System;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;

public class ArticleModifiedEvent : INotification
{
    public Guid ModifiedArticleId { get; set; }
    public ArticleDto ModifiedArticle { get; set; }
}
