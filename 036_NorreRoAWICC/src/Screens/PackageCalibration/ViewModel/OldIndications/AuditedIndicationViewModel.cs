/*
 * Handles audit requests for one numeric indication. When a matching audit event arrives, it shows
 * a modal dialog that asks for a reason. If the user confirms, it sends the new value and the
 * reason through a subclass command. If the user cancels, it shows the last accepted value again.
 * Each successful validated change is stored in OriginalChange so that a cancel can revert to it.
 * The non-generic variant fixes T to Unit and the change type to IndicationValueChangeResultDto.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Screens.CommonElements.Audit;
using NorreRo.CommonUi.Screens.AuditabilityDialog.V2;
using NorreRo.CommonUi.Screens.AuditabilityDialog.V2.ViewModel;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using System;
using System.Threading.Tasks;
using Castle.Core.Logging;

namespace NorreRo.AWICC.Screens.PackageCalibration.ViewModel.OldIndications
{
    public abstract class AuditedIndicationViewModel : AuditedIndicationViewModel<Unit, IndicationValueChangeResultDto>
    {
        protected AuditedIndicationViewModel(
            IndicationDto dto,
            IndicationStateDto state,
            string unitOfMeasure,
            IChangeableString label,
            Translation translations,
            ILogger logger,
            IRequestCourier mediator,
            IWorkflowStateHook workflowStateHook,
            IVisualizationService visualizationService,
            IAuditabilityDialogFactory auditabilityDialogFactory,
            AwiccAuditabilityDialogTranslations auditabilityDialogTranslations)
            : base(dto, state, unitOfMeasure, label, translations, logger, mediator, workflowStateHook, visualizationService, auditabilityDialogFactory, auditabilityDialogTranslations)
        {
        }
    }

    public abstract class AuditedIndicationViewModel<T, TChange> : OldIndicationViewModel<T, TChange>
        where TChange : IndicationValueChangeResultDto
    {
        private readonly IVisualizationService _visualizationService;
        private readonly IAuditabilityDialogFactory _auditabilityDialogFactory;
        private readonly AwiccAuditabilityDialogTranslations _auditabilityDialogTranslations;

        protected AuditedIndicationViewModel(
            IndicationDto dto,
            IndicationStateDto state,
            string unitOfMeasure,
            IChangeableString label,
            Translation translations,
            ILogger logger,
            IRequestCourier mediator,
            IWorkflowStateHook workflowStateHook,
            IVisualizationService visualizationService,
            IAuditabilityDialogFactory auditabilityDialogFactory,
            AwiccAuditabilityDialogTranslations auditabilityDialogTranslations)
            : base(dto, state, unitOfMeasure, label, translations, logger, mediator, workflowStateHook)
        {
            // Missing dependencies fail when the object is built, before any audit event can reach
            // the dialog code.
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
            _auditabilityDialogFactory = auditabilityDialogFactory ?? throw new ArgumentNullException(nameof(auditabilityDialogFactory));
            _auditabilityDialogTranslations = auditabilityDialogTranslations ?? throw new ArgumentNullException(nameof(auditabilityDialogTranslations));
        }

        protected override Result<TChange, IValidationState> RegisterValidatedValueChangeResult(Result<TChange, IValidationState> result)
        {
            // Tap runs only on success, so a failed validation keeps OriginalChange at the last
            // accepted value; the result then goes to the base unchanged.
            result.Tap(value => OriginalChange = value);

            return base.RegisterValidatedValueChangeResult(result);
        }

        /// <summary>
        /// Subclasses send the audited value with the chosen reason; the returned result, success
        /// or failure, is passed to RegisterValidatedSetResult.
        /// </summary>
        protected abstract Task<Result<T, IValidationState>> SendSetAuditCommand(PRIRONOR.Certificates.Shared.Types.RangedNumeric value, string reason);

        /// <summary>
        /// Null until the first successful validated change.
        /// </summary>
        protected TChange OriginalChange { get; private set; }

        /// <summary>
        /// Returns Maybe.None when the event is null or names another indication, so no dialog
        /// opens; returns true after a confirmed send and false after a cancel.
        /// </summary>
        internal async Task<Maybe<bool>> AuditValueChange(IndicationValueAuditRequested ev)
        {
            if (IndicationId != ev?.IndicationId?.Id)
                return Maybe.None;

            // Declared before the try block so the finally block can reach it.
            AuditabilityDialogViewModel dialog = null;
            try
            {
                dialog = _auditabilityDialogFactory.Create(_auditabilityDialogTranslations);
                // A true return from ShowModalWorkspace is taken as confirmation, and the reason
                // selected in the dialog goes into the command.
                if (_visualizationService.ShowModalWorkspace(dialog))
                {
                    // Finally registers the result whether it succeeded or failed, and
                    // ConfigureAwait(true) resumes on the captured context that the view model
                    // runs on; the method then returns true no matter what the command returned.
                    await SendSetAuditCommand(ev.NewValue, dialog.SelectedReason.Value)
                        .Finally(RegisterValidatedSetResult).ConfigureAwait(true);
                    return true;
                }
                else
                {
                    // Cancelling the dialog re-registers the last accepted change so the displayed
                    // value reverts; this calls the base directly so OriginalChange is not
                    // overwritten. With no accepted change yet, the loaded value is shown again.
                    if (OriginalChange != null)
                        base.RegisterValidatedValueChangeResult(OriginalChange);
                    else
                        RegisterValidatedIndicationValue(NumericIndication);
                    return false;
                }
            }
            finally
            {
                // Runs on every path, including exceptions from the dialog or the command, so each
                // created dialog goes back to the factory.
                _auditabilityDialogFactory.Release(dialog);
            }
        }
    }
}
