/*
 * Reads stored test articles and rebuilds them as domain TestArticle objects. Both readers load
 * Article rows with their Calibration included and pass each row to BuildArticle, along with a
 * numeric value service and a test load service made from the same context resolver. BuildArticle
 * creates the article through the factory while its event dispatcher is suppressed. It then copies
 * the plain columns, resolves belt characteristics from numeric references and maps the
 * calibration. CheckArticleExists only asks whether a row with the converted key exists.
 */
namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Repositories {
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using JetBrains.Annotations;

    using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
    using PRIRONOR.Certificates.AWICC.Repositories;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Repositories.Mapping;
    using PRIRONOR.Certificates.DDD.Core;
    using PRIRONOR.Certificates.DDD.Core.Infrastructure.Exceptions;
    using PRIRONOR.Certificates.Shared;
    using PRIRONOR.Certificates.Shared.Types;

    [UsedImplicitly]
    public class ArticlesRepository : IArticlesRepository {
        private readonly IAWICCContextResolver _ctxResolver;

        private readonly ITestArticleFactory _testArticleFactory;

        private readonly IArticleCalibrationMapper _articleCalibrationMapper;

        private readonly INumericValueServiceFactory _numericValueServiceFactory;

        private readonly ITestLoadServiceFactory _testLoadServiceFactory;

        private readonly IAnyEventDispatcherFactory _domainEventDispatcherFactory;

        public ArticlesRepository([NotNull] IAWICCContextResolver ctxResolver, [NotNull] ITestArticleFactory testArticleFactory, [NotNull] INumericValueServiceFactory numericValueServiceFactory, IAnyEventDispatcherFactory domainEventDispatcherFactory, [NotNull] ITestLoadServiceFactory testLoadServiceFactory, [NotNull] IArticleCalibrationMapper articleCalibrationMapper) {
            this._ctxResolver = ctxResolver;
            this._testArticleFactory = testArticleFactory;
            this._numericValueServiceFactory = numericValueServiceFactory;
            this._domainEventDispatcherFactory = domainEventDispatcherFactory;
            this._testLoadServiceFactory = testLoadServiceFactory;
            this._articleCalibrationMapper = articleCalibrationMapper;
        }


        /// <summary>
        /// Empty table gives an empty list. Articles are built one at a time, each awaited before
        /// the next, so the result keeps the query's enumeration order.
        /// </summary>
        public async Task<IEnumerable<TestArticle>> GetAllTestArticles(CancellationToken cancellationToken)
        {
            var articleDtos = this._ctxResolver.Get().ArticleSet.Include(a => a.Calibration);

            var result = new List<TestArticle>();

            // One pair of services is created per call and shared by every article built in the
            // loop.
            var nvs = this._numericValueServiceFactory.CreateService(this._ctxResolver);
            var tls = this._testLoadServiceFactory.CreateService(this._ctxResolver);
            
            foreach (var article in articleDtos)
            {
                result.Add(await this.BuildArticle(article, nvs, tls, cancellationToken));
            }

            return result;
        }

        /// <summary>
        /// The dispatcher handed to the factory stays suppressed while properties and the
        /// calibration are set. The finally block turns suppression off again even when mapping or
        /// SetCalibration throws, so a returned article carries an active dispatcher.
        /// </summary>
        private async Task<TestArticle> BuildArticle(Article articleDto, INumericValueService nvs, ITestLoadService tls, CancellationToken cancellationToken)
        {
            var eventDispatcher = this._domainEventDispatcherFactory.CreateEventDispatcher();
            eventDispatcher.SuppressEvents = true;

            try {
                // The stored key is turned back into a Guid with GuidKeyHelper.FromKey, the
                // counterpart of the ToKey call used by the lookups below.
                var article = this._testArticleFactory.CreateArticle(eventDispatcher, GuidKeyHelper.FromKey(articleDto.Id));

                article.ArticleId = articleDto.ArticleId;
                article.Name = articleDto.Name;
                article.NominalMass = articleDto.NominalMass;
                article.Tare = articleDto.Tare;
                article.Dimension = new PhysicalDimension(articleDto.Length, articleDto.Width, articleDto.Height);

                // Belt characteristics are read only when the measured reference id is non-empty.
                // The other three ids are then indexed without a check, so the GetMany result is
                // expected to hold all four.
                if (!String.IsNullOrEmpty(articleDto.MeasuredBSNumRefId))
                {
                    var numRefs = nvs.GetMany(articleDto.MeasuredBSNumRefId, articleDto.SelectedBSNumRefId, articleDto.SpecifiedBSNumRefId, articleDto.ThroughputNumRefId);

                    // The constructor order differs from the GetMany order: specified, throughput,
                    // selected, then measured. Each argument is the OriginalValue of its
                    // reference.
                    var beltCha = new BeltCharacteristics(numRefs[articleDto.SpecifiedBSNumRefId].OriginalValue, numRefs[articleDto.ThroughputNumRefId].OriginalValue, numRefs[articleDto.SelectedBSNumRefId].OriginalValue, numRefs[articleDto.MeasuredBSNumRefId].OriginalValue);

                    article.BeltCharacteristics = beltCha;
                }
                
                // Without a calibration row the article is returned with no calibration set.
                // Otherwise the mapper receives the article itself and the shared services.
                if (articleDto.Calibration != null) {
                    var calibration = await this._articleCalibrationMapper.MapCalibration(article, articleDto.Calibration, nvs, tls, cancellationToken);

                    await article.SetCalibration(calibration, cancellationToken);
                }

                return article;
            }
            finally {
                eventDispatcher.SuppressEvents = false;
            }
        }


        /// <summary>
        /// Throws ElementNoFoundInfrastructureException when no row has the converted key. Fresh
        /// numeric value and test load services are created for this single article.
        /// </summary>
        public async Task<TestArticle> GetTestArticle(Guid articleId, CancellationToken cancellationToken) {
            var container = this._ctxResolver.Get();

            var key = GuidKeyHelper.ToKey(articleId);

            var articleDto = container.ArticleSet.Include(a => a.Calibration).FirstOrDefault(x => x.Id == key);

            if (articleDto == null)
            {
                throw new ElementNoFoundInfrastructureException();
            }

            return await this.BuildArticle(articleDto, this._numericValueServiceFactory.CreateService(this._ctxResolver), this._testLoadServiceFactory.CreateService(this._ctxResolver), cancellationToken);
        }

        /// <summary>
        /// The Any query runs synchronously before an already completed task is returned.
        /// </summary>
        public Task<bool> CheckArticleExists(Guid articleId, CancellationToken cancellationToken)
        {
            var container = this._ctxResolver.Get();

            var key = GuidKeyHelper.ToKey(articleId);

            return Task.FromResult(container.ArticleSet.Any(x => x.Id == key));
        }
    }
}
