/*
 * Presents one dynamic repeatability indication and turns user edits into commands sent through
 * the request courier. The constructor copies the DTO into the Result, MIDResult and Error
 * properties and subscribes to Indication changes; each change sends a set-value command and
 * registers the validation result. Confirm sends a confirm command, and when that fails for lack
 * of a reason it shows an auditability dialog, then resends with the chosen reason or reverts the
 * value. Range switches, confirmation and previous-indication confirmation notify an attached
 * observer. SetData refreshes the view model from a state DTO, CreateCandidate builds a candidate
 * from the current values, and Dispose undoes the subscription.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using JetBrains.Annotations;
using MediatR;
using NorreRo.AWICC.Screens.CommonElements.Indications;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.Screens.AuditabilityDialog.ViewModel;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.ConfirmDynamicRepeatabilityIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.ConfirmPreviousIndications;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.RevertIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetNextIndicationRange;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetPreviousIndicationRange;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetValue;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;
using TestResult = PRIRONOR.Certificates.Shared.Enums.TestResult;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using ILogger = Castle.Core.Logging.ILogger;

namespace NorreRo.AWICC.Screens.DynamicRepeatability.ViewModel
{
    public class DynamicRepeatabilityIndicationViewModel : IndicationViewModel, Master.Interfaces.IIndicationObservable
    {
        /// <summary>
        /// Receives the mediator argument and sends every command in this class.
        /// </summary>
        private IRequestCourier _courier;
        /// <summary>
        /// Makes the cleanup in Dispose run only once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Null until AttachObserver is called; while null, both notify helpers do nothing.
        /// </summary>
        private Master.Interfaces.IIndicationObserver _indicationObserver;
        private readonly IAuditabilityDialogFactory _auditabilityDialogFactory;
        private readonly IVisualizationService _visualizationService;
        /// <summary>
        /// Built once in the constructor and sent with IndicationId in the set-value, confirm,
        /// range and revert commands.
        /// </summary>
        private readonly CertificateTestIdDto _testId;

        [NotNull]
        public ViewModelProperty<bool> IsEnabled { get; }

        [NotNull]
        public NumericViewModelPropertyEx<decimal> Error { get; }

        [NotNull]
        public ViewModelPropertyEx<TestResult> Result { get; }

        [NotNull]
        public ViewModelPropertyEx<TestResult> MIDResult { get; }

        public override AwiccTestType AwiccTestType => AwiccTestType.Dynamic;

        public DynamicRepeatabilityIndicationViewModel([NotNull] DynamicRepeatabilityTestIndicationDto dto,
            [NotNull] IndicationStateDto state,
            string unitOfMeasure,
            [NotNull] DynamicRepeatabilityValidationTranslations translations,
            [NotNull] ILogger logger,
            IRequestCourier mediator,
            IWorkflowStateHook workflowStateHook,
            IVisualizationService visualizationService,
            IAuditabilityDialogFactory auditabilityDialogFactory)
            : base(dto, state, unitOfMeasure, null, translations, logger, mediator, workflowStateHook)
        {
            // Starts enabled; SetData later replaces this from indication.IsEnabled.
            IsEnabled = new ViewModelProperty<bool>(true);

            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            _auditabilityDialogFactory = auditabilityDialogFactory ?? throw new ArgumentNullException(nameof(auditabilityDialogFactory));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
            _courier = mediator ?? throw new ArgumentNullException(nameof(mediator));

            Result = new ViewModelPropertyEx<TestResult>(nameof(Result), translations);
            Result.Value = dto.Result;
            MIDResult = new ViewModelPropertyEx<TestResult>(nameof(MIDResult), translations);
            MIDResult.Value = dto.MIDResult;
            Error = new NumericViewModelPropertyEx<decimal>(nameof(Error), translations);
            Error.Value = dto.Error;
            // Initial range-switch availability comes from the state passed in; SetData refreshes
            // it later.
            CanDecreaseRange = state.RangeSwitchState.CanUsePreviousRangeReadability;
            CanIncreaseRange = state.RangeSwitchState.CanUseNextRangeReadability;

            // Registers Indication as a validable; Dispose removes it again.
            AddValidables(Indication);

            // Copies the identifying fields from the base State so every later command carries the
            // same test identity.
            _testId = new CertificateTestIdDto
            {
                ArticleId = State.TestId.ArticleId,
                ConveyorNumber = State.TestId.ConveyorNumber,
                LaneNumber = State.TestId.LaneNumber,
                Stage = State.TestId.Stage
            };

            // Every value edit now triggers a set-value command; Dispose removes this handler.
            Indication.AfterValueChange += Indication_AfterValueChangeAsync;
        }

        /// <summary>
        /// Uses async void because it is an event handler. A null value is sent and registered as
        /// 0: clearing the field sends 0 and registers 0. Finally registers the outcome whether the
        /// command succeeds or fails.
        /// </summary>
        private async void Indication_AfterValueChangeAsync(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            await _courier.Send(new SetDynamicRepeatabilityIndicationValueCommand(_testId, IndicationId, e.Value ?? 0))
                .Finally(c => RegisterValidateResult(c, e.Value ?? 0))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Passes the command result to Indication with a selector that yields the sent value, then
        /// returns the result unchanged so it fits inside Finally.
        /// </summary>
        private Result<Unit, IValidationState> RegisterValidateResult(Result<Unit, IValidationState> result, decimal value)
        {
            Indication.RegisterValidatedResult(result,
                _ => value);

            return result;
        }

        /// <summary>
        /// Sends the whole state DTO rather than _testId; the observer hears of the selected
        /// position only when the command succeeds, because Tap skips failures.
        /// </summary>
        protected override async Task ConfirmPreviousIndications(CancellationToken cancellationToken)
        {
            await _courier.Send(new ConfirmPreviousDynamicRepeatabilityIndicationCommand(State.ToDto(), IndicationId), cancellationToken)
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

        /// <summary>
        /// Holds a single observer; a later call replaces the earlier one.
        /// </summary>
        public void AttachObserver(Master.Interfaces.IIndicationObserver indicationObserver)
        {
            if (indicationObserver == null)
            {
                throw new ArgumentNullException(nameof(indicationObserver));
            }

            _indicationObserver = indicationObserver;
        }

        /// <summary>
        /// After this, range changes and confirmations notify no one.
        /// </summary>
        public void DetachObserver()
        {
            _indicationObserver = null;
        }

        /// <summary>
        /// When disposing, the validable registration and the value-change handler are removed
        /// once. base.Dispose runs on every call, even after the first.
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
        /// When the first confirm fails with the ReasonRequired error code, the user is asked for a
        /// reason. Finally then registers the resend result, or the first result when no resend
        /// happened, and registers nothing after a revert, because the revert has already
        /// registered its own result.
        /// </summary>
        protected override async Task Confirm(decimal? value)
        {
            // Stays null unless the dialog was accepted and the command was resent with a reason.
            Result<Unit, IValidationState>? resendResult = null;
            // Set when the dialog was cancelled, so Finally skips registering the failed confirm
            // result.
            var reverted = false;
            // TapErrorIf runs the dialog branch only when one of the errors has the ReasonRequired
            // code; any other error goes straight to Finally.
            await SendConfirmValueCommand(value)
                .TapErrorIf(c => c.ToErrors().Any(d => d.ErrorCode == GeneralErrors.ReasonRequired().ErrorCode), async x =>
                {
                    AuditabilityDialogViewModel auditVM = _auditabilityDialogFactory.Create();
                    // Accepting the dialog resends the same value with the selected reason as
                    // text; cancelling reverts the indication instead.
                    if (_visualizationService.ShowModalWorkspace(auditVM))
                    {
                        resendResult = await SendConfirmValueCommand(value, auditVM.SelectedReason.Value.Reason.ToString()).ConfigureAwait(false);
                    }
                    else
                    {
                        await SendRevertValueCommand().ConfigureAwait(false);
                        reverted = true;
                    }
                    // The dialog is released after either branch.
                    _auditabilityDialogFactory.Release(auditVM);
                })
                .Finally(x => reverted || Indication.RegisterValidatedResult(resendResult ?? x))
                .ConfigureAwait(false);

            // Runs after every confirm attempt, whether it succeeded, was resent or was reverted.
            await NotifyObserver().ConfigureAwait(false);
        }

        /// <summary>
        /// The observer is notified only when the range command succeeds.
        /// </summary>
        protected override async Task IncreaseRange()
        {
            await _courier.Send(new SetNextDynamicRepeatabilityIndicationRangeCommand(_testId, IndicationId))
                .Tap(NotifyObserver)
                .ConfigureAwait(false);
        }

        protected override async Task DecreaseRange()
        {
            await _courier.Send(new SetPreviousDynamicRepeatabilityIndicationRangeCommand(_testId, IndicationId))
                .Tap(NotifyObserver)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Registers the revert outcome whether it succeeds or fails.
        /// </summary>
        private async Task SendRevertValueCommand()
        {
            await _courier.Send(new RevertRepeatabilityIndicationCommand(_testId, IndicationId))
                .Finally(x => Indication.RegisterValidatedResult(x))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// A null value is sent as 0; the reason stays null on the first attempt and carries the
        /// dialog choice on the resend.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> SendConfirmValueCommand(decimal? value, string reason = null)
        {
            return await _courier.Send(new ConfirmDynamicRepeatabilityIndicationCommand(_testId, IndicationId, value ?? 0, reason)).ConfigureAwait(false);
        }

        /// <summary>
        /// Snapshots the current property values: a null Error becomes 0, and Result and MIDResult
        /// are stored as their enum names through ToString.
        /// </summary>
        public DynamicRepeatabilityTestIndicationCandidate CreateCandidate()
        {
            return new DynamicRepeatabilityTestIndicationCandidate
            {
                Error = Error.Value ?? 0,
                Confirmed = IsConfirmed,
                Timestamp = ConfirmTimestamp,
                Value = RangedNumeric.Create(Indication.Value, Indication.Minimum, Indication.Maximum, Indication.Increment,
                    Indication.Decrement, false, NumericIndication.RangeId).Value,
                Position = Position,
                Result = Result.Value.ToString(),
                MIDResult = MIDResult.Value.ToString(),
                Id = IndicationId
            };
        }

        /// <summary>
        /// Overwrites confirmation state, range availability, value, step settings, identity and
        /// results from a state DTO.
        /// </summary>
        public void SetData([NotNull] DynamicRepeatabilityTestIndicationStateDto indication)
        {
            if (indication == null)
            {
                throw new ArgumentNullException(nameof(indication));
            }

            IsConfirmed.SetValue(indication.State.ConfirmationState.Confirmed);
            ConfirmTimestamp = indication.State.ConfirmationState.Timestamp;
            CanDecreaseRange = indication.State.RangeSwitchState.CanUsePreviousRangeReadability;
            CanIncreaseRange = indication.State.RangeSwitchState.CanUseNextRangeReadability;
            // NumericIndication is set from the DTO value, and Indication receives the same value
            // through an explicit cast to decimal?.
            NumericIndication = indication.Value.Value;
            Indication.SetValue((decimal?)indication.Value.Value);
            // Missing increment or decrement steps become 0.
            Indication.Increment = indication.Value.Value.IncrementDeltaStep ?? 0;
            Indication.Decrement = indication.Value.Value.DecrementDeltaStep ?? 0;
            Indication.FormatString = indication.Value.Value.Format;
            IsEnabled.Populate(indication.IsEnabled);
            // Replacing IndicationId and Position redirects all later commands and observer
            // notifications to this indication.
            IndicationId = indication.Value.Id;
            Position = indication.Value.Position;
            Error.Value = indication.Value.Error;
            Result.Value = indication.Value.Result;
            MIDResult.Value = indication.Value.MIDResult;
        }

        /// <summary>
        /// Passes this view model to the observer; does nothing when no observer is attached.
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
