/*
 * Builds repeatability indication view models from reading DTOs, handing each one the services and
 * translations injected into the factory. The weighing device's unit of measure is fetched through
 * the request courier on the first call and kept in a field. Later calls on the same instance
 * reuse that unit without sending the query again. The Lockable overload delegates to the plain
 * overload and then applies the lock flag as read-only state.
 */
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using NorreRo.Common.Application;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.CommonUi.Services;
using NorreRo.CommonUi.Services.Tests;
using NorreRo.Engine.Services;
using NorreRo.EP.Screens.Repeatability.ViewModel;
using PRIRONOR.Translations;

namespace NorreRo.EP.Screens.Repeatability
{
    public class RepeatabilityIndicationViewModelFactory : IRepeatabilityIndicationViewModelFactory
    {
        private readonly RepeatabilityExecutionTranslations _executionTranslation;
        private readonly ILogger _logger;
        private readonly IDataValidator<AuditableRepeatabilityTestReadingCandidate> _dataValidator;
        private readonly IRequestCourier _courier;
        private readonly IAnyEventSubscriptionManager _subscriptionManager;
        private readonly IVisualizationService _visualizationService;
        private readonly IAuditabilityDialogFactory _auditabilityDialogFactory;
        private readonly ITestViewModelStateFactory _modelStateFactory;
        private readonly IDirectConnectionService _directConnectionService;
        /// <summary>
        /// Null until the first create call; after that it holds the unit that every later view
        /// model from this instance receives.
        /// </summary>
        private MassUnitOfMeasure? _unitOfMeasure;

        /// <summary>
        /// All nine dependencies are required, and a null for any of them throws
        /// ArgumentNullException naming that parameter.
        /// </summary>
        public RepeatabilityIndicationViewModelFactory(ILogger logger,
            IDataValidator<AuditableRepeatabilityTestReadingCandidate> dataValidator,
            IRequestCourier courier,
            IAnyEventSubscriptionManager subscriptionManager,
            IVisualizationService visualizationService,
            IAuditabilityDialogFactory auditabilityDialogFactory,
            ITestViewModelStateFactory modelStateFactory,
            IDirectConnectionService directConnectionService, 
            RepeatabilityExecutionTranslations executionTranslation)
        {
            _logger = logger ?? throw new System.ArgumentNullException(nameof(logger));
            _dataValidator = dataValidator ?? throw new System.ArgumentNullException(nameof(dataValidator));
            _courier = courier ?? throw new System.ArgumentNullException(nameof(courier));
            _subscriptionManager = subscriptionManager ?? throw new System.ArgumentNullException(nameof(subscriptionManager));
            _visualizationService = visualizationService ?? throw new System.ArgumentNullException(nameof(visualizationService));
            _auditabilityDialogFactory = auditabilityDialogFactory ?? throw new System.ArgumentNullException(nameof(auditabilityDialogFactory));
            _modelStateFactory = modelStateFactory ?? throw new System.ArgumentNullException(nameof(modelStateFactory));
            _directConnectionService = directConnectionService ?? throw new System.ArgumentNullException(nameof(directConnectionService));
            _executionTranslation = executionTranslation ?? throw new System.ArgumentNullException(nameof(executionTranslation));
            
        }

        /// <summary>
        /// A null dto throws before any query is sent, so a bad call never fills the unit cache.
        /// </summary>
        public async Task<IIndicationViewModel> CreateRepeatabilityIndicationViewModel(RepeatabilityTestReadingDto dto, System.Threading.CancellationToken cancellationToken)
        {
            if (dto == null) throw new System.ArgumentNullException(nameof(dto));

            // The cached unit is used when present; otherwise the query result's Value is taken.
            // ConfigureAwait(true) resumes on the captured context before the view model is built.
            var unit = _unitOfMeasure ?? (await _courier.Send(new GetWeighingDeviceUnitOfMeasureQuery(), cancellationToken).ConfigureAwait(true)).Value;
            // Caching here means the unit stays fixed for the factory's lifetime even if the
            // device unit is changed later.
            _unitOfMeasure = unit;
            // A reading with no indication is passed as the indication type's default value
            // instead of null.
            return new RepeatabilityIndicationViewModel(_logger, _dataValidator, _courier, _subscriptionManager, _visualizationService, _auditabilityDialogFactory, _directConnectionService, 
                _modelStateFactory, _executionTranslation, dto.Indication.GetValueOrDefault(), unit, dto.ReadingId);
        }

        /// <summary>
        /// The lock state comes from the Lockable wrapper, not from the DTO: a locked reading
        /// yields a read-only view model, and an unlocked one is set explicitly to editable.
        /// </summary>
        public async Task<IIndicationViewModel> CreateRepeatabilityIndicationViewModel(Lockable<RepeatabilityTestReadingDto> dto, System.Threading.CancellationToken cancellationToken)
        {
            var model = await CreateRepeatabilityIndicationViewModel(dto.Value, cancellationToken).ConfigureAwait(false);
            model.SetReadonly(dto.Locked);
            return model;
        }
    }
}
