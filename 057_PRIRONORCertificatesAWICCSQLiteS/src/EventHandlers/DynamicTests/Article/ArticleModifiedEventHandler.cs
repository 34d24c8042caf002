/*
 * Applies an ArticleModifiedEvent to an existing Article row, found by the converted
 * ModifiedArticleId. If no row matches, Handle returns without changes. Otherwise the scalar
 * fields are overwritten from ModifiedArticle. When belt characteristics are present, the four
 * belt-speed and throughput numeric values are updated through a numeric-value service. Each
 * update takes the row's current reference id and stores the id it returns.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using MediatR;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.DynamicTests.Article
{
    /// <summary>
    ///     Handles <see cref="ArticleModifiedEvent"/> notification
    /// </summary>
    public class ArticleModifiedEventHandler : INotificationHandler<ArticleModifiedEvent>
    {
        private readonly IAWICCContextResolver _ctxResolver;
        private readonly INumericValueServiceFactory _numericValueServiceFactory;

        public ArticleModifiedEventHandler
            (IAWICCContextResolver ctxResolver,
             INumericValueServiceFactory numericValueServiceFactory)
        {
            _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
            // The service built from this factory is created only when the event carries belt
            // characteristics.
            _numericValueServiceFactory = numericValueServiceFactory;
        }

        ///<inheritdoc />
        public Task Handle(ArticleModifiedEvent notification, CancellationToken cancellationToken)
        {
            var ctx = _ctxResolver.Get();
            var key = GuidKeyHelper.ToKey(notification.ModifiedArticleId);
            var articleInDb = ctx.ArticleSet.FirstOrDefault(x => x.Id == key);
            if (articleInDb == null)
            {
                return Task.CompletedTask;
            }

            // Id is rewritten from ModifiedArticle.Id, which is not the ModifiedArticleId used for
            // the lookup. If the two differ, the row's key changes, and later delete or modify
            // events must use the new id.
            articleInDb.Id = GuidKeyHelper.ToKey(notification.ModifiedArticle.Id);
            articleInDb.ArticleId = notification.ModifiedArticle.ArticleId;
            articleInDb.Height = notification.ModifiedArticle.Height;
            articleInDb.Length = notification.ModifiedArticle.Length;
            articleInDb.Name = notification.ModifiedArticle.ArticleName;
            articleInDb.NominalMass = notification.ModifiedArticle.NominalMass;
            articleInDb.Tare = notification.ModifiedArticle.Tare;
            articleInDb.Width = notification.ModifiedArticle.Width;

            // A null BeltCharacteristics leaves all four numeric reference ids exactly as they
            // were.
            if (notification.ModifiedArticle.BeltCharacteristics != null)
            {
                var nvs = _numericValueServiceFactory.CreateService(_ctxResolver);
                var bc = notification.ModifiedArticle.BeltCharacteristics;
                // UpdateNumericValue receives the existing reference id and returns the id to
                // keep, and that returned id replaces the stored field.
                articleInDb.MeasuredBSNumRefId = nvs.UpdateNumericValue(articleInDb.MeasuredBSNumRefId,
                                                                   bc.MeasuredBeltSpeed);
                articleInDb.SelectedBSNumRefId = nvs.UpdateNumericValue(articleInDb.SelectedBSNumRefId,
                                                                   bc.SelectedBeltSpeed);
                articleInDb.SpecifiedBSNumRefId = nvs.UpdateNumericValue(articleInDb.SpecifiedBSNumRefId,
                                                                    bc.SpecifiedBeltSpeed);
                articleInDb.ThroughputNumRefId = nvs.UpdateNumericValue(articleInDb.ThroughputNumRefId,
                                                                    bc.SpecifiedThroughput);
            }
            return Task.CompletedTask;
        }
    }
}
