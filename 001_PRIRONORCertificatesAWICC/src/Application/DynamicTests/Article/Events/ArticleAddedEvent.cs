/*
 * MediatR notification from the add handler, carrying the new article's entity id and its mapped
 * ArticleDto.
 */
using System;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events
{
    public class ArticleAddedEvent : INotification
    {
        public Guid Id { get; set; }
        public ArticleDto CreatedArticle { get; set; }
    }
}
