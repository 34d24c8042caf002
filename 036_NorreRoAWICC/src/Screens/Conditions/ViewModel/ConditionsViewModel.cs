/*
 * Drives the conditions step of a staged wizard. It owns three child screen elements (temperature,
 * sensitivity adjustment and photo eye) plus the belt speed and speed unit properties, loads them
 * all in Init, and writes them back through SaveAsync on Accept or when a certificate-suspended
 * event arrives. Data moves as a ConditionsDto: GetConditionsQuery fills the properties, and
 * CreateDto snapshots them again for the validator, the state manager and SetConditionsCommand.
 * ElementChanged, handled only after Init completes, revalidates the data, re-evaluates which
 * fields are editable and resets the spin steps. Turning ProceedToFinal on first asks for
 * confirmation and then prepares the final temperature; while it is on, SaveAsync saves only the
 * temperature.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using JetBrains.Annotations;
using MediatR;
using NorreRo.AWICC.Master.ViewModel;
using NorreRo.AWICC.Screens.FinalScreen;
using NorreRo.AWICC.Screens.FinalScreen.ViewModel;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.Extensions;
using NorreRo.CommonUi.Services.Dialogs;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Events;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetNonMeasurableSpeedUnits;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.Initialize;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.SetConditions;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Queries.GetConditions;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using ILogger = Castle.Core.Logging.ILogger;

namespace NorreRo.AWICC.Screens.Conditions.ViewModel
{
    /// <summary>
    /// Wizard screen view model that also serves as the final-screen decision view model through
    /// IFinalScreenDecisionViewModel, exposing ProceedToFinal for that choice.
    /// </summary>
    [PublicAPI]
    public class ConditionsViewModel : HubValidableStagedWizardViewModel, IFinalScreenDecisionViewModel
    {
        private readonly IScreenElementFactory _screenElementFactory;
        private readonly ConditionsTranslations _translations;
        private readonly FinalScreenDecisionTranslations _finalDecisionTranslations;
        private readonly IRequestCourier _requestCourier;
        private readonly IDataValidator<ConditionsDto> _dataValidator;
        private readonly IStateManager<ConditionsDto> _stateManager;
        private readonly IDialogService _dialogService;
        private readonly IApplicationEventSubscriptionManager _eventSubscriptionManager;
        private readonly IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// Guards Dispose so the handlers are detached and the elements released at most once, even
        /// if Dispose runs again.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Filled only in Init when the device setting ConfiguredSpeedNotInSpeedUnits is true and
        /// the units query succeeds; otherwise it stays null.
        /// </summary>
        public ReadOnlyCollection<string> NonMeasurableUnits { get; private set; }

        public TemperatureViewModel TemperatureViewModel { get; }

        public SensitivityAdjustingViewModel SensitivityAdjustmentViewModel { get; }

        public PhotoEyeViewModel PhotoEyeViewModel { get; }

        public NumericViewModelPropertyEx<decimal> InboundBeltSpeed { get; }

        public NumericViewModelPropertyEx<decimal> OutboundBeltSpeed { get; }

        public ViewModelProperty<string> SpeedUnitOfMeasure { get; } = new ViewModelProperty<string>();

        public ViewModelProperty<bool> IsBidirectionalDevice { get; } = new ViewModelProperty<bool>();

        public ViewModelProperty<bool> IsCheckweigher { get; } = new ViewModelProperty<bool>();

        /// <summary>
        /// Starts false. Its BeforeChange handler can veto a change, and while it is true SaveAsync
        /// skips the sensitivity, photo eye and conditions saves.
        /// </summary>
        public ViewModelProperty<bool> ProceedToFinal { get; } = new ViewModelProperty<bool>(false);

        public ViewModelPropertyEx<string> NonMeasurableSpeedUnit { get; }

        public ViewModelProperty<bool> ConfiguredSpeedNotInSpeedUnits { get; } = new ViewModelProperty<bool>();

        /// <summary>
        /// The base constructor runs before this body, so translations?.Title keeps a null
        /// translations from failing there; the ArgumentNullException for it is then thrown in the
        /// body.
        /// </summary>
        public ConditionsViewModel(
            ILogger logger,
            IScreenElementFactory screenElementFactory,
            IRequestCourier requestCourier,
            IDataValidator<ConditionsDto> dataValidator,
            IStateManager<ConditionsDto> stateManager,
            ConditionsTranslations translations,
            FinalScreenDecisionTranslations finalDecisionTranslations,
            IHeaderModel headerModel,
            IDialogService dialogService,
            IApplicationEventSubscriptionManager eventSubscriptionManager,
            IDeviceSettingsService deviceSettingsService) 
            : base(headerModel, logger, requestCourier, translations, translations?.Title)
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            _stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));

            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _finalDecisionTranslations = finalDecisionTranslations ?? throw new ArgumentNullException(nameof(finalDecisionTranslations));
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));

            // The child elements come from the factory by key. Dispose hands the temperature and
            // sensitivity elements back through ReleaseElement.
            TemperatureViewModel = _screenElementFactory.CreateElement< TemperatureViewModel>("CONDITIONS-TEMPERATURE");
            SensitivityAdjustmentViewModel = _screenElementFactory.CreateElement<SensitivityAdjustingViewModel>("CONDITIONS-SENSITIVITY-ADJUSTING");
            PhotoEyeViewModel = _screenElementFactory.CreateElement<PhotoEyeViewModel>("CONDITIONS-PHOTOEYE");

            InboundBeltSpeed = new NumericViewModelPropertyEx<decimal>(nameof(InboundBeltSpeed), translations);
            OutboundBeltSpeed = new NumericViewModelPropertyEx<decimal>(nameof(OutboundBeltSpeed), translations);
            NonMeasurableSpeedUnit = new ViewModelPropertyEx<string>(nameof(NonMeasurableSpeedUnit), translations);

            // Registers the same six objects that Dispose removes; only the temperature element is
            // also added as a notifiable.
            AddValidables(TemperatureViewModel, SensitivityAdjustmentViewModel,
                InboundBeltSpeed, OutboundBeltSpeed,
                PhotoEyeViewModel, NonMeasurableSpeedUnit);
            AddNotifiables(TemperatureViewModel);
        }

        /// <summary>
        /// Detaches everything Init and the constructor attached: the validables, the notifiable,
        /// both event handlers and the suspend subscription. base.Dispose is called on every call,
        /// including repeated ones.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    RemoveValidables(TemperatureViewModel, SensitivityAdjustmentViewModel,
                        InboundBeltSpeed, OutboundBeltSpeed, 
                        PhotoEyeViewModel, NonMeasurableSpeedUnit);
                    RemoveNotifiables(TemperatureViewModel);

                    ElementChanged -= ConditionsViewModel_ElementChanged;
                    ProceedToFinal.BeforeChange -= ProceedToFinal_BeforeChange;
                    _eventSubscriptionManager.Unsubscribe<AwiccCertificateSuspendedEvent>(this);
                    _screenElementFactory.ReleaseElement(TemperatureViewModel);
                    _screenElementFactory.ReleaseElement(SensitivityAdjustmentViewModel);
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Because this handler is async void, whoever raises BeforeChange sees only what is set on
        /// e before the first await. For that reason the blocking yes/no dialog and every
        /// CancelChange assignment come before the await below.
        /// </summary>
        private async void ProceedToFinal_BeforeChange(object sender,BeforeChangeEventArgs<bool> e)
        {
            try
            {
                if (!_dialogService.ShowYesNoDialog(
                    ChangeableString.Create(_finalDecisionTranslations, t => t.ProceedToFinalScreenTitle),
                    ChangeableString.Create(_finalDecisionTranslations, t => t.ProceedToFinalScreenDescription),
                    ChangeableString.Create(_finalDecisionTranslations, t => t.ProceedToFinalScreenYesDescription),
                    ChangeableString.Create(_finalDecisionTranslations, t => t.ProceedToFinalScreenNoDescription)))
                {
                    e.CancelChange = true;
                }
            }
            catch (DialogException)
            {
                // A dialog that fails to show counts as a refusal, so ProceedToFinal keeps its old
                // value.
                e.CancelChange = true;
            }

            if (e.CancelChange)
            {
                return;
            }

            // Runs only after the user confirms. It prepares the final temperature before the flag
            // actually changes.
            await EnsurePreFinalRequirementsMet(CancellationToken.None).ConfigureAwait(true);
        }

        /// <summary>
        /// Runs after each element change once Init has attached it. Validation and state
        /// evaluation both work on fresh CreateDto snapshots, and the steps are recomputed because
        /// the edited speed may have moved between whole and fractional values.
        /// </summary>
        private async void ConditionsViewModel_ElementChanged(object sender, ElementChangedEventArgs e)
        {
            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(false);
            await CalculateState(CreateDto()).ConfigureAwait(false);

            UpdateBeltSpeedStep(InboundBeltSpeed);
            UpdateBeltSpeedStep(OutboundBeltSpeed);
        }

        /// <summary>
        /// Loads the stage, the temperature, the stage's sensitivity adjustment, the photo eyes and the
        /// belt speeds (the stage's conditions created first); the change handlers are attached only after loading, so the loaded values are
        /// not validated again through them (the state is evaluated once, here).
        /// </summary>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            await base.Init(cancellationToken).ConfigureAwait(true);
            _eventSubscriptionManager.Subscribe<AwiccCertificateSuspendedEvent>(this, OnSuspend);
            // The flag is read before anything else is loaded because it decides whether the
            // non-measurable units are fetched just below.
            ConfiguredSpeedNotInSpeedUnits.Value = (await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(true)).ConfiguredSpeedNotInSpeedUnits;
            // The units offered when the device's speed is not in speed units, as the dynamic test load screen offers them.
            if (ConfiguredSpeedNotInSpeedUnits.Value)
                await _requestCourier.Send(new GetNonMeasurableSpeedUnitsQuery(), cancellationToken)
                    .Tap(units => NonMeasurableUnits = units.Select(unit => _translations.GetChangeable(unit.Name).Value).ToReadOnlyCollection())
                    .ConfigureAwait(true);
            // The current Stage is passed in before the sensitivity element is initialized.
            SensitivityAdjustmentViewModel.SetStage(Stage);
            await TemperatureViewModel.Initialize(cancellationToken).ConfigureAwait(true);
            await SensitivityAdjustmentViewModel.Initialize(cancellationToken).ConfigureAwait(true);
            await PhotoEyeViewModel.Initialize(cancellationToken).ConfigureAwait(true);
            // The stage's conditions are created the first time the screen opens; a stored record
            // is kept as it is.
            await _requestCourier.Send(new InitializeConditionsCommand(), cancellationToken).ConfigureAwait(true);
            // Loads the stored conditions into the properties only after
            // InitializeConditionsCommand, so a first opening finds a record to read.
            await RefreshData(cancellationToken).ConfigureAwait(true);
            await CalculateState(CreateDto()).ConfigureAwait(true);
            ElementChanged += ConditionsViewModel_ElementChanged;
            ProceedToFinal.BeforeChange += ProceedToFinal_BeforeChange;
        }

        /// <summary>
        /// The validator's result is pushed onto the three belt and unit properties, which show any
        /// errors themselves. The method reports true whatever the result is.
        /// </summary>
        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            Result<Unit, IValidationState> result = await _dataValidator.ValidateAsync(CreateDto(), cancellationToken).ConfigureAwait(true);
            InboundBeltSpeed.RegisterValidatedResult(result);
            OutboundBeltSpeed.RegisterValidatedResult(result);
            NonMeasurableSpeedUnit.RegisterValidatedResult(result);

            return true;
        }

        public async Task RefreshData(CancellationToken cancellationToken)
        {
            // Both Tap steps run only when the query succeeds. The first raises the DTO's messages
            // that are not of Error severity (for example warnings) as a notification, starting
            // from ValidationStateBuilder.Zero(); the second copies the values into the
            // properties.
            await _requestCourier.Send(new GetConditionsQuery(), cancellationToken)
                .Tap(dto => RegisterNotifiedResult(ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Zero(),
                    dto.Messages.Where(x => x.Severity != PRIRONOR.Certificates.DDD.Core.Application.Validation.ErrorSeverity.Error))))
                .Tap(MapDataFromDto)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Called by RefreshData. Assigning the Value properties does not reach
        /// ConditionsViewModel_ElementChanged during Init, because that handler is attached
        /// afterwards.
        /// </summary>
        public void MapDataFromDto(ConditionsDto conditionsDto)
        {
            if (conditionsDto == null)
            {
                throw new ArgumentNullException(nameof(conditionsDto));
            }

            InboundBeltSpeed.Value = conditionsDto.InboundBeltSpeed;
            OutboundBeltSpeed.Value = conditionsDto.OutboundBeltSpeed;

            SpeedUnitOfMeasure.Value = conditionsDto.SpeedUnitOfMeasure;
            IsBidirectionalDevice.Value = conditionsDto.IsBidirectionalDevice;
            IsCheckweigher.Value = conditionsDto.IsCheckweigher;
            NonMeasurableSpeedUnit.Value = conditionsDto.NonMeasurableSpeedUnit;

            // The spin steps follow the loaded values, so a stored 12.5 steps by 0.1 from the
            // start.
            UpdateBeltSpeedStep(InboundBeltSpeed);
            UpdateBeltSpeedStep(OutboundBeltSpeed);
        }

        /// <summary>
        /// Sets the up and down step of a belt speed spinner from its current value. A null value
        /// gives step 0; a whole number such as 12 leaves no remainder modulo 1 and gives step 1;
        /// 12.5 leaves 0.5 and gives step 0.1.
        /// </summary>
        private static void UpdateBeltSpeedStep(NumericViewModelPropertyEx<decimal> beltSpeedProperty)
        {
            decimal GetBeltSpeedStep(decimal? beltSpeed)
            {
                const decimal beltSpeedValuesDivisibilityRule = 1;
                if (!beltSpeed.HasValue)
                {
                    return 0;
                }

                if (beltSpeed % beltSpeedValuesDivisibilityRule == 0)
                {
                    return 1;
                }

                return 0.1m;
            }

            decimal increment = GetBeltSpeedStep(beltSpeedProperty.Value);
            beltSpeedProperty.Increment = increment;
            beltSpeedProperty.Decrement = increment;
        }

        /// <summary>
        /// The state manager returns the DTO with CurrentState filled in, and its flags switch the
        /// editing of both belt speeds and the non-measurable unit on or off. It is called once in
        /// Init and again after every element change.
        /// </summary>
        private async Task CalculateState(ConditionsDto dto)
        {
            ConditionsDto stateObject = await _stateManager.EvaluateObjectState(dto).ConfigureAwait(false);

            InboundBeltSpeed.IsEnabled = stateObject.CurrentState.IsInboundBeltSpeedEditable;
            OutboundBeltSpeed.IsEnabled = stateObject.CurrentState.IsOutboundBeltSpeedEditable;
            NonMeasurableSpeedUnit.IsEnabled = stateObject.CurrentState.IsNonMeasurableSpeedUnitEnabled;
        }

        private async Task EnsurePreFinalRequirementsMet(CancellationToken cancellationToken)
        {
            await TemperatureViewModel.InitializeFinalTemperature(cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Builds a new snapshot of the current property values each time, so validation, state
        /// evaluation and saving always see what is on screen at that moment.
        /// </summary>
        private ConditionsDto CreateDto()
        {
            return new ConditionsDto
            {
                InboundBeltSpeed = InboundBeltSpeed.Value,
                OutboundBeltSpeed = OutboundBeltSpeed.Value,
                SpeedUnitOfMeasure = SpeedUnitOfMeasure.Value,
                IsBidirectionalDevice = IsBidirectionalDevice.Value,
                IsCheckweigher = IsCheckweigher.Value,
                NonMeasurableSpeedUnit = NonMeasurableSpeedUnit.Value
            };
        }

        /// <summary>
        /// The save runs before any validity check, so data is stored even when an element is
        /// invalid. The step is accepted only if the temperature and sensitivity elements are valid
        /// and the save succeeded.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            Result<Unit, IValidationState> stateChangeResult = await SaveAsync(cancellationToken).ConfigureAwait(true);

            return TemperatureViewModel.IsValid && SensitivityAdjustmentViewModel.IsValid && stateChangeResult.IsSuccess;
        }

        /// <summary>
        /// Saves the current screen data when the certificate is suspended. The subscription is
        /// made in Init and removed in Dispose.
        /// </summary>
        private Task OnSuspend(AwiccCertificateSuspendedEvent e, CancellationToken cancellationToken)
        {
            return SaveAsync(cancellationToken);
        }

        /// <summary>
        /// The temperature is always saved. The other elements and the conditions command are
        /// skipped while ProceedToFinal is true, and conditions then keeps its default value. The
        /// flags of the saved elements choose Pure() or Zero() as the starting state, and Check
        /// then folds in the conditions command result.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> SaveAsync(CancellationToken cancellationToken)
        {
            bool temperature = await TemperatureViewModel.Save(cancellationToken).ConfigureAwait(true);
            bool sensitivityAdj = true;
            bool photoEye = true;
            Result<Unit, IValidationState> conditions = default;

            if (!ProceedToFinal.Value)
            {
                sensitivityAdj = await SensitivityAdjustmentViewModel.Save(cancellationToken).ConfigureAwait(true);
                photoEye = await PhotoEyeViewModel.Save(cancellationToken).ConfigureAwait(true);
                // The command carries a fresh CreateDto snapshot of the belt speeds, speed unit
                // and device flags.
                conditions = await _requestCourier.Send(new SetConditionsCommand(CreateDto()), cancellationToken).ConfigureAwait(false);
            }

            return (temperature && sensitivityAdj && photoEye ? ValidationStateBuilder.Pure() : ValidationStateBuilder.Zero())
                .Check(_ => conditions);
        }
    }
}
