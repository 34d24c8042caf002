/*
 * Shows the validation messages held in the workflow's initialization state and wraps them as
 * acknowledgeable errors. The master and wizard entry points fetch the current state through the
 * state hook, select messages by region, and pass them to ShowMessages. There, dialog messages are
 * joined into one translated OK dialog, and the rest are appended to the given view model's
 * notified result. Each message that is shown is wrapped together with the state, so callers can
 * acknowledge it later.
 */
namespace NorreRo.AWICC.Workflow.AcknowledgeableValidation;

using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Integration;
using Engine.Services;
using Engine.ViewModels;
using Engine.Workflow;
using Master;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;

internal sealed class WorkflowStateMessagesNotifier : IWorkflowMessagesNotifier
{
    private readonly IWorkflowStateHook _workflowStateHook;
    private readonly IDialogService _dialogService;
    private readonly MasterTranslations _translations;
    private readonly MasterValidationTranslations _validationTranslations;

    public WorkflowStateMessagesNotifier(IWorkflowStateHook workflowStateHook, IDialogService dialogService,
        MasterTranslations translations, MasterValidationTranslations validationTranslations)
    {
        this._workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
        this._dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        this._translations = translations ?? throw new ArgumentNullException(nameof(translations));
        this._validationTranslations = validationTranslations ??
                                       throw new ArgumentNullException(nameof(validationTranslations));
    }
    
    public IEnumerable<IAckValidationError> ShowMessagesMaster(HubValidableModel? notifierVm)
    {
        // If the current state does not implement IWorkflowInitializationState, nothing is shown
        // and an empty sequence is returned.
        if (!TryGetWorkflowState(out var state)) return Enumerable.Empty<IAckValidationError>();
        var initializationState = state.InitializationState.Item1;
        // The master view takes messages with no region or region 0; a null Item1 leaves messages
        // null, which ShowMessages treats as nothing to show.
        var messages = initializationState
            ?.ToErrors()
            .Where(x => x.FromRegion() is null or 0);

        return ShowMessages(state, messages, notifierVm);
    }

    public IEnumerable<IAckValidationError> ShowMessagesWizard(HubValidableModel? notifierVm)
    {
        if (!TryGetWorkflowState(out var state)) return Enumerable.Empty<IAckValidationError>();
        var initializationState = state.InitializationState.Item1;
        var messages = initializationState
            ?.ToErrors()
            .Where(x => x.FromRegion() == MessageRegion.Wizard);

        return ShowMessages(state, messages, notifierVm);
    }

    private IEnumerable<IAckValidationError> ShowMessages(IWorkflowInitializationState state,
        IEnumerable<ValidationError>? messages, HubValidableModel? notifierVm)
    {
        var acks = Enumerable.Empty<IAckValidationError>();

        // Nothing is shown when Item2 of the initialization state is true, when messages is null,
        // or when there are no messages.
        if (state.InitializationState.Item2 || messages is null || !messages.Any()) return acks;

        IEnumerable<IAckValidationError> Notify(IReadOnlyCollection<ValidationError> messages)
        {
            // Without a view model the non-dialog messages are neither shown nor turned into acks.
            if (notifierVm is null) return Enumerable.Empty<IAckValidationError>();
            var validationState = ValidationStateBuilder.Zero().AppendErrors(messages);
            notifierVm.AppendNotifiedResult(validationState);
            return ToAckErrors(messages, state);
        }

        IEnumerable<IAckValidationError> ShowDialog(IReadOnlyCollection<ValidationError> messages)
        {
            // A message with an error code is shown by its translation, one without by its raw
            // text. Blank texts are dropped; if none remain, no dialog opens and no acks are
            // returned.
            var messagesList = messages
                .Select(x => x.ErrorCode == null ? x.ErrorMessage : _validationTranslations.GetByKey(x.ErrorCode))
                .Where(x => !string.IsNullOrWhiteSpace(x)).ToList();

            if (!messagesList.Any()) return Enumerable.Empty<IAckValidationError>();

            var errorMessages = string.Join(Environment.NewLine + Environment.NewLine, messagesList);

            // Exceptions from the dialog service are swallowed, so the messages are still returned
            // as acks even when the dialog failed.
            try
            {
                _dialogService.ShowOkDialog(
                    ChangeableString.Create(_translations, t => t.Title),
                    ChangeableString.Create(errorMessages),
                    ChangeableString.Create(string.Empty)
                );
            }
            catch
            {
                // ignored
            }

            return ToAckErrors(messages, state);
        }

        // Dialog messages go to ShowDialog and all others to Notify; the notified acks come first
        // in the returned sequence.
        var dialogMessages = messages.Where(m => m.IsDialogMessage()).ToArray();

        // Except has set semantics, so a non-dialog message listed twice is notified once.
        var remaining = messages.Except(dialogMessages).ToArray();
        acks = acks.Concat(Notify(remaining));

        var dialogAcks = ShowDialog(dialogMessages);
        acks = acks.Concat(dialogAcks);
        return acks;
    }

    private bool TryGetWorkflowState(out IWorkflowInitializationState state)
    {
        var wfState = this._workflowStateHook.GetState<ICertificateWorkflowState>();
        state = wfState as IWorkflowInitializationState;
        return state is not null;
    }

    private static IEnumerable<IAckValidationError> ToAckErrors(IReadOnlyCollection<ValidationError> messages,
        IWorkflowInitializationState state)
    {
        // A ResumeScreensInvalid error code gets its own ack type; every other message becomes a
        // plain AckValidationError bound to the same state.
        return messages.Select(x => x switch
        {
            { ErrorCode: "ResumeScreensInvalid" } =>
                new ResumeScreenInvalidAckError(x, state),
            _ => new AckValidationError(x, state)
        });
    }
}
