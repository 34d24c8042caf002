using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicTestLoad.Repositories
{
    /// <summary>
    /// The read models of the stored test load definition (its packages). Before a definition is stored the
    /// definition has no packages and a package that is asked for by id is null.
    /// </summary>
    internal sealed class DynamicTestLoadReadModelRepository :
        IDynamicTestLoadReadModelRepository,
        Domain.Context.Common.Repositories.IDynamicTestLoadReadModelRepository
    {
        private readonly IDynamicTestLoadRepository _repository;
        private readonly ICertificateRepository _certificateRepository;
        private readonly ITypeMapper _mapper;

        public DynamicTestLoadReadModelRepository(IDynamicTestLoadRepository repository,
            ICertificateRepository certificateRepository, ITypeMapper mapper)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public async Task<DynamicTestLoadDefinitionReadModel> GetDynamicTestLoadDefinitionReadModelAsync(CancellationToken cancellationToken) =>
            new DynamicTestLoadDefinitionReadModel
            {
                Articles = (await GetArticlesAsync(cancellationToken).ConfigureAwait(false))
                    .Select(_mapper.Map<Article, ArticleReadModel>).ToList()
            };

        public async Task<ArticleReferenceWeightReadModel> GetArticleReferenceWeightReadModelAsync(string testLoadId, CancellationToken cancellationToken) =>
            await GetArticleAsync(testLoadId, cancellationToken).ConfigureAwait(false) is { } article
                ? _mapper.Map<Article, ArticleReferenceWeightReadModel>(article)
                : null;

        public async Task<ArticleReadModel> GetArticleReadModelAsync(string testLoadId, CancellationToken cancellationToken) =>
            await GetArticleAsync(testLoadId, cancellationToken).ConfigureAwait(false) is { } article
                ? _mapper.Map<Article, ArticleReadModel>(article)
                : null;

        public async Task<IEnumerable<ArticleProgressReadModel>> GetArticlesProgressReadModelAsync(CancellationToken cancellationToken) =>
            (await GetDynamicTestLoadDefinitionReadModelAsync(cancellationToken).ConfigureAwait(false)).Articles
                .Select(_mapper.Map<ArticleReadModel, ArticleProgressReadModel>).ToList();

        /// <summary> The nominal gross weights of the packages. </summary>
        public async Task<Result<decimal[], IValidationState>> GetTestLoadWeights(CancellationToken cancellationToken) =>
            await _repository.GetAsync(cancellationToken)
                .Map(definition => (definition?.Articles ?? Enumerable.Empty<Article>()).Select(x => x.NominalGrossweight).ToArray())
                .ConfigureAwait(false);

        public async Task<ArticleReadModel> GetHeaviestArticleByGrossWeight(CancellationToken cancellationToken) =>
            (await GetArticlesAsync(cancellationToken).ConfigureAwait(false))
                .OrderByDescending(x => x.NominalGrossweight)
                .Select(_mapper.Map<Article, ArticleReadModel>)
                .FirstOrDefault();

        /// <summary>
        /// The package with its weights converted from the device's mass unit (the unit packages are defined in)
        /// to the given one.
        /// </summary>
        public async Task<Result<ArticleReadModel, IValidationState>> GetArticleInUomAsync(string testLoadId, string unitOfMeasure,
            CancellationToken cancellationToken)
        {
            var article = await GetArticleReadModelAsync(testLoadId, cancellationToken).ConfigureAwait(false);
            if (article == null)
            {
                return ValidationStateBuilder.Pure<ArticleReadModel>(null)
                    .AppendError(ValidationError.Create(nameof(testLoadId), string.Empty, GeneralErrors.ValueRequiredErrorCode));
            }

            return await _certificateRepository.GetAsync(cancellationToken)
                .Map(certificate => certificate.Device.UnitsOfMeasure.MassUnitOfMeasure)
                .Bind(from => MassUnitOfMeasure.Create(unitOfMeasure).Map(to => (from, to)))
                .Bind(units => Convert(article.NominalNetWeight, units).Tap(x => article.NominalNetWeight = x)
                    .Bind(_ => Convert(article.NominalGrossWeight, units)).Tap(x => article.NominalGrossWeight = x)
                    .Bind(_ => Convert(article.NominalLoad, units)).Tap(x => article.NominalLoad = x)
                    .Bind(_ => Convert(article.NominalTareWeight, units)).Tap(x => article.NominalTareWeight = x)
                    .Bind(_ => Convert(article.ReferenceWeightsTestLoad, units)).Tap(x => article.ReferenceWeightsTestLoad = x))
                .Map(_ => article)
                .ConfigureAwait(false);
        }

        private static Result<decimal, IValidationState> Convert(decimal value, (MassUnitOfMeasure From, MassUnitOfMeasure To) units) =>
            units.From.ConvertTo(units.To, value);

        private static Result<decimal?, IValidationState> Convert(decimal? value, (MassUnitOfMeasure From, MassUnitOfMeasure To) units) =>
            value.HasValue ? units.From.ConvertTo(units.To, value.Value).Map(x => (decimal?)x) : ValidationStateBuilder.Pure(value);

        private async Task<IReadOnlyCollection<Article>> GetArticlesAsync(CancellationToken cancellationToken)
        {
            var definition = await _repository.GetAsync(cancellationToken).ConfigureAwait(false);
            return definition.IsSuccess && definition.Value != null ? definition.Value.Articles : Array.Empty<Article>();
        }

        private async Task<Article> GetArticleAsync(string testLoadId, CancellationToken cancellationToken) =>
            (await GetArticlesAsync(cancellationToken).ConfigureAwait(false)).FirstOrDefault(x => x.Id == testLoadId);
    }
}
