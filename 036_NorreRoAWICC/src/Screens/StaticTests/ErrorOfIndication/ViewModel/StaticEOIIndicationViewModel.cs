/*
 * Holds one indication row of a static error-of-indication test: the indication value plus its
 * error, MPE, result, confirmation and range-switch state. Every user action becomes a command
 * sent through the request courier, keyed by the test identity built in the constructor and the
 * current IndicationId. Value edits send a set-value command whose outcome is split into notified
 * and validated results; confirm, revert and range changes send their own commands. An attached
 * observer is told after confirmations and successful range changes. SetData refreshes the row
 * from a state DTO, ToDto rebuilds one, and Dispose unhooks the value-change handler.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.AWICC.Screens.CommonElements.Indications;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.ConfirmPrevious;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.RevertIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetNextIndicationRange;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetPreviousIndicationRange;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetValue;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ErrorSeverity = PRIRONOR.Certificates.DDD.Core.Application.Validation.ErrorSeverity;
using TestResultModelProperty = NorreRo.Engine.ViewModels.ViewModelPropertyEx<PRIRONOR.Certificates.Shared.Enums.TestResult>;
using ModelProperty = PRIRONOR.WPF.MVVM.ModelProperty.ViewModelProperty<bool>;
using ModelPropertyNullableDecimal = PRIRONOR.WPF.MVVM.ModelProperty.ViewModelProperty<decimal?>;
using NumericModelProperty = NorreRo.Engine.ViewModels.NumericViewModelPropertyEx<decimal>;
namespace NorreRo.AWICC.Screens.StaticTests.ErrorOfIndication.ViewModel
{
    public class StaticEOIIndicationViewModel : IndicationViewModel, IIndicationObservable
    {
        #region Fields

        /// <summary>
        /// Courier for every command this row sends; set once in the constructor from the mediator
        /// argument.
        /// </summary>
        private IRequestCourier _courier;
        /// <summary>
        /// Lets Dispose remove the validable and the event handler once, however often it is
        /// called.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Optional single observer; null until AttachObserver and after DetachObserver, so each
        /// notification checks for null before calling it.
        /// </summary>
        private IIndicationObserver _indicationObserver;
        private readonly IAuditabilityDialogFactory _auditabilityDialogFactory;
        private readonly IVisualizationService _visualizationService;
        /// <summary>
        /// Stage, lane and conveyor copied from State.TestId; passed with every command so the
        /// handler can find the test this row belongs to.
        /// </summary>
        private readonly StaticTestProgressStateDto _testId;
        private ICommand _focusedCommand;

        #endregion Fields

        #region Properties

        public ModelProperty IsEnabled { get; }
        public ModelPropertyNullableDecimal MPE { get; }
        public NumericModelProperty Error { get; }
        public TestResultModelProperty Result { get; }

        public override AwiccTestType AwiccTestType => AwiccTestType.Static;

        /// <summary>
        /// Created on first access and reused afterwards; executing it raises FocusReceived with
        /// this row's current Position.
        /// </summary>
        public ICommand FocusedCommand => _focusedCommand ?? (_focusedCommand = new RelayCommand(
            () => FocusReceived?.Invoke(this, new StaticEOITestLoadFocusChangedArgs { Position = Position })));

        #endregion Properties
        #region Events

        internal event EventHandler<StaticEOITestLoadFocusChangedArgs> FocusReceived;

        #endregion Events
        #region Constructors

        public StaticEOIIndicationViewModel(
            SEOIIndicationDto dto,
            IndicationStateDto state,
            string unitOfMeasure,
            StaticErrorOfIndicationTranslations translations,
            IRequestCourier mediator,
            IWorkflowStateHook workflowStateHook,
            IAuditabilityDialogFactory auditabilityDialogFactory,
            IVisualizationService visualizationService,
            Castle.Core.Logging.ILogger logger)
            : base(dto, state, unitOfMeasure, null, translations, logger, mediator, workflowStateHook)
        {
            IsEnabled = new ModelProperty(true, ViewModelPropertyOptions.Initialize);
            MPE = new ModelPropertyNullableDecimal(ViewModelPropertyOptions.Initialize);

            if (dto == null) throw new ArgumentNullException(nameof(dto));

            _auditabilityDialogFactory = auditabilityDialogFactory ?? throw new ArgumentNullException(nameof(auditabilityDialogFactory));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));

            _courier = mediator ?? throw new ArgumentNullException(nameof(mediator));

            Result = new TestResultModelProperty(nameof(Result), translations, ViewModelPropertyOptions.Initialize) { Value = dto.Result };

            Error = new NumericModelProperty(nameof(Error), translations, ViewModelPropertyOptions.Initialize) { Value = dto.Error };

            MPE.Value = dto.MPE;

            // Initial range-switch availability from the state DTO; SetData overwrites both flags
            // on later refreshes.
            CanDecreaseRange = state.RangeSwitchState.CanUsePreviousRangeReadability;
            CanIncreaseRange = state.RangeSwitchState.CanUseNextRangeReadability;

            // Registers Indication with the base class's validables; Dispose removes it again.
            AddValidables(Indication);

            // Reads the base State, so it relies on the base constructor having already stored the
            // state passed in.
            _testId = new StaticTestProgressStateDto(State.TestId.Stage, State.TestId.LaneNumber, State.TestId.ConveyorNumber);
            // From here on every change of the indication value sends a set-value command; Dispose
            // detaches this handler.
            Indication.AfterValueChange += Indication_AfterValueChangeAsync;
        }

        #endregion Constructors
        #region Override Methods
        /// <summary>
        /// Sends the new value with null turned into 0 by GetValueOrDefault, so clearing the field
        /// sends 0. Finally runs RegisterValidateResult on both success and failure, so the
        /// indication always receives a fresh validation state for the value just sent.
        /// </summary>
        private async void Indication_AfterValueChangeAsync(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            await _courier.Send(new SetSEOITestIndicationValueCommand(
                _testId,
                IndicationId,
                e.Value.GetValueOrDefault()))
                .Finally(c => RegisterValidateResult(
                    c, e.Value.GetValueOrDefault()))
                .ConfigureAwait(false);
        }
        /// <summary>
        /// The errors are split in two. Those with severity at or below Error are registered as
        /// notified results, and only those of the validation severity are registered as the validated
        /// result for the value. On success both sets are null, which leaves a pure, empty state.
        /// </summary>
        private Result<Unit, IValidationState> RegisterValidateResult(Result<Unit, IValidationState> result, decimal value)
        {
            // Errors are expanded with ToErrors and filtered by comparing their Severity to
            // ErrorSeverity.Error; on success nothing is filtered.
            var notLowErrors = result.IsSuccess ? null : result.Error.ToErrors().Where(x => x.Severity <= ErrorSeverity.Error);

            // The notified result is built from an empty state plus the filtered errors; the
            // second argument is passed as null.
            Indication.RegisterNotifiedResult(
                ValidationStateBuilder.AppendErrors(
                    ValidationStateBuilder.Pure(),
                    notLowErrors),
                null);

            var lowErrors = result.IsSuccess
                ? null
                : result.Error.ToErrors().Where(x => x.Severity == ErrorSeverity.Validation);

            // This state is both registered and returned, so the awaited Finally in the
            // value-change handler yields it.
            var r = ValidationStateBuilder.AppendErrors(
                ValidationStateBuilder.Pure(),
                lowErrors);

            // The selector returns the value that was sent, so a null input is registered as 0.
            Indication.RegisterValidatedResult(
                r,
                _ => value);

            return r;
        }
        /// <summary>
        /// Only one observer is kept; a second call replaces the first, and a null argument throws
        /// instead of detaching.
        /// </summary>
        public void AttachObserver(IIndicationObserver indicationObserver)
        {
            _indicationObserver = indicationObserver ?? throw new ArgumentNullException(nameof(indicationObserver));
        }

        /// <summary>
        /// Passes the cancellation token to the send, and Tap notifies the observer of the selected
        /// position only when the command succeeds.
        /// </summary>
        protected override async Task ConfirmPreviousIndications(CancellationToken cancellationToken)
        {
            await _courier.Send(new ConfirmPreviousSEOIIndicationCommand(_testId, IndicationId), cancellationToken)
                .Tap(_ => NotifySelectedInficationChanged(cancellationToken))
                .ConfigureAwait(false);
        }

        private async Task NotifySelectedInficationChanged(CancellationToken cancellationToken)
        {
            if (_indicationObserver != null)
            {
                await _indicationObserver.SelectedPositionChanged(Position, cancellationToken).ConfigureAwait(false);
            }
        }

        public void DetachObserver()
        {
            _indicationObserver = null;
        }

        /// <summary>
        /// Sends the confirm command. If it fails with the reason-required error code, the audit
        /// dialog is shown modally: when it reports shown, the confirm is resent with the chosen
        /// reason, otherwise a revert is sent. The observer is notified whichever path was taken.
        /// </summary>
        protected override async Task Confirm(decimal? value)
        {
            // Written inside the lambda below; stays null unless the reason path resent the
            // confirm, and Finally prefers it over the first result.
            Result<Unit, IValidationState>? resent = null;
            var reverted = false;
            var finalResult = await SendConfirmValueCommand(value)
                .TapErrorIf(c => c.ToErrors().Any(d => d.ErrorCode == PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages.GeneralErrors.ReasonRequired().ErrorCode),
                    async x =>
                    {
                        var auditVM = _auditabilityDialogFactory.Create();
                        // The boolean from ShowModalWorkspace selects the branch: true resends
                        // with a reason, false reverts.
                        var hasReasonWorkspaceShown = _visualizationService.ShowModalWorkspace(auditVM);
                        if (hasReasonWorkspaceShown)
                        {
                            // The reason is the string form of the dialog's selected Reason value.
                            resent = await SendConfirmValueCommand(value, auditVM.SelectedReason.Value.Reason.ToString()).ConfigureAwait(false);
                        }
                        else
                        {
                            await SendRevertValueCommand().ConfigureAwait(false);
                            reverted = true;
                        }
                        // The dialog view model is handed back to its factory after either branch
                        // completes.
                        _auditabilityDialogFactory.Release(auditVM);
                    })
                .Finally(result => resent ?? result)
                .ConfigureAwait(false);

            // After a revert the revert outcome is already registered by SendRevertValueCommand,
            // so the confirm outcome is not registered on top of it.
            if (!reverted)
            {
                Indication.RegisterValidatedResult(finalResult);
            }

            await NotifyObserver().ConfigureAwait(false);
        }

        private async Task<Result<Unit, IValidationState>> SendConfirmValueCommand(decimal? value, string reason = null)
        {
            // A null value is sent as 0; the first confirm attempt carries a null reason.
            return await _courier.Send(new ConfirmSEOIIndicationCommand(_testId, IndicationId, value.GetValueOrDefault(), reason))
                .ConfigureAwait(false);
        }

        private async Task SendRevertValueCommand()
        {
            // Finally registers the revert outcome as the validated result on success and failure
            // alike.
            await _courier.Send(new RevertSEOIIndicationCommand(_testId, IndicationId))
                .Finally(result => Indication.RegisterValidatedResult(result))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// The observer is told of the change only when the range command succeeds; DecreaseRange
        /// follows the same pattern with the previous-range command.
        /// </summary>
        protected override async Task IncreaseRange()
        {
            await _courier.Send(new SetNextSEOIIndicationRangeCommand(_testId, IndicationId))
                .Tap(NotifyObserver)
                .ConfigureAwait(false);
        }

        protected override async Task DecreaseRange()
        {
            await _courier.Send(new SetPreviousSEOIIndicationRangeCommand(_testId, IndicationId))
                .Tap(NotifyObserver)
                .ConfigureAwait(false);
        }
        #endregion Override

        /// <summary>
        /// Refreshes every displayed field from a state DTO and throws on null. Increment and
        /// Decrement fall back to 0 when the DTO carries no delta step.
        /// </summary>
        public void SetData(SEOIIndicationStateDto indication)
        {
            if (indication == null) throw new ArgumentNullException(nameof(indication));

            IsConfirmed.SetValue(indication.State.ConfirmationState.Confirmed);
            ConfirmTimestamp = indication.State.ConfirmationState.Timestamp;

            CanDecreaseRange = indication.State.RangeSwitchState.CanUsePreviousRangeReadability;
            CanIncreaseRange = indication.State.RangeSwitchState.CanUseNextRangeReadability;

            NumericIndication = indication.Value.Value;
            Indication.SetValue((decimal?)indication.Value.Value);
            Indication.Increment = indication.Value.Value.IncrementDeltaStep.GetValueOrDefault();
            Indication.Decrement = indication.Value.Value.DecrementDeltaStep.GetValueOrDefault();
            Indication.FormatString = indication.Value.Value.Format;

            IsEnabled.SetValue(indication.IsEnabled);

            // IndicationId and Position come from the DTO too, so later commands and focus events
            // use the refreshed identity.
            IndicationId = indication.Value.Id;
            Position = indication.Value.Position;

            Error.Value = indication.Value.Error;
            MPE.Value = indication.Value.MPE;
            Result.Value = indication.Value.Result;
        }

        /// <summary>
        /// Rebuilds the summary DTO from current view state: the ranged numeric is recreated from
        /// the indication's value, limits and steps with the current range id, a null Error becomes
        /// 0, and a null ManualEditEnabled becomes false.
        /// </summary>
        public SEOIIndicationSummaryDto ToDto()
        {
            return new SEOIIndicationSummaryDto(
                    new SEOIIndicationDto(
                        IndicationId,
                        RangedNumeric.Create(
                            Indication.Value,
                            Indication.Minimum,
                            Indication.Maximum,
                            Indication.Increment,
                            Indication.Decrement,
                            false,
                            NumericIndication.RangeId).Value,
                        Position,
                        Error.Value.GetValueOrDefault(),
                        MPE.Value,
                        Result.Value),
                    new IndicationStateDto(
                        ManualEditEnabled.Value.GetValueOrDefault(),
                        new IndicationConfirmationStateDto(
                             (bool)IsConfirmed,
                             ConfirmTimestamp),
                        new IndicationRangeSwitchStateDto(CanIncreaseRange, CanDecreaseRange)));
        }

        #region Override Methods

        /// <summary>
        /// Cleanup of the validable and the value-change handler runs only on the first call with
        /// disposing true.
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
            // The base Dispose is called on every call, outside the guard.
            base.Dispose(disposing);
        }

        #endregion Override


        #region Private Methods

        /// <summary>
        /// Passes this row to the observer so it can read the updated state.
        /// </summary>
        private async Task NotifyObserver()
        {
            if (_indicationObserver != null)
            {
                await _indicationObserver.IndicationChanged(this).ConfigureAwait(false);
            }
        }

        #endregion Private Methods
    }
}
