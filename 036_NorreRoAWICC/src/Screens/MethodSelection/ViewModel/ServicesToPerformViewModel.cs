/*
 * Keeps a screen's set of selectable services (dynamic and static calibration, legal verification
 * and certification, MID, performance verification, preventive maintenance) as bound tick-box
 * properties and keeps them in step with the application layer through the mediator. Initialize
 * loads the saved selection into the properties, validates the calibration pair and only then
 * wires the handlers that react to user edits. Unticking performance verification or preventive
 * maintenance asks a lazily run existence query whether data for that service is already recorded.
 * If so, the user must confirm in a dialog, and a confirmed untick sets an abandon flag. Each
 * accepted change to those two ticks is sent at once as a SetAdditionalServices command, while
 * Save later acts only on the abandon flags.
 */
using CSharpFunctionalExtensions;
using Castle.Core.Logging;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetAdditionalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Commands.AbandonPerformanceVerification;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Queries.GetPerformanceVerificationExists;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Commands.AbandonPreventativeMaintenance;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Queries.GetPreventativeMaintenanceExists;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.CommonUi;
using NorreRo.Common.Application;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.AWICC.Screens.MethodSelection.ViewModel
{
    /// <summary>
    /// Allows for the selection of all available services to be performed.
    /// </summary>
    public class ServicesToPerformViewModel : HubValidableModel, IScreenElement, IInitializable
    {
        /// <summary>
        /// Used for every query and command; the lazy existence checks below also capture it.
        /// </summary>
        private readonly IRequestCourier _mediator;
        private readonly IDialogService _dialogService;
        private readonly IDataValidator<CalibrationServicesDto> _calibrationServicesValidator;
        private readonly CommonTranslations _commonTranslations;
        private readonly MethodSelectionTranslations _translations;
        private readonly MethodSelectionValidationsTranslations _validationsTranslations;
        /// <summary>
        /// Whether performance verification data is already recorded, queried at most once, on the
        /// first read of Value; a failed query counts as false.
        /// </summary>
        private readonly Lazy<Task<bool>> _performanceVerificationExists;
        /// <summary>
        /// Same as the field above, for preventive maintenance data.
        /// </summary>
        private readonly Lazy<Task<bool>> _preventiveMaintenanceExists;
        /// <summary>
        /// Set when performance verification ends up unticked while its data exists, and cleared
        /// when it is ticked again; Save reads it to decide whether to send the abandon command.
        /// </summary>
        private bool _abandonPerformanceVerification;
        /// <summary>
        /// Preventive maintenance counterpart of the flag above, read by Save in the same way.
        /// </summary>
        private bool _abandonPreventiveMaintenance;
        /// <summary>
        /// Guards Dispose so the handlers and validables are released only on the first call.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Dynamic Calibration.
        /// </summary>
        public ViewModelPropertyEx<bool> DynamicCalibration { get; }

        /// <summary>
        /// Static Calibration.
        /// </summary>
        public ViewModelPropertyEx<bool> StaticCalibration { get; }

        /// <summary>
        /// Performance Verification.
        /// </summary>
        public ViewModelPropertyEx<bool> PerformanceVerification { get; }

        /// <summary>
        /// Preventive Maintenance.
        /// </summary>
        public ViewModelPropertyEx<bool> PreventiveMaintenance { get; }

        /// <summary>
        /// Legal Verification.
        /// </summary>
        public ViewModelPropertyEx<bool> LegalVerification { get; }

        /// <summary>
        /// Legal Certification.
        /// </summary>
        public ViewModelPropertyEx<bool> LegalCertification { get; }

        /// <summary>
        /// MID.
        /// </summary>
        public ViewModelPropertyEx<bool> MID { get; }

        /// <summary>
        /// Allows for the selection of all available services to be performed.
        /// </summary>
        public ServicesToPerformViewModel(
            ILogger logger,
            IRequestCourier mediator,
            IDialogService dialogService,
            IDataValidator<CalibrationServicesDto> calibrationServicesValidator,
            CommonTranslations commonTranslations,
            MethodSelectionTranslations translations,
            MethodSelectionValidationsTranslations validationsTranslations)
            : base(logger, validationsTranslations, null)
        {
            // The mediator is stored without a null check, unlike the other dependencies.
            _mediator = mediator;
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _calibrationServicesValidator = calibrationServicesValidator ?? throw new ArgumentNullException(nameof(calibrationServicesValidator));
            _commonTranslations = commonTranslations ?? throw new ArgumentNullException(nameof(commonTranslations));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _validationsTranslations = validationsTranslations ?? throw new ArgumentNullException(nameof(validationsTranslations));
            DynamicCalibration = new ViewModelPropertyEx<bool>(nameof(DynamicCalibration), validationsTranslations, ViewModelPropertyOptions.UserEntered);
            StaticCalibration = new ViewModelPropertyEx<bool>(nameof(StaticCalibration), validationsTranslations, ViewModelPropertyOptions.UserEntered);
            PerformanceVerification = new ViewModelPropertyEx<bool>(nameof(PerformanceVerification), validationsTranslations, ViewModelPropertyOptions.UserEntered);
            PreventiveMaintenance = new ViewModelPropertyEx<bool>(nameof(PreventiveMaintenance), validationsTranslations, ViewModelPropertyOptions.UserEntered);
            LegalVerification = new ViewModelPropertyEx<bool>(nameof(LegalVerification), validationsTranslations, ViewModelPropertyOptions.UserEntered);
            LegalCertification = new ViewModelPropertyEx<bool>(nameof(LegalCertification), validationsTranslations, ViewModelPropertyOptions.UserEntered);
            MID = new ViewModelPropertyEx<bool>(nameof(MID), validationsTranslations, ViewModelPropertyOptions.UserEntered);
            // Finally maps the query result to a plain bool, so a failed query is treated the same
            // as "no data recorded" and never produces a confirmation dialog.
            _performanceVerificationExists = new Lazy<Task<bool>>(() => _mediator
                .Send(new GetPerformanceVerificationExistsQuery())
                .Finally(result => result.IsSuccess && result.Value));
            _preventiveMaintenanceExists = new Lazy<Task<bool>>(() => _mediator
                .Send(new GetPreventativeMaintenanceExistsQuery())
                .Finally(result => result.IsSuccess && result.Value));
            // MID is not added here, so validation through the base class covers the other six
            // properties only.
            AddValidables(
                DynamicCalibration,
                StaticCalibration,
                PerformanceVerification,
                PreventiveMaintenance,
                LegalVerification,
                LegalCertification);
        }

        /// <summary>
        /// Runs the initialization logic.
        /// </summary>
        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // A reload (the MID change runs Initialize again) first drops the handlers the last
            // run subscribed, so each stays subscribed once.
            PerformanceVerification.BeforeChange -= ConfirmPerformanceVerificationAbandoningHandler;
            // These removals also match the handlers subscribed by the previous run's final block,
            // so a second run does not leave a handler subscribed twice.
            PerformanceVerification.AfterChange -= AbandonPerformanceVerificationHandler;
            PerformanceVerification.AfterChange -= UpdateAdditionalServicesHandler;
            PreventiveMaintenance.BeforeChange -= ConfirmPreventiveMaintenanceAbandoningHandler;
            PreventiveMaintenance.AfterChange -= AbandonPreventiveMaintenanceHandler;
            PreventiveMaintenance.AfterChange -= UpdateAdditionalServicesHandler;
            // The abandon handlers are attached before the load so that the AfterChange raised by
            // loading these two values already sets the abandon flags from the saved state.
            PerformanceVerification.AfterChange += AbandonPerformanceVerificationHandler;
            PreventiveMaintenance.AfterChange += AbandonPreventiveMaintenanceHandler;
            // Loading happens while the confirmation and update handlers are detached, so filling
            // in saved values neither opens a dialog nor sends a SetAdditionalServices command
            // back.
            await _mediator
                .Send(new GetServicesToPerformQuery(), cancellationToken)
                .Finally(RegisterValidatedServicesToPerform)
                .ConfigureAwait(true);
            // Runs after the load so the validator sees the loaded calibration ticks rather than
            // defaults.
            await ValidateCalibrationServices(cancellationToken).ConfigureAwait(true);
            // From here on, only user edits reach these handlers: unticking asks for confirmation
            // and every accepted change is sent as an update.
            PerformanceVerification.BeforeChange += ConfirmPerformanceVerificationAbandoningHandler;
            PerformanceVerification.AfterChange += UpdateAdditionalServicesHandler;
            PreventiveMaintenance.BeforeChange += ConfirmPreventiveMaintenanceAbandoningHandler;
            PreventiveMaintenance.AfterChange += UpdateAdditionalServicesHandler;
        }

        /// <summary>
        /// An async void event handler; an exception thrown after the await cannot be caught by the
        /// code raising the event.
        /// </summary>
        private async void AbandonPerformanceVerificationHandler(object sender, AfterChangeEventArgs e)
        {
            var isEnabled = PerformanceVerification.Value;
            if (isEnabled)
            {
                _abandonPerformanceVerification = false;
                return;
            }
            // The first untick triggers the existence query; later calls reuse the same task.
            var shouldConfirm = await _performanceVerificationExists.Value.ConfigureAwait(true);
            // The value is read again because it may have been re-ticked while the query was
            // pending, in which case the flag must stay cleared.
            if (!shouldConfirm || PerformanceVerification.Value)
            {
                return;
            }
            _abandonPerformanceVerification = true;
        }

        /// <summary>
        /// Same flow as the performance verification handler, driven by the preventive maintenance
        /// existence query.
        /// </summary>
        private async void AbandonPreventiveMaintenanceHandler(object sender, AfterChangeEventArgs e)
        {
            var isEnabled = PreventiveMaintenance.Value;
            if (isEnabled)
            {
                _abandonPreventiveMaintenance = false;
                return;
            }
            var shouldConfirm = await _preventiveMaintenanceExists.Value.ConfigureAwait(true);
            // Re-read after the await for the same reason as in the performance verification
            // handler.
            if (!shouldConfirm || PreventiveMaintenance.Value)
            {
                return;
            }
            _abandonPreventiveMaintenance = true;
        }

        private void ConfirmPreventiveMaintenanceAbandoningHandler(
            object sender,
            BeforeChangeEventArgs<bool> e)
        {
            // The check short-circuits on NewValue, so the existence query runs only for
            // unticking. An untick made before the existence answer is known is held back and
            // made again once the answer is in.
            if (!e.NewValue && !_preventiveMaintenanceExists.Value.IsCompleted)
            {
                // Example: the query is still running and the user unticks. The change is
                // cancelled, the box stays ticked, and the helper below unticks it later, which
                // raises this handler again with a completed task.
                e.CancelChange = true;
                UntickWhenExistenceKnown(PreventiveMaintenance, _preventiveMaintenanceExists.Value);
                return;
            }
            // GetResult cannot block here: for an untick the earlier branch has already returned
            // unless the task is complete, and a tick short-circuits before the task is read.
            var noConfirmationRequired = e.NewValue || !_preventiveMaintenanceExists.Value.GetAwaiter().GetResult();
            if (noConfirmationRequired)
            {
                return;
            }
            // Reached only when unticking and data exists; if the user declines, the property
            // keeps its ticked value.
            var abandonConfirmed = ConfirmAbandonExistingServiceData(ChangeableString.Create(_translations, t => t.PreventiveMaintenance));
            if (!abandonConfirmed)
            {
                e.CancelChange = true;
            }
        }

        private void ConfirmPerformanceVerificationAbandoningHandler(
            object sender,
            BeforeChangeEventArgs<bool> e)
        {
            // The check short-circuits on NewValue, so the existence query runs only for
            // unticking. An untick made before the existence answer is known is held back and
            // made again once the answer is in.
            if (!e.NewValue && !_performanceVerificationExists.Value.IsCompleted)
            {
                // Same hold-back as for preventive maintenance: the tick stays set until the
                // helper replays the untick.
                e.CancelChange = true;
                UntickWhenExistenceKnown(PerformanceVerification, _performanceVerificationExists.Value);
                return;
            }
            // As in the preventive maintenance handler, the task is read only when it has
            // completed.
            var noConfirmationRequired = e.NewValue || !_performanceVerificationExists.Value.GetAwaiter().GetResult();
            if (noConfirmationRequired)
            {
                return;
            }
            // Declining the dialog cancels the change, so no AfterChange is raised and neither the
            // abandon flag nor the update command is affected.
            var abandonConfirmed = ConfirmAbandonExistingServiceData(ChangeableString.Create(_translations, t => t.PerformanceVerification));
            if (!abandonConfirmed)
            {
                e.CancelChange = true;
            }
        }

        /// <summary>
        /// Replays a held-back untick once the existence task finishes; setting Value raises
        /// BeforeChange again, and this time the confirmation dialog can decide.
        /// </summary>
        private async void UntickWhenExistenceKnown(ViewModelPropertyEx<bool> service, Task<bool> exists)
        {
            await exists.ConfigureAwait(true);
            // Runs even if the user re-ticked the box while waiting, so the untick is then applied
            // on top of the newer tick, still subject to confirmation.
            service.Value = false;
        }

        private async void UpdateAdditionalServicesHandler(object sender, AfterChangeEventArgs e)
        {
            // Sends both additional-service ticks together and writes the returned values and
            // validation state back with no change events, so the write-back does not trigger this
            // handler again.
            await SendAdditionalServicesUpdate().Finally(RegisterValidatedAdditionalServices).ConfigureAwait(true);
        }

        private bool ConfirmAbandonExistingServiceData(IChangeableString serviceName)
        {
            try
            {
                // The dialog returns true only for the Ok option and false for Cancel.
                return _dialogService.ShowDialog(serviceName, ChangeableString.Create(_validationsTranslations, t => t.ServiceDataAlreadyRecorded), new DialogOptionInfo<bool>(true, ChangeableString.Create(_commonTranslations, t => t.Ok), ChangeableString.Create(string.Empty)), new DialogOptionInfo<bool>(false, ChangeableString.Create(_commonTranslations, t => t.Cancel), ChangeableString.Create(string.Empty)));
            }
            catch
            {
                // Any failure while showing the dialog counts as a refusal, which cancels the
                // untick and keeps existing data.
                return false;
            }
        }

        #region Validation

        /// <summary>
        /// Used during load: copies each loaded value into its property along with the result's
        /// validation state.
        /// </summary>
        internal Result<ServicesToPerformDto, IValidationState> RegisterValidatedServicesToPerform(
            Result<ServicesToPerformDto, IValidationState> result)
        {
            DynamicCalibration.RegisterValidatedResult(result, services => services.CalibrationServices.DynamicCalibration, ValueChangeEvents.None);
            StaticCalibration.RegisterValidatedResult(result, services => services.CalibrationServices.StaticCalibration, ValueChangeEvents.None);
            LegalVerification.RegisterValidatedResult(result, services => services.LegalServices.LegalVerification, ValueChangeEvents.None);
            LegalCertification.RegisterValidatedResult(result, services => services.LegalServices.LegalCertification, ValueChangeEvents.None);
            MID.RegisterValidatedResult(result, services => services.MID, ValueChangeEvents.None);
            // Only these two raise AfterChange on load, which is what lets the abandon handlers
            // compute the flags from the saved values.
            PerformanceVerification.RegisterValidatedResult(result, services => services.AdditionalServices.PerformanceVerification, ValueChangeEvents.AfterChange);
            PreventiveMaintenance.RegisterValidatedResult(result, services => services.AdditionalServices.PreventiveMaintenance, ValueChangeEvents.AfterChange);
            return result;
        }

        /// <summary>
        /// Applies a value-less validation result to both calibration properties.
        /// </summary>
        internal Result<Unit, IValidationState> RegisterValidatedCalibrationServices(
            Result<Unit, IValidationState> result)
        {
            DynamicCalibration.RegisterValidatedResult(result);
            StaticCalibration.RegisterValidatedResult(result);
            return result;
        }

        /// <summary>
        /// The append form is what ValidateCalibrationServices uses on top of the state already
        /// registered by the load.
        /// </summary>
        internal Result<Unit, IValidationState> AppendValidatedCalibrationServices(
            Result<Unit, IValidationState> result)
        {
            DynamicCalibration.AppendValidatedResult(result);
            StaticCalibration.AppendValidatedResult(result);
            return result;
        }

        /// <summary>
        /// Copies legal service values from a DTO result; MID is not part of this DTO.
        /// </summary>
        internal Result<LegalServicesDto, IValidationState> RegisterValidatedLegalServices(
            Result<LegalServicesDto, IValidationState> result)
        {
            LegalVerification.RegisterValidatedResult(result, services => services.LegalVerification, ValueChangeEvents.None);
            LegalCertification.RegisterValidatedResult(result, services => services.LegalCertification, ValueChangeEvents.None);
            return result;
        }

        /// <summary>
        /// The value-less overload also covers MID, unlike the DTO overload above.
        /// </summary>
        internal Result<Unit, IValidationState> RegisterValidatedLegalServices(
            Result<Unit, IValidationState> result)
        {
            LegalVerification.RegisterValidatedResult(result);
            LegalCertification.RegisterValidatedResult(result);
            MID.RegisterValidatedResult(result);
            return result;
        }

        /// <summary>
        /// Append counterpart of the value-less legal overload, again including MID.
        /// </summary>
        internal Result<Unit, IValidationState> AppendValidatedLegalServices(
        Result<Unit, IValidationState> result)
        {
            LegalVerification.AppendValidatedResult(result);
            LegalCertification.AppendValidatedResult(result);
            MID.AppendValidatedResult(result);
            return result;
        }

        /// <summary>
        /// Writes back the values returned by the update command without raising change events.
        /// </summary>
        internal Result<AdditionalServicesDto, IValidationState> RegisterValidatedAdditionalServices(
            Result<AdditionalServicesDto, IValidationState> result)
        {
            PerformanceVerification.RegisterValidatedResult(result, services => services.PerformanceVerification, ValueChangeEvents.None);
            PreventiveMaintenance.RegisterValidatedResult(result, services => services.PreventiveMaintenance, ValueChangeEvents.None);
            return result;
        }

        private Task<Result<AdditionalServicesDto, IValidationState>> SendAdditionalServicesUpdate(
            CancellationToken cancellationToken = default)
        {
            // The command carries the current ticks, built when the command is created.
            return _mediator.Send(new SetAdditionalServicesCommand(GetAdditionalServicesDto()), cancellationToken);
        }

        #endregion

        #region DTO

        internal CalibrationServicesDto GetCalibrationServicesDto()
        {
            // The property objects are passed to the DTO constructors as they stand, in the order
            // dynamic then static.
            return new CalibrationServicesDto(DynamicCalibration, StaticCalibration);
        }

        internal LegalServicesDto GetLegalServicesDto()
        {
            return new LegalServicesDto(LegalVerification, LegalCertification);
        }

        internal AdditionalServicesDto GetAdditionalServicesDto()
        {
            return new AdditionalServicesDto(PerformanceVerification, PreventiveMaintenance);
        }

        internal ServicesToPerformDto GetServicesDto()
        {
            // Here MID is the only member read through Value; the three groups come from the
            // builders above.
            return new ServicesToPerformDto(){CalibrationServices = GetCalibrationServicesDto(), LegalServices = GetLegalServicesDto(), AdditionalServices = GetAdditionalServicesDto(), MID = MID.Value};
        }

        #endregion

        internal Task<Result<Unit, IValidationState>> ValidateCalibrationServices(
            CancellationToken cancellationToken = default)
        {
            var calibrationServices = GetCalibrationServicesDto();
            // Builds the DTO from the current ticks, so calling it after edits validates the
            // edited values.
            return _calibrationServicesValidator.ValidateAsync(calibrationServices, cancellationToken).Finally(AppendValidatedCalibrationServices);
        }

        /// <summary>
        /// Saves the current state of the services to perform.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>Returned value is a boolean indicating whether save was successful (true) or not (false).</returns>
        public async Task<bool> Save(CancellationToken cancellationToken)
        {
            // A flag that is not set yields an already-successful result, so Task.WhenAll always
            // waits on two tasks.
            var abandonPerformanceVerificationTask = _abandonPerformanceVerification
                ? _mediator.Send(new AbandonPerformanceVerificationCommand(), cancellationToken)
                : Task.FromResult(ValidationStateBuilder.Pure());
            var abandonPreventiveMaintenanceTask = _abandonPreventiveMaintenance
                ? _mediator.Send(new AbandonPreventativeMaintenanceCommand(), cancellationToken)
                : Task.FromResult(ValidationStateBuilder.Pure());
            // Both abandon commands run at the same time; a failure in one does not stop the
            // other.
            var result = await Task
                .WhenAll(abandonPerformanceVerificationTask, abandonPreventiveMaintenanceTask)
                .ConfigureAwait(false);
            // Succeeds only when both results succeed; when neither flag is set, this is true
            // without sending anything.
            return result.All(x => x.IsSuccess);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Detaches the six validables added in the constructor and the handlers
                    // Initialize may have attached; removing a handler that was never attached has
                    // no effect.
                    RemoveValidables(
                        DynamicCalibration,
                        StaticCalibration,
                        PerformanceVerification,
                        PreventiveMaintenance,
                        LegalVerification,
                        LegalCertification);
                    PerformanceVerification.BeforeChange -= ConfirmPerformanceVerificationAbandoningHandler;
                    PerformanceVerification.AfterChange -= AbandonPerformanceVerificationHandler;
                    PerformanceVerification.AfterChange -= UpdateAdditionalServicesHandler;
                    PreventiveMaintenance.BeforeChange -= ConfirmPreventiveMaintenanceAbandoningHandler;
                    PreventiveMaintenance.AfterChange -= AbandonPreventiveMaintenanceHandler;
                    PreventiveMaintenance.AfterChange -= UpdateAdditionalServicesHandler;
                }
                _disposed = true;
            }
            // Called on every Dispose, including repeated ones, so the base class handles its own
            // repeat guard.
            base.Dispose(disposing);
        }
    }
}
