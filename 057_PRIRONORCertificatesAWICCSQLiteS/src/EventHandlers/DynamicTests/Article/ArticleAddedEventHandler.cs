/*
 * Turns an ArticleAddedEvent into a new Article row and adds it to the ArticleSet of the context
 * the resolver returns. The row's fields are copied one to one from the event's created article.
 * Handle does its work synchronously, makes no save call, and returns a completed task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using MediatR;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.DynamicTests.Article
{
    /// <summary>
    ///     Handles <see cref="ArticleAddedEvent"/> notification
    /// </summary>
    public class ArticleAddedEventHandler : INotificationHandler<ArticleAddedEvent>
    {
        /// <summary>
        /// The context is not cached: Handle asks the resolver for it on every notification, so
        /// each event goes to whatever context is current at that moment.
        /// </summary>
        private readonly IAWICCContextResolver _ctxResolver;

        public ArticleAddedEventHandler(IAWICCContextResolver ctxResolver)
        {
            _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
        }

        ///<inheritdoc />
        public Task Handle(ArticleAddedEvent notification, CancellationToken cancellationToken)
        {
            var ctx = _ctxResolver.Get();
            // The row key comes from the event's own Id through GuidKeyHelper.ToKey, not from
            // CreatedArticle.ArticleId. The delete and modify handlers look rows up with the same
            // conversion, so all three must keep the same key form.
            Models.Article entity = new Models.Article
                                    {
                                        Id = GuidKeyHelper.ToKey(notification.Id),
                                        ArticleId = notification.CreatedArticle.ArticleId,
                                        Height = notification.CreatedArticle.Height,
                                        Length = notification.CreatedArticle.Length,
                                        Name = notification.CreatedArticle.ArticleName,
                                        NominalMass = notification.CreatedArticle.NominalMass,
                                        Tare = notification.CreatedArticle.Tare,
                                        Width = notification.CreatedArticle.Width
                                    };
            ctx.ArticleSet.Add(entity);
            return Task.CompletedTask;
        }
    }
}
