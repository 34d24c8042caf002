/*
 * MediatR notification carrying only the id of a deleted article.
 */
using System;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;

public class ArticleDeletedEvent : INotification
{
    public Guid ArticleId { get; set;  }
}
