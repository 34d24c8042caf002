/*
 * Removes the Article row whose Id equals the event's ArticleId converted with
 * GuidKeyHelper.ToKey. If no row has that key, nothing changes, so a repeated or unknown delete
 * event is a no-op. No save call is made here.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using MediatR;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.DynamicTests.Article
{
    /// <summary>
    ///     Handles the <see cref="ArticleDeletedEvent"/> notification
    /// </summary>
    public class ArticleDeletedEventHandler : INotificationHandler<ArticleDeletedEvent>
    {
        private readonly IAWICCContextResolver _ctxResolver;

        public ArticleDeletedEventHandler(IAWICCContextResolver ctxResolver)
        {
            _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
        }

        ///<inheritdoc />
        public Task Handle(ArticleDeletedEvent notification,
            CancellationToken cancellationToken)
        {
            var ctx = _ctxResolver.Get();
            var key = GuidKeyHelper.ToKey(notification.ArticleId);
            // The key uses the same GuidKeyHelper conversion that the added handler applies when
            // it writes Id. Without that, no row would ever match.
            var existingArticle = ctx.ArticleSet.FirstOrDefault(x => x.Id == key);
            if (existingArticle != null)
            {
                ctx.ArticleSet.Remove(existingArticle);
            }
            return Task.CompletedTask;
        }
    }
}
