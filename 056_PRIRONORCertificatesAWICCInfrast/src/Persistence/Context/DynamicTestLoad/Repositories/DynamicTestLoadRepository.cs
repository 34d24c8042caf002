/*
 * Loads the dynamic test load definition, first from cache and then from file, and enriches the
 * file data before it is turned into the domain object. Before mapping, the file model is given
 * two sets of ids from read-model repositories: article ids that passed reproducibility or
 * repeatability tests, and calibrated article ids. Once mapped, the definition recalculates its
 * article states and is written back through AddOrUpdateAsync. Each step is chained as a Result,
 * so the first failure stops the chain and is returned.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicTestLoad;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicTestLoad.Repositories
{
    internal class DynamicTestLoadRepository : AwiccDataRepositoryBase<DynamicTestLoadDefinition, DynamicTestLoadDefinitionDataModel>, IDynamicTestLoadRepository
    {
        /// <summary>
        /// The two test read models and the calibration read model below are read only inside
        /// GetAsync, while a definition is being rebuilt from file.
        /// </summary>
        private readonly IDynamicReproducibilityTestReadModelRepository _dynamicReproducibilityTestReadModelRepository;
        private readonly IDynamicRepeatabilityTestReadModelRepository _dynamicRepeatabilityTestReadModelRepository;
        private readonly ITestLoadCalibrationReadModelRepository _testLoadCalibrationReadModelRepository;
        private readonly ITypeMapper _typeMapper;
        public DynamicTestLoadRepository(IAwiccRepositoryFactory<DynamicTestLoadDefinition, DynamicTestLoadDefinitionDataModel> repositoryFactory, IDynamicReproducibilityTestReadModelRepository dynamicReproducibilityTestReadModelRepository
            , IDynamicRepeatabilityTestReadModelRepository dynamicRepeatabilityTestReadModelRepository, ITestLoadCalibrationReadModelRepository testLoadCalibrationReadModelRepository
            , ITypeMapper typeMapper) : base(repositoryFactory)
        {
            // A missing dependency fails here at construction, not later when GetAsync runs.
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _dynamicReproducibilityTestReadModelRepository = dynamicReproducibilityTestReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicReproducibilityTestReadModelRepository));
            _dynamicRepeatabilityTestReadModelRepository = dynamicRepeatabilityTestReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestReadModelRepository));
            _testLoadCalibrationReadModelRepository = testLoadCalibrationReadModelRepository ?? throw new ArgumentNullException(nameof(testLoadCalibrationReadModelRepository));
        }

        /// <summary>
        /// A cached definition is returned as it is, with no enrichment. The file path runs only
        /// when the cache gives a successful null.
        /// </summary>
        public override async Task<Result<DynamicTestLoadDefinition, IValidationState>> GetAsync(CancellationToken cancellationToken)
        {
            // If the file gives null, the id lookups are skipped, and the recalculation and save
            // are guarded by the null checks further down.
            return await DataRepository.TryGetFromCache(cancellationToken)
                .BindIf(dtl => dtl is null,
                    c => DataRepository.TryGetFromFile(cancellationToken)
                        .BindIf(dm => dm != null,
                            dm => GetDynamicallyTestedTestLoadsIds()
                                .Tap(perArtIds => dm.DynamicallyTestedTestLoads = perArtIds.ToList())
                                .Bind(ids => GetCalibratedArticlesIds())
                                .TapIf(calIds => calIds != null, perfCalIds => dm.CalibratedTestLoads = perfCalIds.ToList())
                                .Map(calIds => dm))
                        .Map(x => _typeMapper.Map<DynamicTestLoadDefinitionDataModel, DynamicTestLoadDefinition>(x))
                        .TapIf(dtl => dtl != null, dtl => dtl.RecalculateArticlesState())
                        .CheckIf(dtl => dtl != null, dtl => AddOrUpdateAsync(dtl, cancellationToken, true, false)))
                .ConfigureAwait(false);

            // The repeatability lookup runs only if the reproducibility lookup succeeds.
            async Task<Result<IEnumerable<KeyValuePair<string, string>>, IValidationState>> GetDynamicallyTestedTestLoadsIds()
            {
                return await _dynamicReproducibilityTestReadModelRepository.GetPerformedDynamicReproducibilityArticlesIdsAsync(cancellationToken)
                    .Bind(x => _dynamicRepeatabilityTestReadModelRepository.GetPerformedDynamicRepeatabilityArticlesIdsAsync(cancellationToken)
                        .Map(z => x.Union(z).AsEnumerable()))
                    .ConfigureAwait(false);
            }

            async Task<Result<IEnumerable<string>, IValidationState>> GetCalibratedArticlesIds()
            {
                return await _testLoadCalibrationReadModelRepository.GetCalibratedArticlesIds(cancellationToken).ConfigureAwait(false);
            }
        }

        public async Task<Result<Article, IValidationState>> GetArticleAsync(string testLoadId, CancellationToken cancellationToken)
        {
            // First throws when no article has this id, and if several match, the earliest in the
            // list is returned.
            return await GetPropertyValueAsync(c => c.Articles.First(d => d.Id == testLoadId), cancellationToken).ConfigureAwait(false);
        }
    }
}
