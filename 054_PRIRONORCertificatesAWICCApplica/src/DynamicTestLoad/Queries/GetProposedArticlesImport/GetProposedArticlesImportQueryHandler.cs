/*
 * Works out which incoming test loads would be imported. It reads device settings, builds mass and
 * dimension unit value objects from them, and combines that result with the currently saved test
 * load definition. If nothing is saved yet, the import is analysed on its own; otherwise it is
 * compared with the saved definition. Both paths map the request's test loads to import candidates
 * and then map the chosen candidates back onto the original TestLoad objects. The local functions
 * capture request, settings and _mapper, so settings must be loaded before CreateValueObject runs.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetProposedArticlesImport
{
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
    using CSharpFunctionalExtensions;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using TypeMapping;

    public sealed class GetProposedArticlesImportQueryHandler : IRequestHandler<GetProposedArticlesImportQuery, Result<ArticlesProposedImportResult, IValidationState>>
    {
        private readonly IDynamicTestLoadRepository _dynamicTestLoadRepository;
        private readonly IDeviceSettingsService _deviceSettings;
        private readonly ITypeMapper _mapper;

        public GetProposedArticlesImportQueryHandler(IDynamicTestLoadRepository dynamicTestLoadRepository,
                                                     IDeviceSettingsService deviceSettings,
                                                     ITypeMapper mapper)
        {
            _dynamicTestLoadRepository = dynamicTestLoadRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadRepository));
            _deviceSettings = deviceSettings ?? throw new ArgumentNullException(nameof(deviceSettings));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public async Task<Result<ArticlesProposedImportResult, IValidationState>> Handle(GetProposedArticlesImportQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // This must come before Combine, because CreateValueObject reads the captured settings
            // variable.
            DeviceSettingsReadModel settings = await _deviceSettings.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

            // x.Item1 is the saved DynamicTestLoadDefinition, which may be null, and x.Item2 is
            // the (mass, length) unit pair. Flatten is passed as the way to merge the two
            // validation states.
            return ValidationStateBuilder.Combine(
                await _dynamicTestLoadRepository.GetAsync(cancellationToken).ConfigureAwait(false),
                CreateValueObject(),
                ValidationStateBuilder.Flatten)
            .Bind(x => ValidationStateBuilder.Pure<ArticlesProposedImportResult>()
                .BindIf(x.Item1 is null, _ => CompareImportWithNoArticlesCurrentlySaved(x.Item2.Item1, x.Item2.Item2))
                .BindIf(x.Item1 is not null, _ => CompareImportWithCurrentArticles(x.Item1, x.Item2.Item1, x.Item2.Item2)));

            // Maps each incoming TestLoad to an ArticleImportCandidate. Each comparison path calls
            // this afresh.
            IReadOnlyCollection<ArticleImportCandidate> BuildCandidates()
            {
                return request.Inventory.TestLoads
                                     .Select(x => _mapper.Map<TestLoad, ArticleImportCandidate>(x)).ToArray();
            }

            // Bind runs the dimension step only when the mass unit was created successfully. The
            // dimension unit is built from the DisplayName of the settings value, not from the
            // value itself.
            Result<(MassUnitOfMeasure, DimensionUnitOfMeasure), IValidationState> CreateValueObject()
            {
                return MassUnitOfMeasure.Create(settings.MassUnitOfMeasure)
                    .Bind(massUoM => DimensionUnitOfMeasure.Create(settings.DimensionUnitOfMeasure.DisplayName)
                    .Map(lengthUoM => (massUoM, lengthUoM)));
            }

            // Keeps request order and drops every test load whose TestLoadID matches no Article.Id
            // in overview.ToImport. For example, with incoming ids 1, 2 and 3 and ToImport holding
            // 1 and 3, two TestLoads come back, for 1 and 3. Each matched candidate is mapped onto
            // its original TestLoad through the two-argument Map. If ids repeat, FirstOrDefault
            // takes the first match.
            IReadOnlyCollection<TestLoad> BuildResultData(ArticlesImportOverview overview)
                => request.Inventory.TestLoads.Select(tl => (tl, overview.ToImport.FirstOrDefault(x => x.Article.Id == tl.TestLoadID)?.Article))
                            .Where(x => x.Item2 is not null)
                            .Select(x => _mapper.Map<ArticleImportCandidate, TestLoad>(x.Item2, x.tl))
                            .ToArray();

            // Used when no definition is saved. The static analysis sees only the candidates and
            // units, and the result carries only the overview's own messages.
            ArticlesProposedImportResult CompareImportWithNoArticlesCurrentlySaved(MassUnitOfMeasure mass, DimensionUnitOfMeasure length)
            {
                var overview = DynamicTestLoadDefinition.AnalyzeNewImportInventory(BuildCandidates(), mass, length);
                
                return new ArticlesProposedImportResult
                {
                    ToImport = BuildResultData(overview),
                    Messages = overview.Messages,
                };
            }

            // Used when a definition exists. The saved definition compares itself with the
            // incoming candidates.
            ArticlesProposedImportResult CompareImportWithCurrentArticles(DynamicTestLoadDefinition articles, MassUnitOfMeasure mass, DimensionUnitOfMeasure length)
            {
                var overview = articles.CompareImportInventoryWithCurrent(BuildCandidates(), mass, length);
                
                return new ArticlesProposedImportResult
                {
                    ToImport = BuildResultData(overview),
                    Messages = new(overview.Messages.Concat(overview.ToImport.SelectMany(x => x.Messages)).Concat(overview.ToDiscard.SelectMany(x => x.Messages)))
                };
            }
        }
    }
}
