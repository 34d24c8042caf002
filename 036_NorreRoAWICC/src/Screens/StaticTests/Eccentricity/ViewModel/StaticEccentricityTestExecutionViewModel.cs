/*
 * Backs the execution step of a static eccentricity test. It builds one indication view model per
 * indication summary in a DTO, tracks which one has focus, and reports the screen valid only when
 * every indication is valid and confirmed and base validation also passes. Initialize(dto,
 * observer, token) must run first, because it stores the device settings whose mass unit
 * CreateIndication reads. SetData then pushes state DTOs onto the existing view models by matching
 * Id. RestartIndications goes through ClearIndications, which detaches observers, unregisters and
 * releases each view model before a new collection replaces the old one.
 */
namespace NorreRo.AWICC.Screens.StaticTests.Eccentricity.ViewModel
{
    using System;
    using NorreRo.Common.Domain.Extensions;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using Castle.Core.Internal;
    using CSharpFunctionalExtensions;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
    using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
    using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State.Indications;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;
    using Castle.Core.Logging;
    using NorreRo.AWICC.Screens.CommonElements.Indications;
    using NorreRo.AWICC.Screens.CommonElements.Indications.Factories;
    using NorreRo.AWICC.Screens.CommonElements.TestLoad;
    using NorreRo.CommonUi.Screens.AuditabilityDialog;
    using NorreRo.CommonUi.Services;
    using NorreRo.Engine.Integration;
    using NorreRo.Engine.Services;
    using NorreRo.Engine.ViewModels;
    using NorreRo.Engine.Workflow.Screen;
    using Master.Interfaces;
    using Workflow.ProgressScreenWorkflows;

    public class StaticEccentricityTestExecutionViewModel : HubValidableModel, IScreenElement, IRestartableScreenElement
    {
        #region private fields
        private readonly IMediator _mediator;
        private readonly IIndicationViewModelFactory _indicationViewModelFactory;
        private readonly IVisualizationService _visualizationService;
        private readonly IAuditabilityDialogFactory _auditabilityDialogFactory;
        private readonly IDirectConnectionService _directConnectionService;
        private readonly StaticEccentricityTranslations _translations;
        private readonly StaticEccentricityIndicationValidationTranslations _validationTranslations;
        private readonly ProgressScreenSubWorkflowState _state;
        /// <summary>
        /// Guards Dispose so that the indications are unregistered at most once.
        /// </summary>
        private bool _isDisposed;
        #endregion

        #region IReadOnlyScreenElement

        public override bool IsValid
        {
            get
            {
                // Indications is null before CrateIndications runs and again after
                // ClearIndications, so the screen counts as invalid in both states.
                if (Indications.Value is null)
                {
                    return false;
                }

                // Each indication must be both valid and confirmed. An empty collection passes
                // this check and leaves the result to base.IsValid.
                var indicationsAreValid = Indications.Value.All(x => x.IsValid && x.IsConfirmed == true);

                if (!indicationsAreValid)
                {
                    return false;
                }

                return base.IsValid;
            }
        }
        #endregion

        #region IRestartableScreenElement

        public ICommand ResetFocusedIndications { get; set; }
        public string ResetFocusedIndicationsName => nameof(ResetFocusedIndications);
        #endregion

        #region SCREEN

        public StaticEccentricityTestExecutionViewModel(
            ILogger logger,
            IMediator mediator,
            IWorkflowStateHook workflowStateHook,
            IIndicationViewModelFactory indicationViewModelFactory,
            IVisualizationService visualizationService,
            IAuditabilityDialogFactory auditabilityDialogFactory,
            IDirectConnectionService directConnectionService,
            StaticEccentricityTranslations translations,
            StaticEccentricityIndicationValidationTranslations validationTranslations)
            : base(logger, validationTranslations)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _indicationViewModelFactory = indicationViewModelFactory ?? throw new ArgumentNullException(nameof(indicationViewModelFactory));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
            _auditabilityDialogFactory = auditabilityDialogFactory ?? throw new ArgumentNullException(nameof(auditabilityDialogFactory));
            _directConnectionService = directConnectionService ?? throw new ArgumentNullException(nameof(directConnectionService));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _validationTranslations = validationTranslations ?? throw new ArgumentNullException(nameof(validationTranslations));
            // This check stands apart from the others because workflowStateHook is only used to
            // read the state and is not kept in a field.
            if (workflowStateHook == null) throw new ArgumentNullException(nameof(workflowStateHook));

            _state = workflowStateHook.GetState<ProgressScreenSubWorkflowState>();

            MPE = new NumericViewModelPropertyEx<decimal>(nameof(MPE), validationTranslations, true);

            // The command accepts any object. Anything that is not a
            // StaticEccentricityTestIndicationViewModel becomes null through the as cast, which
            // clears the selection.
            ItemFocusedCommand =
                new RelayCommand<object>(
                    obj => { SelectedIndication.SetValue(obj as StaticEccentricityTestIndicationViewModel); }, true);

            // Indications is registered while its value is still null; later collections are set
            // on this same property object.
            AddValidables(
                Indications);
        }

        public void SetMpe(RangedNumeric mpe)
        {
            // An empty RangedNumeric is stored as null rather than as an empty range, so MPE then
            // holds no value.
            MPE.Value = mpe.IsEmpty ? null : mpe;
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            await base.Initialize(cancellationToken).ConfigureAwait(false);
        }

        public async Task Initialize(StaticEccentricityDto dto, IIndicationObserver indicationObserver, CancellationToken cancellationToken)
        {
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // deviceInfo must be set before CrateIndications runs, because CreateIndication reads
            // its MassUnitOfMeasure for every view model.
            deviceInfo = dto.DeviceInfo;

            MassUnitOfMeasure.Value = deviceInfo.MassUnitOfMeasure;

            CrateIndications(dto.Execution.Indications, indicationObserver);

            // Validation resumes on the captured context; only after it does the base Initialize
            // run, as the last step.
            await ValidateDataAsync().ConfigureAwait(true);

            await Initialize(cancellationToken).ConfigureAwait(false);
        }

        public void CrateIndications(IReadOnlyCollection<StaticEccentricityIndicationSummaryDto> indications, IIndicationObserver indicationObserver)
        {
            // All view models are built first and then published in one SetValue with a new
            // ObservableCollection. The previous collection is not cleared here;
            // RestartIndications calls ClearIndications first for that.
            var items = new Collection<StaticEccentricityTestIndicationViewModel>(
                indications.Select(x => CreateIndication(x, indicationObserver))
                .ToList());

            items.ForEach(x => AddNotifiables(x));

            Indications.SetValue(
                new ObservableCollection<StaticEccentricityTestIndicationViewModel>(items));
        }

        public void RestartIndications(IReadOnlyCollection<StaticEccentricityIndicationSummaryDto> indications, IIndicationObserver indicationObserver)
        {
            if (indications is null)
            {
                throw new ArgumentNullException(nameof(indications));
            }

            // Clearing must come first: it detaches observers and releases the old view models,
            // which replacing the collection alone would leave attached.
            ClearIndications();
            CrateIndications(indications, indicationObserver);
        }

        public StaticEccentricityTestIndicationViewModel CreateIndication(StaticEccentricityIndicationSummaryDto indicationDto,
            IIndicationObserver indicationObserver)
        {
            if (indicationDto is null) throw new ArgumentNullException(nameof(indicationDto));

            // The position number is formatted with the current culture to label the view model;
            // for example, position 3 becomes "3".
            var viewModel = _indicationViewModelFactory.CreateForStaticEccentricity(
                indicationDto,
                deviceInfo.MassUnitOfMeasure,
                ChangeableString.Create(indicationDto.Position.ToString(CultureInfo.CurrentCulture)),
                _validationTranslations);

            viewModel.AttachObserver(indicationObserver);

            return viewModel;
        }

        internal Result<Unit, IValidationState> SetData(
            IEnumerable<StaticEccentricityTestIndicationStateDto> statefullIndications,
            RangedNumeric tolerance,
            bool indicationsEnabled)
        {
            // The flag is applied with ValueChangeEvents.None instead of through the plain Value
            // setter.
            IndicationsEnabled.SetValue(indicationsEnabled, ValueChangeEvents.None);

            SetMpe(tolerance);

            var indications = Indications.Value;

            foreach (var indication in statefullIndications)
            {
                // Each state DTO is matched to an already built view model by Id, so every state
                // Id must belong to an indication created by CrateIndications.
                var viewModel = indications.FirstOrDefault(c => c.IndicationId == indication.Id);

                viewModel.SetData(indication);
            }
            // The returned result is always the pure state; this method reports no validation
            // failure of its own.
            var validationState = ValidationStateBuilder.Pure();

            return validationState;
        }

        public void ClearIndications()
        {
            foreach (var indication in Indications.Value)
            {
                // Each indication is detached and unregistered before Release hands it back to the
                // factory.
                indication.DetachObserver();
                RemoveNotifiables(indication);

                _indicationViewModelFactory.Release(indication);
            }

            // After this, IsValid reports false until CrateIndications sets a new collection.
            Indications.Value = null;
        }

        /// <summary>
        /// Restart does no work itself; the indications are rebuilt only through
        /// RestartIndications.
        /// </summary>
        public Task Restart(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                // Dispose(false) skips unregistering and only sets the flag; base.Dispose still
                // runs on every call, repeated ones included.
                if (disposing && Indications.Value != null)
                {
                    foreach (var indication in Indications.Value)
                    {
                        RemoveValidables(indication);
                        RemoveNotifiables(indication);
                    }
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        public void SetReadOnly(bool value)
        {
        }

        /// <summary>
        /// Save does no work and reports success.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        #endregion

        #region ViewModelProperties

        /// <summary>
        /// Starts as false and changes only through SetData.
        /// </summary>
        public ViewModelProperty<bool> IndicationsEnabled { get; } = new ViewModelProperty<bool>(false);

        /// <summary>
        /// Set by Initialize(dto, ...) and read by CreateIndication; it is null before that.
        /// </summary>
        private DeviceSettingsDto deviceInfo { get; set; }

        public ViewModelProperty<ObservableCollection<StaticEccentricityTestIndicationViewModel>> Indications { get; } =
            new ViewModelProperty<ObservableCollection<StaticEccentricityTestIndicationViewModel>>();

        /// <summary>
        /// Set by ItemFocusedCommand whenever an indication gains focus.
        /// </summary>
        public ViewModelProperty<StaticEccentricityTestIndicationViewModel> SelectedIndication { get; } =
            new ViewModelProperty<StaticEccentricityTestIndicationViewModel>();


        public ViewModelProperty<string> MassUnitOfMeasure { get; } = new ViewModelProperty<string>();

        /// <summary>
        /// Created in the constructor and filled through SetMpe, which SetData calls with the
        /// tolerance.
        /// </summary>
        public NumericViewModelPropertyEx<decimal> MPE { get; }

        #endregion

        #region Commands

        public ICommand ItemFocusedCommand { get; }
        #endregion
    }
}
