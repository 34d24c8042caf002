/*
 * Drives a wizard step that edits a NAWI control instrument setup through three child view models:
 * device, weighing configuration and display mode. Init sends a command to create the setup from
 * spec data, queries the resulting setup, and hands each part to its child. It then registers the
 * children as validables and subscribes to their field change events. Every handler may first
 * clear dependent fields, then rebuilds a DTO from the children, validates it, pushes errors and
 * state back, and persists it only when validation succeeds. Accept confirms the change and falls
 * back to asking the user whether to discard, and Dispose detaches the same handlers Init
 * attached.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.Common.Domain;
using NorreRo.Engine;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentSetup;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.AddOrUpdateNAWISetup;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.ConfirmNAWISetupChange;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.GetSpecData;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Castle.Core.Logging;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument.Setup.ViewModel
{
    public class NAWIControlInstrumentSetupViewModel : HubValidableWizardViewModel
    {
        private readonly IScreenElementFactory _screenElementFactory;
        private readonly IRequestCourier _requestCourier;
        /// <summary>
        /// Validates the DTO assembled from the three children; its result drives both the error
        /// display and whether the setup is persisted.
        /// </summary>
        private readonly IValidatableStateManager<NAWIControlInstrumentSetupDto> _stateManager;
        /// <summary>
        /// Used only by DiscardChanges to ask the user a yes/no question.
        /// </summary>
        private readonly IDialogService _dialogService;

        /// <summary>
        /// Kept so the notification and dialog texts can be built from translation selectors.
        /// </summary>
        private NAWIControlInstrumentSetupTranslations _translations;

        public NAWIControlInstrumentDeviceSetupViewModel DeviceSetup { get; }
        public NAWIControlInstrumentWeighingSetupViewModel WeighingConfigurationSetup { get; }
        public NAWIControlInstrumentDisplayModeSetupViewModel DisplayModeSetup { get; }
        /// <summary>
        /// Taken from the query result in Init and copied into every DTO that CreateDto builds,
        /// because no child view model holds it.
        /// </summary>
        public bool IsCalibrated { get; private set; }

        /// <summary>
        /// Ensures the event handlers are detached only once, even if Dispose runs again.
        /// </summary>
        private bool _isDisposed;

        public NAWIControlInstrumentSetupViewModel(
            ILogger logger,
            NAWIControlInstrumentSetupTranslations translations,
            IRequestCourier courier,
            IDialogService dialogService,
            IScreenElementFactory screenElementFactory,
            IValidatableStateManager<NAWIControlInstrumentSetupDto> stateManager)
                : base(logger, translations)
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _requestCourier = courier ?? throw new ArgumentNullException(nameof(courier));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            // The children exist from construction on, but they hold no data until Init passes
            // them their part of the queried DTO.
            DeviceSetup = screenElementFactory.CreateElement<NAWIControlInstrumentDeviceSetupViewModel>("NAWI-CONTROL-INSTRUMENT-DEVICE-SETUP");
            WeighingConfigurationSetup = screenElementFactory.CreateElement<NAWIControlInstrumentWeighingSetupViewModel>("NAWI-CONTROL-INSTRUMENT-WWIGHING-SETUP");
            DisplayModeSetup = screenElementFactory.CreateElement<NAWIControlInstrumentDisplayModeSetupViewModel>("NAWI-CONTROL-INSTRUMENT-DISPLAY-MODE-SETUP");
        }

        /// <summary>
        /// Pushes the same whole DTO to every child, so each one picks out the part it shows.
        /// </summary>
        public void SetState(NAWIControlInstrumentSetupDto dto)
        {
            DisplayModeSetup.SetState(dto);
            WeighingConfigurationSetup.SetState(dto);
            DeviceSetup.SetState(dto);
        }

        /// <summary>
        /// Existing manual notifications are removed first, so an error from an earlier validation
        /// does not stay on screen after it has been corrected.
        /// </summary>
        public void SetValidationErrors(Result<Unit, IValidationState> result)
        {
            foreach (var notification in Notifications)
                RemoveManualNotification(notification);

            DeviceSetup.SetValidationErrors(result);
            WeighingConfigurationSetup.SetValidationErrors(result);
            DisplayModeSetup.SetValidationErrors(result);

            // Each child gets the full result, but this one cross-range error also gets a
            // screen-level notification, because it relates NAWI and AWI values at the same time.
            if (result.IsFailure)
            {
                var ed = result.Error.ToErrors().FirstOrDefault(d =>
                    d.ErrorCode == PRIRONOR.Certificates.AWICC.Domain.Context.NAWISetup.ValidationErrors.NAWISetupValidationErrors.NAWIResolutionFinerThanAWIResolutionErrorCode);

                if (ed != null)
                {
                    // Values are looked up by property name among the string attributes; a missing
                    // attribute yields null, which string.Format renders as empty text.
                    var attributes = ed.Attributes.OfType<PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages.ValidationErrorAttribute<string>>();
                    var awiRangeNumber = attributes.FirstOrDefault(d => d.PropertyName == PRIRONOR.Certificates.AWICC.Domain.Context.NAWISetup.ValidationErrors.NAWISetupValidationErrors.AWIRangeNumber)?.Value;
                    var awiResolution = attributes.FirstOrDefault(d => d.PropertyName == PRIRONOR.Certificates.AWICC.Domain.Context.NAWISetup.ValidationErrors.NAWISetupValidationErrors.AWIResolution)?.Value;
                    var nawiRangeNumber = attributes.FirstOrDefault(d => d.PropertyName == PRIRONOR.Certificates.AWICC.Domain.Context.NAWISetup.ValidationErrors.NAWISetupValidationErrors.NAWIRangeNumber)?.Value;
                    var nawiResolution = attributes.FirstOrDefault(d => d.PropertyName == PRIRONOR.Certificates.AWICC.Domain.Context.NAWISetup.ValidationErrors.NAWISetupValidationErrors.NAWIResolution)?.Value;
                    var articleId = attributes.FirstOrDefault(d => d.PropertyName == PRIRONOR.Certificates.AWICC.Domain.Context.NAWISetup.ValidationErrors.NAWISetupValidationErrors.ArticleId)?.Value;

                    // Format arguments go in the order NAWI range number, NAWI resolution, AWI
                    // range number, AWI resolution, article id, so the translated text must use
                    // placeholders {0} to {4} in that order.
                    var message = ChangeableString.Create(_translations,
                        x => string.Format(CultureInfo.CurrentCulture, x.NAWIResolutionFinerThanAWIResolutionError, nawiRangeNumber, nawiResolution, awiRangeNumber, awiResolution, articleId));

                    AddManualNotification(message, NotificationSeverity.Error);
                }
            }
        }

        /// <summary>
        /// Sends the confirm command with false; on success the step is accepted only if the
        /// current state is valid, and on failure the returned validation state goes to
        /// DiscardChanges, which asks the user.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            return await _requestCourier
                .Send(new ConfirmNAWISetupChangeCommand(false), cancellationToken)
                .Match(c => Task.FromResult(IsValid), c => DiscardChanges(c, cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// The create command is awaited before the query, so the query reads a setup that has
        /// already been built from spec data; the create command's own result is not inspected.
        /// </summary>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            await _requestCourier.Send(new CreateNAWISetupFromSpecDataCommand(), cancellationToken).ConfigureAwait(false);
            // The Tap steps run only when the query succeeds, so on failure the children stay
            // uninitialized; dto?. keeps a null DTO from throwing and passes null to each child
            // instead.
            await _requestCourier.Send(new GetNAWIControlInstrumentSetupQuery(), cancellationToken)
                .Tap(dto => IsCalibrated = dto.IsCalibrated)
                .Tap(dto => DeviceSetup.Init(dto?.Device, cancellationToken))
                .Tap(dto => WeighingConfigurationSetup.Init(dto?.WeighingConfiguration, cancellationToken))
                .Tap(dto => DisplayModeSetup.Init(dto?.DisplayMode, cancellationToken))
                .ConfigureAwait(false);

            // Children are registered as validables only after they have been loaded.
            AddValidables(DeviceSetup, WeighingConfigurationSetup, DisplayModeSetup);

            // Handlers are attached after the children's Init, so change events raised while the
            // children load do not reach them.
            DisplayModeSetup.DisplayMode.AfterValueChange += DisplayMode_AfterValueChange;
            DisplayModeSetup.HighResolution.AfterValueChange += HighResolution_AfterValueChange;
            DisplayModeSetup.HighResolutionByRange.AfterValueChange += HighResolutionByRange_AfterValueChange;
            WeighingConfigurationSetup.InstrumentType.AfterValueChange += SelectedInstrumentType_AfterValueChange;
            WeighingConfigurationSetup.RangeCount.AfterValueChange += SelectedRangeCount_AfterValueChange;
            WeighingConfigurationSetup.UnitOfMeasure.AfterChange += UnitOfMeasure_AfterChange;

            DeviceSetup.SerialNumber.AfterValueChange += DeviceSetupStringChanged;
            DeviceSetup.Model.AfterValueChange += DeviceSetupStringChanged;
            DeviceSetup.Manufacturer.AfterValueChange += DeviceSetupStringChanged;
            DeviceSetup.TerminalManufacturer.AfterValueChange += DeviceSetupStringChanged;
            DeviceSetup.TerminalModel.AfterValueChange += DeviceSetupStringChanged;

            // Only the ranges that exist at this point get handlers, and Dispose walks Ranges
            // again to detach them.
            foreach (var range in WeighingConfigurationSetup.Ranges)
            {
                range.Capacity.AfterValueChange += AfterRangePropertyChanged;
                range.D.AfterValueChange += AfterRangePropertyChanged;
                range.E.AfterValueChange += AfterRangePropertyChanged;
                range.HighResolutionValue.AfterValueChange += AfterRangePropertyChanged;
            }

            // Validates the freshly loaded state, shows its errors, and saves it right away if it
            // is valid.
            await ValidateSetStateAndTryUpdate().ConfigureAwait(false);
        }

        /// <summary>
        /// Before revalidating, every range the weighing setup reports as unavailable is cleared,
        /// so stale values in those ranges do not end up in the DTO.
        /// </summary>
        private async void AfterRangePropertyChanged(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            var unavailableRanges = WeighingConfigurationSetup.GetUnavailableRanges();

            foreach (var range in unavailableRanges)
            {
                ClearRange(range);
            }

            await ValidateSetStateAndTryUpdate().ConfigureAwait(false);
        }

        /// <summary>
        /// Turning per-range high resolution off nulls each range's high-resolution value before
        /// validation, so those values are not carried forward.
        /// </summary>
        private async void HighResolutionByRange_AfterValueChange(object sender, AfterValueChangeEventArgs<bool> e)
        {
            if (!DisplayModeSetup.HighResolutionByRange.Value)
            {
                foreach (var range in WeighingConfigurationSetup.Ranges)
                {
                    range.HighResolutionValue.SetValue(null);
                }
            }

            await ValidateSetStateAndTryUpdate().ConfigureAwait(false);
        }

        /// <summary>
        /// Needs no cleanup of other fields, so it only revalidates and saves if valid; the next
        /// four handlers do the same.
        /// </summary>
        private async void HighResolution_AfterValueChange(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            await ValidateSetStateAndTryUpdate().ConfigureAwait(false);
        }

        private async void UnitOfMeasure_AfterChange(object sender, AfterChangeEventArgs e)
        {
            await ValidateSetStateAndTryUpdate().ConfigureAwait(false);
        }

        private async void DeviceSetupStringChanged(object sender, AfterValueChangeEventArgs<string> e)
        {
            await ValidateSetStateAndTryUpdate().ConfigureAwait(false);
        }

        private async void SelectedRangeCount_AfterValueChange(object sender, AfterValueChangeEventArgs<int?> e)
        {
            await ValidateSetStateAndTryUpdate().ConfigureAwait(false);
        }

        /// <summary>
        /// Choosing the single-range type resets the range count to null, and then every range
        /// reported unavailable is cleared before revalidating.
        /// </summary>
        private async void SelectedInstrumentType_AfterValueChange(object sender, AfterValueChangeEventArgs<ChangeableOptionItem<string>> e)
        {
            if ((string)WeighingConfigurationSetup.InstrumentType.Value == InstrumentType.SingleRange.Name)
            {
                WeighingConfigurationSetup.RangeCount.SetValue(null);
            }

            var unavailableRanges = WeighingConfigurationSetup.GetUnavailableRanges();

            foreach (var range in unavailableRanges)
            {
                ClearRange(range);
            }

            await ValidateSetStateAndTryUpdate().ConfigureAwait(false);
        }

        /// <summary>
        /// Switching to Normal display mode clears all high-resolution settings: the by-range flag
        /// becomes false, and the global value and every range's value become null.
        /// </summary>
        private async void DisplayMode_AfterValueChange(object sender, AfterValueChangeEventArgs<PRIRONOR.Certificates.Shared.Domain.Device.DeviceDisplayMode> e)
        {
            if (DisplayModeSetup.DisplayMode.Value.ToString() == DeviceDisplayMode.Normal.Name)
            {
                DisplayModeSetup.HighResolutionByRange.SetValue(false);
                DisplayModeSetup.HighResolution.SetValue(null);

                foreach (var range in WeighingConfigurationSetup.Ranges)
                {
                    range.HighResolutionValue.SetValue(null);
                }
            }

            await ValidateSetStateAndTryUpdate().ConfigureAwait(false);
        }

        /// <summary>
        /// Builds a fresh snapshot from the children's current values plus IsCalibrated on every
        /// call.
        /// </summary>
        private NAWIControlInstrumentSetupDto CreateDto() => new NAWIControlInstrumentSetupDto
        {
            IsCalibrated = IsCalibrated,
            Device = DeviceSetup.CreateDto(),
            DisplayMode = DisplayModeSetup.CreateDto(),
            WeighingConfiguration = WeighingConfigurationSetup.CreateDto()
        };

        /// <summary>
        /// The event handlers call this without a token, so the default token makes those runs
        /// non-cancellable. Errors are applied before state, and the setup is saved only on
        /// success. For example, if an edit makes the NAWI resolution finer than the AWI
        /// resolution, the error notification appears and no AddOrUpdate command is sent, so the
        /// last saved setup stays as it was.
        /// </summary>
        private async Task ValidateSetStateAndTryUpdate(CancellationToken cancellationToken = default)
        {
            var dto = CreateDto();
            var result = await _stateManager.ValidateWithObjectStateEvaluation(dto, cancellationToken).ConfigureAwait(false);
            SetValidationErrors(result);
            SetState(dto);

            if (result.IsSuccess)
                await _requestCourier.Send(new AddOrUpdateNAWISetupCommand(dto), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The validation state argument is not read. If the user answers yes, the confirm command
        /// is sent with true, and acceptance depends on that command succeeding and IsValid
        /// holding. If the user answers no, the step is not accepted.
        /// </summary>
        private async Task<bool> DiscardChanges(IValidationState c, CancellationToken cancellationToken)
        {
            var shouldDiscard = _dialogService.ShowYesNoDialog(
                ChangeableString.Create(_translations.SetupConfiguration),
                ChangeableString.Create(_translations, t => t.SetupConfigurationChanged),
                ChangeableString.Create(string.Empty), ChangeableString.Create(string.Empty));

            if (shouldDiscard)
                return await _requestCourier.Send(new ConfirmNAWISetupChangeCommand(true), cancellationToken)
                    .Match(_ => IsValid, _ => false).ConfigureAwait(false);

            return false;
        }

        /// <summary>
        /// Nulls all four values of a range so that it adds nothing to the DTO.
        /// </summary>
        private static void ClearRange(NAWIControlInstrumentRangeDefinitionViewModel range)
        {
            range.Capacity.SetValue(null);
            range.HighResolutionValue.SetValue(null);
            range.D.SetValue(null);
            range.E.SetValue(null);
        }

        /// <summary>
        /// Detaches every handler Init attached, which lets the children's events stop referring to
        /// this instance; base.Dispose is still called on every invocation, including repeated
        /// ones.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    DisplayModeSetup.DisplayMode.AfterValueChange -= DisplayMode_AfterValueChange;
                    DisplayModeSetup.HighResolution.AfterValueChange -= HighResolution_AfterValueChange;
                    DisplayModeSetup.HighResolutionByRange.AfterValueChange -= HighResolutionByRange_AfterValueChange;
                    WeighingConfigurationSetup.InstrumentType.AfterValueChange -= SelectedInstrumentType_AfterValueChange;
                    WeighingConfigurationSetup.RangeCount.AfterValueChange -= SelectedRangeCount_AfterValueChange;
                    WeighingConfigurationSetup.UnitOfMeasure.AfterChange -= UnitOfMeasure_AfterChange;
                    DeviceSetup.SerialNumber.AfterValueChange -= DeviceSetupStringChanged;
                    DeviceSetup.Model.AfterValueChange -= DeviceSetupStringChanged;
                    DeviceSetup.Manufacturer.AfterValueChange -= DeviceSetupStringChanged;
                    DeviceSetup.TerminalManufacturer.AfterValueChange -= DeviceSetupStringChanged;
                    DeviceSetup.TerminalModel.AfterValueChange -= DeviceSetupStringChanged;

                    foreach (var range in WeighingConfigurationSetup.Ranges)
                    {
                        range.Capacity.AfterValueChange -= AfterRangePropertyChanged;
                        range.D.AfterValueChange -= AfterRangePropertyChanged;
                        range.E.AfterValueChange -= AfterRangePropertyChanged;
                        range.HighResolutionValue.AfterValueChange -= AfterRangePropertyChanged;
                    }
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
