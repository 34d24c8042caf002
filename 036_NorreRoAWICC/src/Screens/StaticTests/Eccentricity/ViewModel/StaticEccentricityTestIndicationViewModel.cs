/*
 * Backs one editable indication in a static eccentricity test and keeps it in step with the
 * application layer through commands sent over the request courier. Each command is keyed by a
 * test id built once from the base State and by the current IndicationId. Value edits,
 * confirmations, reverts and range changes are sent as commands, and their validation results are
 * registered back on the Indication property. When a command succeeds, a single attached observer
 * is told that the indication or the selected position changed. SetData refreshes the whole view
 * from a state DTO, including the IndicationId and Position that later commands depend on.
 */
namespace NorreRo.AWICC.Screens.StaticTests.Eccentricity.ViewModel
{
    using CSharpFunctionalExtensions;
    using MediatR;
    using NorreRo.AWICC.Master.Interfaces;
    using NorreRo.AWICC.Screens.CommonElements.Indications;
    using NorreRo.CommonUi.Screens.AuditabilityDialog;
    using NorreRo.Engine.Integration;
    using NorreRo.Engine.Services;
    using NorreRo.Engine.ViewModels;
    using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
    using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.ConfirmIndication;
    using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.ConfirmPrevious;
    using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.RevertIndication;
    using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetIndication;
    using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetNextRange;
    using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetPreviousRange;
    using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
    using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State.Indications;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared.Enums;
    using TestResult = PRIRONOR.Certificates.Shared.Enums.TestResult;
    using PRIRONOR.Translations;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using ErrorSeverity = PRIRONOR.Certificates.DDD.Core.Application.Validation.ErrorSeverity;

    public sealed class StaticEccentricityTestIndicationViewModel :
        IndicationViewModel,
        IIndicationObservable
    {
        /// <summary>
        /// Every command in this class goes through this courier; the constructor rejects a null
        /// one.
        /// </summary>
        private IRequestCourier _courier;

        private bool _isDisposed;

        /// <summary>
        /// Built once in the constructor from State.TestId (stage, lane, conveyor) and reused by
        /// every command, so later changes to State do not reach it.
        /// </summary>
        private readonly StaticTestProgressStateDto _testId;

        /// <summary>
        /// Holds at most one observer. AttachObserver replaces it, DetachObserver clears it, and a
        /// null value makes the notifications do nothing.
        /// </summary>
        private IIndicationObserver _indicationObserver;
        private readonly IAuditabilityDialogFactory _auditabilityDialogFactory;
        private readonly IVisualizationService _visualizationService;

        public StaticEccentricityTestIndicationViewModel(
            StaticEccentricityIndicationSummaryDto dto,
            string unitOfMeasure,
            PRIRONOR.WPF.MVVM.IChangeableString label,
            Translation translations,
            Castle.Core.Logging.ILogger logger,
            IRequestCourier mediator,
            IWorkflowStateHook workflowStateHook,
            IVisualizationService visualizationService,
            IAuditabilityDialogFactory auditabilityDialogFactory)
            : base(dto, unitOfMeasure, label, translations, logger, mediator, workflowStateHook)
        {
            this.IsEnabled = new PRIRONOR.WPF.MVVM.ModelProperty.ViewModelProperty<bool>(
                   true,
                   PRIRONOR.WPF.MVVM.ModelProperty.ViewModelPropertyOptions.RaisePropertyChanged);
            this.DeviationFromCenter = new PRIRONOR.WPF.MVVM.ModelProperty.NumericViewModelProperty<decimal>(PRIRONOR.WPF.MVVM.ModelProperty.ViewModelPropertyOptions.RaisePropertyChanged);
            this.ErrorFromLoad = new PRIRONOR.WPF.MVVM.ModelProperty.NumericViewModelProperty<decimal>(PRIRONOR.WPF.MVVM.ModelProperty.ViewModelPropertyOptions.RaisePropertyChanged);
            this.Result = new PRIRONOR.WPF.MVVM.ModelProperty.ViewModelProperty<TestResult>(PRIRONOR.WPF.MVVM.ModelProperty.ViewModelPropertyOptions.RaisePropertyChanged);

            this._courier = mediator ?? throw new ArgumentNullException(nameof(mediator));
            this._auditabilityDialogFactory = auditabilityDialogFactory ?? throw new ArgumentNullException(nameof(auditabilityDialogFactory));
            this._visualizationService = visualizationService?? throw new ArgumentNullException(nameof(visualizationService));

            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // These extended properties take the property name and the translations, and start
            // from the summary DTO's result, load error and centre deviation.
            this.Result = new NorreRo.Engine.ViewModels.ViewModelPropertyEx<TestResult>(
                nameof(this.Result),
                translations,
                PRIRONOR.WPF.MVVM.ModelProperty.ViewModelPropertyOptions.RaisePropertyChanged)
            { Value = dto.Result };

            this.ErrorFromLoad = new NorreRo.Engine.ViewModels.NumericViewModelPropertyEx<decimal>(
                nameof(this.ErrorFromLoad),
                translations,
                PRIRONOR.WPF.MVVM.ModelProperty.ViewModelPropertyOptions.RaisePropertyChanged)
            { Value = dto.ErrorFromLoad };

            this.DeviationFromCenter = new NorreRo.Engine.ViewModels.NumericViewModelPropertyEx<decimal>(
                nameof(this.DeviationFromCenter),
                translations,
                PRIRONOR.WPF.MVVM.ModelProperty.ViewModelPropertyOptions.RaisePropertyChanged)
            { Value = dto.DeviationFromCenter };

            this.CanDecreaseRange = dto.CanUsePreviousRangeReadability;
            this.CanIncreaseRange = dto.CanUseNextRangeReadability;
            this.IsConfirmed.Value = dto.Confirmed;

            // Paired with RemoveValidables in Dispose, so the Indication's validation state is
            // only tracked while this object is live.
            this.AddValidables(this.Indication);

            this._testId = new StaticTestProgressStateDto(
                this.State.TestId.Stage,
                this.State.TestId.LaneNumber,
                this.State.TestId.ConveyorNumber);

            // Each value change sends a command; Dispose removes this handler again when
            // disposing.
            this.Indication.AfterValueChange += this.Indication_AfterValueChangeAsync;
        }

        private async void Indication_AfterValueChangeAsync(object sender, PRIRONOR.WPF.MVVM.AfterValueChangeEventArgs<decimal?> e)
        {
            // A null value is sent as 0. Finally runs whether the send succeeded or failed, so
            // validation feedback is always registered.
            await this._courier.Send(new SetStaticEccentricityIndicationValueCommand(this._testId, this.IndicationId, e.Value.GetValueOrDefault()))
                .Finally(c => this.RegisterValidateResult(c, e.Value.GetValueOrDefault()))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Splits a command's errors by severity. For example, a failure with one Warning and one
        /// Error registers the Warning as a notified result and the Error as a validated result
        /// that keeps the typed value. On success both sets are null, so pure states are registered
        /// and earlier messages are cleared.
        /// </summary>
        private Result<Unit, IValidationState> RegisterValidateResult(Result<Unit, IValidationState> result, decimal value)
        {
            // Errors at or below Warning severity are only reported and kept apart from the
            // validated result.
            var newValue = result.IsSuccess ? null : result.Error.ToErrors().Where(x => x.Severity <= ErrorSeverity.Warning);
            _ = this.Indication.RegisterNotifiedResult(ValidationStateBuilder.Pure().AppendErrors(newValue));

            var confirmedErrors = result.IsSuccess ? null : result.Error.ToErrors().Where(x => x.Severity == ErrorSeverity.Error);
            var confirmedResult = ValidationStateBuilder.Pure().AppendErrors(confirmedErrors);
            // The value selector always returns the value that was sent, even if the command
            // rejected it.
            _ = this.Indication.RegisterValidatedResult(confirmedResult, c => value);

            return confirmedResult;
        }

        public void AttachObserver(IIndicationObserver indicationObserver)
        {
            if (indicationObserver is null)
            {
                throw new ArgumentNullException(nameof(indicationObserver));
            }

            this._indicationObserver = indicationObserver;
        }

        /// <summary>
        /// The selected position is reported only after the command succeeds, because Tap skips
        /// failures.
        /// </summary>
        protected override async Task ConfirmPreviousIndications(CancellationToken cancellationToken)
        {
            await this._courier.Send(
                new ConfirmPreviousStaticEccentricityIndicationCommand(this._testId, this.IndicationId),
                cancellationToken)
                .Tap(c => this.NotifySelectedInficationChanged(cancellationToken))
                .ConfigureAwait(false);
        }

        private async Task NotifySelectedInficationChanged(CancellationToken cancellationToken)
        {
            if (this._indicationObserver != null)
            {
                await this._indicationObserver.SelectedPositionChanged(this.Position, cancellationToken).ConfigureAwait(false);
            }
        }

        public void DetachObserver()
        {
            this._indicationObserver = null;
        }

        /// <summary>
        /// Confirms a value. If the command fails with the reason-required error code, the audit
        /// dialog is shown. Accepting the dialog resends the value with the chosen reason.
        /// Cancelling it reverts the indication. The observer is notified whatever the outcome.
        /// </summary>
        protected override async Task Confirm(decimal? value)
        {
            var retried = false;
            var reverted = false;
            var retryResult = default(Result<Unit, IValidationState>);
            await this.SendConfirmValueCommand(value)
               .TapErrorIf(
                   c => c.ToErrors().Any(d => d.ErrorCode == GeneralErrors.ReasonRequired().ErrorCode),
                   async x =>
                       {
                           // Each dialog view model comes from the factory and is handed back to
                           // it through Release after either branch.
                           var auditVM = this._auditabilityDialogFactory.Create();
                           var show = this._visualizationService.ShowModalWorkspace(auditVM);
                           if (show)
                           {
                               // The result of the retry is kept; the validated result
                               // registered below comes from the retry.
                               retryResult = await this.SendConfirmValueCommand(value, auditVM.SelectedReason.Value.Reason.ToString()).ConfigureAwait(false);
                               retried = true;
                           }
                           else
                           {
                               await this.SendRevertValueCommand().ConfigureAwait(false);
                               reverted = true;
                           }

                           this._auditabilityDialogFactory.Release(auditVM);
                       })
                   .Finally(result => reverted || this.Indication.RegisterValidatedResult(retried ? retryResult : result))
                   .ConfigureAwait(false);

            // Runs after both success and failure, so the observer can re-read the state even
            // after a rejected confirmation.
            await this.NotifyObserver()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// A null value is sent as 0. The reason is null on the first attempt and is filled only
        /// after the audit dialog.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> SendConfirmValueCommand(decimal? value, string reason = null)
        {
            return await this._courier.Send(
            new ConfirmStaticEccentricityIndicationCommand(
             this._testId,
             this.IndicationId,
             value.GetValueOrDefault(),
             reason))
             .ConfigureAwait(false);
        }

        private async Task SendRevertValueCommand()
        {
            await this._courier.Send(
                new RevertStaticEccentricityIndicationCommand(this._testId, this.IndicationId))
                .Finally(result => this.Indication.RegisterValidatedResult(result))
            .ConfigureAwait(false);
        }

        /// <summary>
        /// Moves to the next range and notifies the observer only if the command succeeds.
        /// DecreaseRange does the same for the previous range.
        /// </summary>
        protected override async Task IncreaseRange()
        {
            await this._courier.Send(
            new SetNextStaticEccentricityIndicationRangeCommand(
            this._testId,
            this.IndicationId))
            .Tap(c => this.NotifyObserver()).ConfigureAwait(false);
        }

        protected override async Task DecreaseRange()
        {
            await this._courier.Send(
            new SetPreviousStaticEccentricityIndicationRangeCommand(
            this._testId,
            this.IndicationId)).Tap(c => this.NotifyObserver()).ConfigureAwait(false);
        }

        public override AwiccTestType AwiccTestType => AwiccTestType.Static;

        public PRIRONOR.WPF.MVVM.ModelProperty.ViewModelProperty<bool> IsEnabled { get; }

        public PRIRONOR.WPF.MVVM.ModelProperty.NumericViewModelProperty<decimal> DeviationFromCenter { get; }

        public PRIRONOR.WPF.MVVM.ModelProperty.NumericViewModelProperty<decimal> ErrorFromLoad { get; }

        public PRIRONOR.WPF.MVVM.ModelProperty.ViewModelProperty<TestResult> Result { get; }

        /// <summary>
        /// Applies a full state snapshot. A null IncrementDeltaStep or DecrementDeltaStep becomes a
        /// step of 0.
        /// </summary>
        public void SetData(StaticEccentricityTestIndicationStateDto indication)
        {
            if (indication is null) { throw new ArgumentNullException(nameof(indication)); }
            this.IsConfirmed.SetValue(indication.Confirmed);
            this.ConfirmTimestamp = indication.Timestamp;
            this.CanDecreaseRange = indication.CanUsePreviousRangeReadability;
            this.CanIncreaseRange = indication.CanUseNextRangeReadability;
            this.NumericIndication = indication.Value;

            this.Indication.SetValue(indication.Value);
            this.Indication.Increment = indication.Value.IncrementDeltaStep.GetValueOrDefault();
            this.Indication.Decrement = indication.Value.DecrementDeltaStep.GetValueOrDefault();
            this.Indication.FormatString = indication.Value.Format;

            this.IsEnabled.SetValue(indication.IsEnabled);
            // IndicationId and Position are taken from here for later commands and for the
            // ConfirmPreviousIndications notification.
            this.IndicationId = indication.Id;
            this.Position = indication.Position;

            this.ErrorFromLoad.Value = indication.ErrorFromLoad;
            this.DeviationFromCenter.Value = indication.DeviationFromCenter;
            this.Result.Value = indication.Result;
        }

        /// <summary>
        /// The _isDisposed guard means the validable and the handler are removed only once, while
        /// base.Dispose is called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    this.RemoveValidables(this.Indication);
                    this.Indication.AfterValueChange -= this.Indication_AfterValueChangeAsync;
                }

                this._isDisposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Passes this instance to the observer and awaits it; with no observer attached it does
        /// nothing.
        /// </summary>
        private async Task NotifyObserver()
        {
            if (this._indicationObserver != null)
            {
                await this._indicationObserver.IndicationChanged(this).ConfigureAwait(false);
            }
        }
    }
}
