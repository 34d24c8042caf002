/*
 * Keeps one indication of a static repeatability test in step with the application layer. Each
 * edit, confirmation, revert and range switch goes through the request courier as a command keyed
 * by the test progress state, the range number and the indication id. Each command result is fed
 * back into the Indication property's notified or validated result. An attached observer is told
 * when the indication changes or when the selected position should move. SetData refreshes the
 * whole view model from a state DTO after the application state changes.
 */
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.AWICC.Screens.CommonElements.Indications;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.Core.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.ConfirmPreviousIndications;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.RevertIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetIndicationValue;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetNextIndicationRange;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetPreviousIndicationRange;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.State.Indications;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AwiccMessages = PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages.GeneralErrors;
using PRIRONOR.Certificates.Shared.Enums;
using TestResult = PRIRONOR.Certificates.Shared.Enums.TestResult;

namespace NorreRo.AWICC.Screens.StaticTests.Repeatability.ViewModel
{
    public class
        StaticRepeatabilityIndicationViewModel : IndicationViewModel, NorreRo.AWICC.Master.Interfaces.IIndicationObservable
    {
        /// <summary>
        /// Range number sent with every command; it is set only in the constructor.
        /// </summary>
        private int _rangeNo;
        private IRequestCourier _courier;
        private bool _isDisposed;
        /// <summary>
        /// Built in the constructor from the base class State's stage, lane number and conveyor
        /// number, then reused as the test key of every command.
        /// </summary>
        private readonly StaticTestProgressStateDto _testId;
        /// <summary>
        /// Holds at most one observer, and it may be null; every notification checks for null
        /// first, so with nothing attached nothing is notified.
        /// </summary>
        private IIndicationObserver _indicationObserver;
        private readonly IAuditabilityDialogFactory _auditabilityDialogFactory;
        private readonly IVisualizationService _visualizationService;

        public override AwiccTestType AwiccTestType => AwiccTestType.Static;


        /// <summary>
        /// Starts as true and changes only when SetData copies the DTO's IsEnabled flag.
        /// </summary>
        public ViewModelProperty<bool> IsEnabled { get; } = new ViewModelProperty<bool>(true);

        /// <summary>
        /// The base constructor runs with dto?.Value before the null checks here, so a null dto
        /// reaches the base class and then throws ArgumentNullException in this body.
        /// </summary>
        public StaticRepeatabilityIndicationViewModel(
            StaticRepeatabilityIndicationSummaryDto dto,
            int rangeNo,
            string unitOfMeasure,
            IChangeableString label,
            Translation translations,
            ILogger logger,
            IRequestCourier mediator,
            IWorkflowStateHook workflowStateHook, IVisualizationService visualizationService, IAuditabilityDialogFactory auditabilityDialogFactory)
            : base(dto?.Value, dto?.State, unitOfMeasure, label, translations, logger, mediator, workflowStateHook)
        {
            _rangeNo = rangeNo;
            _auditabilityDialogFactory = auditabilityDialogFactory ??
                                         throw new ArgumentNullException(nameof(auditabilityDialogFactory));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            _courier = mediator ?? throw new ArgumentNullException(nameof(mediator));

            // Replaces the instance created by the property initializer with one that also takes
            // the translations; the same happens for Error below.
            Result = new ViewModelPropertyEx<TestResult>("Result", translations);
            Result.Value = dto.Result;

            Error = new NumericViewModelPropertyEx<decimal>(nameof(Error), translations);
            Error.Value = dto.ErrorFromLoad;

            CanDecreaseRange = dto.Indication.State.RangeSwitchState.CanUsePreviousRangeReadability;
            CanIncreaseRange = dto.Indication.State.RangeSwitchState.CanUseNextRangeReadability;

            // Registers Indication as a validable; Dispose removes it again.
            AddValidables(Indication);

            _testId = new StaticTestProgressStateDto(State.TestId.Stage, State.TestId.LaneNumber,
                State.TestId.ConveyorNumber);

            // Subscribed last, after the command key and initial values are set; Dispose
            // unsubscribes this handler.
            Indication.AfterValueChange += Indication_AfterValueChangeAsync;
        }

        public ViewModelProperty<decimal?> Error { get; } = new ViewModelProperty<decimal?>();

        public ViewModelProperty<TestResult> Result { get; } = new ViewModelProperty<TestResult>();

        /// <summary>
        /// Runs on each value change and sends the new value as a set-value command, with a null
        /// value sent as 0. Finally runs RegisterValidateResult whether the command succeeds or
        /// fails. Being async void, the caller does not wait for the command to finish.
        /// </summary>
        private async void Indication_AfterValueChangeAsync(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            await _courier
                .Send(new SetStaticRepeatabilityTestIndicationValueCommand(_testId, _rangeNo, IndicationId, e.Value.GetValueOrDefault()))
                .Finally(c => RegisterValidateResult(c, e.Value.GetValueOrDefault()))
                .ConfigureAwait(false);
        }

        private Result<Unit, IValidationState> RegisterValidateResult(Result<Unit, IValidationState> result,
            decimal value)
        {
            // Errors below the validation severity (info, warnings) become the notified result.
            // Errors of the validation severity become the validated result, so each kind of
            // error is shown through its own channel.
            var notifiedError = result.IsSuccess
                ? null
                : result.Error.ToErrors().Where(x => x.Severity <= ErrorSeverity.Warning);
            // On success notifiedError is null, so the builder gets no errors from the result. An
            // error that is neither at or below Warning nor exactly Validation reaches neither
            // channel.
            Indication.RegisterNotifiedResult(
                ValidationStateBuilder.Pure().AppendErrors(notifiedError));

            var validatedError = result.IsSuccess
                ? null
                : result.Error.ToErrors().Where(x => x.Severity == ErrorSeverity.Validation);
            var validated = ValidationStateBuilder.Pure().AppendErrors(validatedError);
            // The value passed in is handed back through the delegate, so the validated result is
            // tied to the value that was sent.
            Indication.RegisterValidatedResult(validated, _ => value);

            return validated;
        }

        /// <summary>
        /// A second call replaces the earlier observer rather than adding another one.
        /// </summary>
        public void AttachObserver(IIndicationObserver indicationObserver)
        {
            if (indicationObserver == null)
            {
                throw new ArgumentNullException(nameof(indicationObserver));
            }

            _indicationObserver = indicationObserver;
        }

        /// <summary>
        /// Tap runs only when the command succeeds, so the observer is asked to move the selection
        /// only after the earlier indications are confirmed.
        /// </summary>
        protected override async Task ConfirmPreviousIndications(CancellationToken cancellationToken)
        {
            await _courier
                .Send(new ConfirmPreviousStaticRepeatabilityIndicationCommand(_testId, _rangeNo, IndicationId),
                    cancellationToken)
                .Tap(c => NotifySelectedInficationChanged(cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Passes the current Position, which SetData keeps up to date.
        /// </summary>
        private async Task NotifySelectedInficationChanged(CancellationToken cancellationToken)
        {
            if (_indicationObserver != null)
            {
                await _indicationObserver.SelectedPositionChanged(Position, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Clears the observer; later notifications find null and do nothing.
        /// </summary>
        public void DetachObserver()
        {
            _indicationObserver = null;
        }

        /// <summary>
        /// Sends a confirm command. If the failure carries the reason-required error code, an
        /// auditability dialog is shown. If the user accepts it, the confirm is resent once with
        /// the selected reason as text. If the user cancels, the value is reverted instead. If the
        /// retry fails again with the same code, no second dialog opens and that failure is
        /// registered.
        /// </summary>
        protected override async Task Confirm(decimal? value)
        {
            Result<Unit, IValidationState>? retried = null;
            var reverted = false;
            // In the Finally step, reverted short-circuits the || because the revert already
            // registered its own result. Otherwise the retried result is registered if the dialog
            // was accepted, else the first result. Example: first send fails with reason required,
            // the user picks a reason, the retry succeeds, and the retry's success is what gets
            // registered.
            await SendConfirmValueCommand(value)
                .TapErrorIf(c =>
                    c.ToErrors().Any(d => d.ErrorCode == AwiccMessages.ReasonRequired().ErrorCode), async x =>
                {
                    var auditVM = _auditabilityDialogFactory.Create();
                    if (_visualizationService.ShowModalWorkspace(auditVM))
                    {
                        retried = await SendConfirmValueCommand(value, auditVM.SelectedReason.Value.Reason.ToString())
                            .ConfigureAwait(false);
                    }
                    else
                    {
                        await SendRevertValueCommand().ConfigureAwait(false);
                        reverted = true;
                    }

                    // Released in both branches, after the retry or revert has finished.
                    _auditabilityDialogFactory.Release(auditVM);
                })
                .Finally(result => reverted || Indication.RegisterValidatedResult(retried ?? result))
                .ConfigureAwait(false);
            // Runs after every confirm, whether it succeeded, failed, was retried or was reverted.
            await NotifyObserver().ConfigureAwait(false);
        }

        /// <summary>
        /// A null value is sent as 0, and reason stays null unless the audit dialog supplied one.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> SendConfirmValueCommand(decimal? value, string reason = null)
        {
            return await _courier
                .Send(new ConfirmStaticRepeatabilityTestIndicationCommand(_testId, _rangeNo, IndicationId,
                    value.GetValueOrDefault(), reason))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Registers the revert's own result, success or failure, as the validated result.
        /// </summary>
        private async Task SendRevertValueCommand()
        {
            await _courier
                .Send(new RevertStaticRepeatabilityIndicationCommand(_testId, _rangeNo, IndicationId)).Finally(result =>
                    Indication.RegisterValidatedResult(result)).ConfigureAwait(false);
        }

        /// <summary>
        /// The observer is notified only on success; a failed range switch is not registered on
        /// Indication here. DecreaseRange works the same way with the previous-range command.
        /// </summary>
        protected override async Task IncreaseRange()
        {
            await _courier
                .Send(new SetNextStaticRepeatabilityIndicationRangeCommand(_testId, _rangeNo, IndicationId))
                .Tap(NotifyObserver)
                .ConfigureAwait(false);
        }

        protected override async Task DecreaseRange()
        {
            await _courier
                .Send(new SetPreviousStaticRepeatabilityIndicationRangeCommand(_testId, _rangeNo, IndicationId))
                .Tap(NotifyObserver)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Copies confirmation, range-switch flags, value, step sizes, format, enabled flag, id,
        /// position, error and result from the state DTO. The DTO must carry a non-null Indication
        /// with State and Value, since these are read without checks.
        /// </summary>
        public void SetData(StaticRepeatabilityTestIndicationStateDto indication)
        {
            if (indication == null)
            {
                throw new ArgumentNullException(nameof(indication));
            }

            IsConfirmed.SetValue(indication.Indication.State.ConfirmationState.Confirmed);
            ConfirmTimestamp = indication.Indication.State.ConfirmationState.Timestamp;
            CanDecreaseRange = indication.Indication.State.RangeSwitchState.CanUsePreviousRangeReadability;
            CanIncreaseRange = indication.Indication.State.RangeSwitchState.CanUseNextRangeReadability;
            NumericIndication = indication.Indication.Value.Value;
            Indication.SetValue(indication.Indication.Value.Value);
            // A missing increment or decrement step becomes 0.
            Indication.Increment = indication.Indication.Value.Value.IncrementDeltaStep.GetValueOrDefault();
            Indication.Decrement = indication.Indication.Value.Value.DecrementDeltaStep.GetValueOrDefault();
            Indication.FormatString = indication.Indication.Value.Value.Format;
            IsEnabled.SetValue(indication.IsEnabled);
            IndicationId = indication.Indication.Value.Id;
            Position = indication.Indication.Value.Position;
            Error.Value = indication.ErrorFromLoad;
            Result.Value = indication.Result;
        }

        /// <summary>
        /// The _isDisposed flag makes the unsubscribe run at most once, while base.Dispose is still
        /// called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(Indication);
                    Indication.AfterValueChange -= Indication_AfterValueChangeAsync;
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Passes this view model itself, so the observer can read the current values straight from
        /// it.
        /// </summary>
        private async Task NotifyObserver()
        {
            if (_indicationObserver != null)
            {
                await _indicationObserver.IndicationChanged(this).ConfigureAwait(false);
            }
        }
    }
}
