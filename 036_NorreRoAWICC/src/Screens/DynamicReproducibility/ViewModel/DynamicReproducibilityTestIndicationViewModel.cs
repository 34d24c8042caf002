/*
 * Represents one indication row of a dynamic reproducibility test and turns each user action into
 * a command sent through the request courier, keyed by the test id and IndicationId. A value edit
 * raises the Indication's AfterValueChange event, which sends a set-value command. Confirming
 * sends a confirm command and, when a reason is required, opens an auditability dialog to retry
 * with a reason or to revert. The range buttons send next- or previous-range commands. Each result
 * is registered back on Indication, and the observer attached by the parent screen is told about
 * changes. SetData refreshes the row from server state, and CreateCommand turns the row back into
 * a DTO.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.AWICC.Screens.CommonElements.Indications;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.RevertIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.SetNextIndicationRange;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.SetPreviousIndicationRange;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.SetValue;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.ConfirmPreviousIndications;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;


namespace NorreRo.AWICC.Screens.DynamicReproducibility.ViewModel
{
    public sealed class DynamicReproducibilityTestIndicationViewModel : IndicationViewModel,
        IIndicationObservable
    {
        /// <summary>
        /// Sends every command of this row; the same instance is also handed to the base class.
        /// </summary>
        private readonly IRequestCourier _mediator;

        private readonly CertificateTestIdDto _testId;

        private bool _isDisposed;

        /// <summary>
        /// Null until AttachObserver receives a non-null value, and null again after
        /// DetachObserver. Both notify methods skip the call while it is null.
        /// </summary>
        private IIndicationObserver _indicationObserver;
        private readonly IAuditabilityDialogFactory _auditabilityDialogFactory;
        private readonly IVisualizationService _visualizationService;

        public override AwiccTestType AwiccTestType => AwiccTestType.Dynamic;

        protected override async Task ConfirmPreviousIndications(System.Threading.CancellationToken cancellationToken)
        {
            // Tap runs only when the command succeeds, so the observer hears of the selected
            // position only after earlier indications were confirmed.
            await _mediator.Send(new ConfirmPreviousDynamicReproducibilityIndicationCommand(_testId, IndicationId), cancellationToken)
                .Tap(c => NotifySelectedInficationChanged(cancellationToken))
                .ConfigureAwait(false);
        }

        protected override async Task Confirm(decimal? value)
        {
            // Set when the error handler has already registered a result, so that Finally does not
            // register the first, failed result over it.
            var registered = false;
            // The handler runs only when the send fails with at least one error coded
            // "reason.required". Any other failure goes straight to Finally, which registers it.
            await SendConfirmValueCommand(value)
                .TapErrorIf(c => c.ToErrors().Any(d => d.ErrorCode == "reason.required"),
                    async x =>
                    {

                        // Created on each reason prompt and released once the handler has finished
                        // with it.
                        var auditVM = _auditabilityDialogFactory.Create();
                        if (_visualizationService.ShowModalWorkspace(auditVM))
                        {

                            // The retry with the chosen reason registers its own result; Finally
                            // then skips the first, failed result.
                            Indication.RegisterValidatedResult(await SendConfirmValueCommand(value, auditVM.SelectedReason.Value.Reason.ToString()).ConfigureAwait(false));
                        }
                        else
                        {
                            // A cancelled dialog reverts the indication; SendRevertValueCommand
                            // registers the revert result itself.
                            await SendRevertValueCommand().ConfigureAwait(false);
                        }
                        registered = true;
                        _auditabilityDialogFactory.Release(auditVM);

                    })
                .Finally(result =>
                {
                    if (!registered)
                    {
                        Indication.RegisterValidatedResult(result);
                    }

                    return result;
                })
                .ConfigureAwait(false);

            // Runs whatever the confirm outcome, so the observer also hears of failed
            // confirmations.
            await NotifyObserver().ConfigureAwait(false);
        }

        private async Task SendRevertValueCommand()
        {
            // The revert result is registered whether it succeeds or fails.
            await _mediator.Send(new RevertReproducibilityIndicationCommand(_testId, IndicationId))
                .Finally(result => Indication.RegisterValidatedResult(result)).ConfigureAwait(false);
        }

        private async Task<Result<MediatR.Unit, IValidationState>> SendConfirmValueCommand(decimal? value, string reason = null)
        {
            // A null value is sent as 0.0. The reason is null on the first attempt and set only on
            // the retry after the dialog.
            return await _mediator.Send(
                    new ConfirmDynamicReproducibilityIndicationCommand(_testId, IndicationId, value ?? 0.0M, reason))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Starts true; SetData overwrites it from the server state.
        /// </summary>
        public ViewModelProperty<bool> IsEnabled { get; } = new ViewModelProperty<bool>(true, ViewModelPropertyOptions.RaisableValueChanged);

        public DynamicReproducibilityTestIndicationViewModel(DynamicReproducibilityTestIndicationDto dto,
            string unitOfMEasure,
            CertificateTestIdDto testId,
            DynamicReproducibilityTranslations translations,
            ILogger logger,
            IRequestCourier mediator,
            IWorkflowStateHook workflowStateHook,
            IAuditabilityDialogFactory auditabilityDialogFactory,
            IVisualizationService visualizationService
            ) : base(dto, unitOfMEasure, label: null, translations: translations,
            logger: logger, mediator: mediator, workflowStateHook: workflowStateHook)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            if (testId == null)
            {
                throw new ArgumentNullException(nameof(testId));
            }

            _testId = testId;
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));


            // Initial position, range flags and confirmation come from the DTO; SetData later
            // overwrites them.
            Position = dto.Position;
            CanDecreaseRange = dto.CanUsePreviousRange;
            CanIncreaseRange = dto.CanUseNextRange;
            IsConfirmed.Populate(dto.Confirmed);

            _auditabilityDialogFactory = auditabilityDialogFactory ?? throw new ArgumentNullException(nameof(auditabilityDialogFactory));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
            // Subscribed here and unsubscribed in Dispose.
            Indication.AfterValueChange += Indication_AfterValueChangeAsync;
        }



        private async void Indication_AfterValueChangeAsync(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            // A cleared field (null) is sent as 0, and the same 0 is passed to
            // RegisterValidateResult, so the registered value matches the one sent.
            await _mediator.Send(new SetValueCommand(_testId, IndicationId, e.Value ?? 0M))
                .Finally(c => RegisterValidateResult(c, e.Value ?? 0M))
                .ConfigureAwait(false);
        }

        private Result<Unit, IValidationState> RegisterValidateResult(Result<Unit, IValidationState> result,
            decimal value)
        {
            // The selector always yields the value that was sent, not a value taken from the
            // result.
            Indication.RegisterValidatedResult(result, c => value);
            return result;
        }

        public DynamicReproducibilityTestIndicationDto CreateCommand()
        {
            // Built from the values last set by the constructor or SetData.
            return new DynamicReproducibilityTestIndicationDto(NumericIndication, Position,
                (bool)IsConfirmed, ConfirmTimestamp, CanIncreaseRange, CanDecreaseRange);
        }

        protected override async Task IncreaseRange()
        {
            // The observer is notified only when the range change succeeds; DecreaseRange behaves
            // the same way.
            await _mediator.Send(new SetNextIndicationRangeCommand(_testId, IndicationId))
                .Tap(NotifyObserver).ConfigureAwait(false);
        }

        protected override async Task DecreaseRange()
        {
            await _mediator.Send(new SetPreviousIndicationRangeCommand(_testId, IndicationId))
                .Tap(NotifyObserver).ConfigureAwait(false);
        }

        public void SetData(DynamicReproducibilityTestIndicationStateDto indication)
        {
            if (indication == null)
            {
                throw new ArgumentNullException(nameof(indication));
            }

            // Overwrites every piece of row state with the server's, including Position.
            IsConfirmed.SetValue(indication.Confirmed);
            ConfirmTimestamp = indication.TimeStamp;
            CanDecreaseRange = indication.CanUsePreviousRange;
            CanIncreaseRange = indication.CanUseNextRange;
            NumericIndication = indication.Value;

            Indication.SetValue(indication.Value);
            // A missing step becomes 0.
            Indication.Increment = indication.Value.IncrementDeltaStep ?? 0;
            Indication.Decrement = indication.Value.DecrementDeltaStep ?? 0;
            Indication.FormatString = indication.Value.Format;

            IsEnabled.Populate(indication.IsEnabled);

            Position = indication.Position;
        }

        public void AttachObserver(IIndicationObserver indicationObserver)
        {
            // A null argument is ignored and keeps any earlier observer; only DetachObserver
            // clears it.
            if (indicationObserver != null)
            {
                _indicationObserver = indicationObserver;
            }
        }

        private async Task NotifyObserver()
        {
            if (_indicationObserver != null)
            {
                await _indicationObserver.IndicationChanged(this).ConfigureAwait(false);
            }
        }

        private async Task NotifySelectedInficationChanged(System.Threading.CancellationToken cancellationToken)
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

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Removes the handler added in the constructor, so no value changes are sent
                    // after disposal.
                    Indication.AfterValueChange -= Indication_AfterValueChangeAsync;
                }

                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
