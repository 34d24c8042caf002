/*
 * Handles a command that adds or updates one article in the stored dynamic test load definition.
 * It first reads the method selection to get the conveyor test load number. It then loads the
 * existing definition and either applies the article to it or, when none is stored yet, creates a
 * new definition holding only that article. When the article's test load id has been changed, the
 * calibration, repeatability, reproducibility and eccentricity records that point at the old id
 * are rewritten to the new one. After the definition is saved, its pending domain events are
 * dispatched and then cleared.
 */
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using CSharpFunctionalExtensions;
using ISFS.Core;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.AddOrUpdateArticle
{
    /// <summary>
    /// Defines the <see cref="AddOrUpdateArticleCommandHandler" />.
    /// </summary>
    public class AddOrUpdateArticleCommandHandler : IRequestHandler<AddOrUpdateArticleCommand, Result<Unit, IValidationState>>
    {
        #region Fields

        /// <summary>
        /// Defines the _dynamicTestLoadRepository.
        /// </summary>
        private readonly IDynamicTestLoadRepository _dynamicTestLoadRepository;

        /// <summary>
        /// Defines the _typeMapper.
        /// </summary>
        private readonly ITypeMapper _typeMapper;

        /// <summary>
        /// Defines the _toleranceValidator.
        /// </summary>
        private readonly IToleranceValidator _toleranceValidator;

        /// <summary>
        /// Defines the _testLoadCalibrationRepository.
        /// </summary>
        private readonly ITestLoadCalibrationRepository _testLoadCalibrationRepository;

        /// <summary>
        /// Defines the _dynamicRepeatabilityTestRepository.
        /// </summary>
        private readonly IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTestRepository;

        /// <summary>
        /// Defines the _dynamicReproducibilityTestRepository.
        /// </summary>
        private readonly IDynamicReproducibilityTestRepository _dynamicReproducibilityTestRepository;

        /// <summary>
        /// Defines the _dynamicEccentricityTestRepository.
        /// </summary>
        private readonly IDynamicEccentricityTestRepository _dynamicEccentricityTestRepository;

        /// <summary>
        /// Defines the _domainEventDispatcher.
        /// </summary>
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        /// <summary>
        /// Defines the _methodSelection.
        /// </summary>
        private readonly IMethodSelectionRepository _methodSelection;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AddOrUpdateArticleCommandHandler"/> class.
        /// </summary>
        /// <param name="dynamicTestLoadRepository">The dynamicTestLoadRepository<see cref="IDynamicTestLoadRepository"/>.</param>
        /// <param name="typeMapper">The typeMapper<see cref="ITypeMapper"/>.</param>
        /// <param name="toleranceValidator">The toleranceValidator<see cref="IToleranceValidator"/>.</param>
        /// <param name="testLoadCalibrationRepository">The testLoadCalibrationRepository<see cref="ITestLoadCalibrationRepository"/>.</param>
        /// <param name="dynamicRepeatabilityTestRepository">The dynamicRepeatabilityTestRepository<see cref="IDynamicRepeatabilityTestRepository"/>.</param>
        /// <param name="dynamicReproducibilityTestRepository">The dynamicReproducibilityTestRepository<see cref="IDynamicReproducibilityTestRepository"/>.</param>
        /// <param name="dynamicEccentricityTestRepository">The dynamicEccentricityTestRepository<see cref="IDynamicEccentricityTestRepository"/>.</param>
        /// <param name="domainEventDispatcher">The domainEventDispatcher<see cref="IDomainEventDispatcher"/>.</param>
        /// <param name="methodSelection">The methodSelection<see cref="IMethodSelectionRepository"/>.</param>
        public AddOrUpdateArticleCommandHandler(IDynamicTestLoadRepository dynamicTestLoadRepository, ITypeMapper typeMapper, IToleranceValidator toleranceValidator, ITestLoadCalibrationRepository testLoadCalibrationRepository, IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository, IDynamicReproducibilityTestRepository dynamicReproducibilityTestRepository, IDynamicEccentricityTestRepository dynamicEccentricityTestRepository, IDomainEventDispatcher domainEventDispatcher, IMethodSelectionRepository methodSelection)
        {
            // Every dependency is required, so a null argument throws ArgumentNullException when
            // the handler is constructed rather than failing later inside Handle.
            _dynamicTestLoadRepository = dynamicTestLoadRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _toleranceValidator = toleranceValidator ?? throw new ArgumentNullException(nameof(toleranceValidator));
            _testLoadCalibrationRepository = testLoadCalibrationRepository ?? throw new ArgumentNullException(nameof(testLoadCalibrationRepository));
            _dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
            _dynamicReproducibilityTestRepository = dynamicReproducibilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicReproducibilityTestRepository));
            _dynamicEccentricityTestRepository = dynamicEccentricityTestRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _methodSelection = methodSelection ?? throw new ArgumentNullException(nameof(methodSelection));
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The Handle.
        /// </summary>
        /// <param name="request">The request<see cref="AddOrUpdateArticleCommand"/>.</param>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task{Result{Unit, IValidationState}}"/>.</returns>
        public async Task<Result<Unit, IValidationState>> Handle(AddOrUpdateArticleCommand request, CancellationToken cancellationToken)
        {
            // The conveyor number from the method selection is passed to both the update path and
            // the create path, and GetValueOrDefault supplies the default value when none is set.
            // If a definition exists, the mapped article and device settings are applied to it
            // through AddOrUpdateArticle. Only after that call succeeds does the nested CheckIf
            // consider a rename. For example, TestLoadId "B" with OrginalTestLoadId "A" runs
            // UpdateTestLoadIds, while a null original (a new article) or an original equal to "B"
            // skips it. If no definition exists, BindIf builds one from the request instead, and
            // no rename step runs on that path. Events are dispatched only after the save
            // succeeds. They are cleared afterwards so that a later save of the same instance does
            // not dispatch them again.
            return await _methodSelection.GetAsync(cancellationToken)
                .Map(res => res.TestMethods.ConveyorTestLoad.Value)
                .Map(convNumber =>
                _dynamicTestLoadRepository.GetAsync(cancellationToken)
                  .CheckIf(dtl => dtl != null, dtl => dtl.AddOrUpdateArticle(_typeMapper.Map<Dtos.ArticleDto, ArticleCandidate>(request.Article), _typeMapper.Map<DeviceSettingsDto, DeviceSettingsCandidate>(request.DeviceSettings), _toleranceValidator, convNumber.GetValueOrDefault())
                      .CheckIf(_ => request.Article.OrginalTestLoadId != null && request.Article.TestLoadId != request.Article.OrginalTestLoadId, _
                      => UpdateTestLoadIds(request.Article.TestLoadId, request.Article.OrginalTestLoadId, cancellationToken)))
                  .BindIf(dtl => dtl == null, _ => DynamicTestLoadDefinition.Create(CreateDynamicTestLoadCandidate(request), _toleranceValidator, convNumber.GetValueOrDefault()))
                  .Check(dtl => _dynamicTestLoadRepository.AddOrUpdateAsync(dtl, cancellationToken, true, false)
                      .Tap(_ => dtl.DomainEvents.ForEach(de => _domainEventDispatcher.Dispatch(de)))
                      .Tap(_ => dtl.ClearDomainEvents())))
                .AsUnit()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// The CreateDynamicTestLoadCandidate.
        /// </summary>
        /// <param name="request">The request<see cref="AddOrUpdateArticleCommand"/>.</param>
        /// <returns>The <see cref="DynamicTestLoadCandidate"/>.</returns>
        private DynamicTestLoadCandidate CreateDynamicTestLoadCandidate(AddOrUpdateArticleCommand request)
        {
            // Builds the input for a brand-new definition when none is stored. The article list
            // therefore starts with exactly the one requested article, alongside the mapped device
            // settings. The article is mapped here separately from the mapping done on the update
            // path in Handle.
            return new DynamicTestLoadCandidate
            {
                Articles = new List<ArticleCandidate>(new[] { _typeMapper.Map<Dtos.ArticleDto, ArticleCandidate>(request.Article) }),
                DeviceSettings = _typeMapper.Map<DeviceSettingsDto, DeviceSettingsCandidate>(request.DeviceSettings)
            };
        }

        /// <summary>
        /// The UpdateTestLoadIds.
        /// </summary>
        /// <param name="testloadId">The testloadId<see cref="string"/>.</param>
        /// <param name="orginalTestLoadId">The orginalTestLoadId<see cref="string"/>.</param>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task{Result{Unit, IValidationState}}"/>.</returns>
        private async Task<Result<Unit, IValidationState>> UpdateTestLoadIds(string testloadId, string orginalTestLoadId, CancellationToken cancellationToken)
        {
            // Rewrites every stored reference from orginalTestLoadId to testloadId, one store at a
            // time, with each Bind starting the next stage only after the previous one succeeds.
            // Calibrations are matched on their own Id, and the collection is updated and saved
            // only when GetAllAsync returned a non-null collection. Repeatability, reproducibility
            // and eccentricity tests are matched on Id.ArticleId instead. For each store, the
            // whole loaded collection is written back through AddOrUpdateCollectionAsync,
            // including items that did not match. For example, with original "A" and new "B", only
            // items whose id or ArticleId is "A" are changed to "B", and all other items are saved
            // unchanged. Reproducibility and eccentricity are nested inside the repeatability
            // Bind, but they still run in order after it.
            return await ValidationStateBuilder.Pure()
                .Bind(_ => _testLoadCalibrationRepository.GetAllAsync(cancellationToken)
                    .TapIf(tlCal => tlCal != null, tlCal => tlCal.Where(c => c.Id == orginalTestLoadId).ForEach(c => c.UpdateTestLoadId(testloadId)))
                    .CheckIf(tlc => tlc != null, tlc => _testLoadCalibrationRepository.AddOrUpdateCollectionAsync(tlc, cancellationToken)))
                .Bind(tlcResult => _dynamicRepeatabilityTestRepository.GetAllAsync(cancellationToken)
                .Tap(dynRep => dynRep.Where(c => c.Id.ArticleId == orginalTestLoadId).ForEach(c => c.UpdateTestLoadId(testloadId)))
                .Check(dynRep => _dynamicRepeatabilityTestRepository.AddOrUpdateCollectionAsync(dynRep, cancellationToken))
                .Bind(_ => _dynamicReproducibilityTestRepository.GetAllAsync(cancellationToken)
                    .Tap(dynRep => dynRep.Where(c => c.Id.ArticleId == orginalTestLoadId).ForEach(c => c.UpdateTestLoadId(testloadId)))
                    .Check(dynRep => _dynamicReproducibilityTestRepository.AddOrUpdateCollectionAsync(dynRep, cancellationToken)))
                .Bind(_ => _dynamicEccentricityTestRepository.GetAllAsync(cancellationToken)
                 .Tap(dynRep => dynRep.Where(c => c.Id.ArticleId == orginalTestLoadId).ForEach(c => c.UpdateTestLoadId(testloadId)))
                 .Check(dynRep => _dynamicEccentricityTestRepository.AddOrUpdateCollectionAsync(dynRep, cancellationToken))))
                .AsUnit()
                .ConfigureAwait(false);
        }

        #endregion Methods
    }
}
