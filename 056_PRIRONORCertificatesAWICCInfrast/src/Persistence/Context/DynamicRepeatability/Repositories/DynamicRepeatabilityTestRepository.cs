/*
 * Stores dynamic repeatability tests and answers queries about them, serving both the write-side
 * and read-model interfaces from one class. Each query delegates to base-class helpers that run a
 * projection or predicate over the stored test collection, and domain tests are converted to read
 * models through the injected type mapper. Failures travel as Result values carrying an
 * IValidationState rather than as exceptions, so each step after a failure is skipped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicRepeatability;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories.Impl;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.TypeMapping;


namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicRepeatability.Repositories
{
    internal class DynamicRepeatabilityTestRepository : AwiccDataCollectionRepositoryBase<DynamicRepeatabilityTest, DynamicRepeatabilityTestDataModel, CertificateTestId>, IDynamicRepeatabilityTestRepository, IDynamicRepeatabilityTestReadModelRepository
    {
        private ITypeMapper _typeMapper;

        public DynamicRepeatabilityTestRepository(IAwiccRepositoryFactory<ReadOnlyCollection<DynamicRepeatabilityTest>, ReadOnlyCollection<DynamicRepeatabilityTestDataModel>> repositoryFactory, ITypeMapper typeMapper) : base(repositoryFactory)
        {
            // Both read-model methods need the mapper, so a null one is rejected at construction
            // rather than at the first mapping.
            this._typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

		public async Task<Result<IEnumerable<KeyValuePair<string, string>>, IValidationState>> GetPerformedDynamicRepeatabilityArticlesIdsAsync(CancellationToken cancellationToken)
		{
			// Each pair maps article id to stage name, and the pairs can repeat: tests with the
			// same article and stage on different lanes or conveyors give identical pairs.
			return await GetPropertyValueAsync(c => c.Select(x => new KeyValuePair<string, string>(x.Id.ArticleId, x.Id.Stage.Name)), cancellationToken).ConfigureAwait(false);
		}

		public async Task<Result<IEnumerable<KeyValuePair<string, int>>, IValidationState>> GetConveyorsFroPerformedDynamicTests(CancellationToken cancellationToken)
		{
			return await GetPropertyValueAsync(c =>
				c.Select(
					x =>
						new KeyValuePair<string, int>(
							x.Id.ArticleId,
							x.Id.ConveyorNumber)),
				cancellationToken).ConfigureAwait(false);
		}

        public Task<Result<DynamicRepeatabilityReadModel, IValidationState>> GetReadModel(int laneNumber, int conveyorNumber, string articleId, string stage, CancellationToken cancellationToken)
        {
            // Create checks the id parts first; if that fails, Bind skips the lookup and Map skips
            // the mapping, so the validation state is returned unchanged.
            return CertificateTestId
                .Create(stage, articleId, laneNumber, conveyorNumber)
                .Bind(id => GetAsync(id, cancellationToken))
                .Map(test => _typeMapper.Map<DynamicRepeatabilityTest, DynamicRepeatabilityReadModel>(test));

        }

        public Task<Result<ReadOnlyCollection<DynamicRepeatabilityReadModel>, IValidationState>> GetAllReadModels(CancellationToken cancellationToken)
        {
            // The whole collection is converted in one mapper call instead of test by test.
            return GetAllAsync(cancellationToken)
                .Map(collection => _typeMapper.Map<ReadOnlyCollection<DynamicRepeatabilityTest>, ReadOnlyCollection<DynamicRepeatabilityReadModel>>(collection));
        }

        public async Task<Result<bool, IValidationState>> IsTestedOnOtherConveyors(CertificateTestId id, CancellationToken cancellationToken)
        {
            // The id itself is excluded, and then conveyor and stage must both match. For example,
            // id (stage A, article X, lane 1, conveyor 2) matches a stored test (stage A, article
            // Y, lane 3, conveyor 2).
            return await AnyExistsAsync(cancellationToken, d => d.Id != id && d.Id.ConveyorNumber == id.ConveyorNumber && d.Id.Stage == id.Stage).ConfigureAwait(false);
        }

        public async Task<DateTimeOffset?> GetLatestTestDateAsync(string certStageName, CancellationToken cancellationToken)
        {
            // Match turns a failed result into null, so callers see the same null whether the
            // lookup failed or no value was found.
            return await GetPropertyValueAsync(c => c?.Where(x => x.Id.Stage.Name == certStageName)?.Max(x => x.CompletedTimestamp), cancellationToken)
                .Match(r => r, _ => (DateTimeOffset?)null).ConfigureAwait(false);
        }
    }
}
