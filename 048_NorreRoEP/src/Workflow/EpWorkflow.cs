/*
 * Runs a certificate wizard for the EP area. Initialize sets the translation area, header and
 * footer, then subscribes to certificate-canceled events. BuildWorkflow links the screen steps,
 * and some transitions ask the mediator for the certificate's stages each time a screen is left,
 * so skipping As Found or As Left is decided then. Cancel, finish and suspend each drop this
 * instance's event subscriptions, delete or store the persisted state, and publish a certificate
 * event. A flag set while an incoming cancel event is handled stops OnCancel from publishing that
 * event again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.CommonUi.Screens.Customer;
using NorreRo.Engine.Services;
using NorreRo.EP.Master.ViewModel;
using NorreRo.EP.Screens.Device;
using NorreRo.EP.Screens.FinalScreen;
using NorreRo.EP.Screens.ImportAcc;
using NorreRo.EP.Screens.MethodSelection;
using NorreRo.EP.Screens.ProgressSummary;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Impl;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Application.Certificate.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.Translations.Impl;
using PRIRONOR.WPF.MVVM;
using Castle.Core.Logging;
using PRIRONOR.Certificates.Shared.Application.Certificate;
using NorreRo.CommonUi.Screens.SelectWeightSets;

namespace NorreRo.EP.Workflow;

/// <summary>
/// Only the parameters kept in fields below are null-checked here; the rest go straight to
/// WorkflowBase.
/// </summary>
public class EpWorkflow(
    IDisposable workflowScope,
    IEnumerable<IWorkflowStepDefinition> stepDefinitions,
    IWizardModelInteractionBroker interactionBroker,
    IWizardViewModelFactory wizardViewModelFactory,
    ITranslationFactory translationFactory,
    IMediator mediator,
    INavigationAutomation navigationAutomation,
    IDialogContextFactory dialogContextFactory,
    TechnicianRecord technicianInfo,
    MiracalVersion versionInfo,
    ILogger logger,
    IWizardNavigationHub wizardNavigator,
    IWorkflowStateStorageResolver<EpWorkflowState> stateStorageResolver,
    IAnyEventSubscriptionManager eventSubscriptionManager,
    ITranslationLocationResolver translationLocationResolver,
    IScreenMonitorService<PRIRONOR.Certificates.Shared.Types.TestId> screenMonitorService,
    IScreenElementFactory screenElementFactory)
    : WorkflowBase<EpWorkflowState>(workflowScope, stepDefinitions, interactionBroker, wizardViewModelFactory, navigationAutomation, dialogContextFactory, wizardNavigator, screenMonitorService)
{
    /// <summary>
    /// Each kept dependency is checked while the object is built, so a null argument throws
    /// ArgumentNullException and no workflow is created.
    /// </summary>
    private readonly MiracalVersion _versionInfo = versionInfo ?? throw new ArgumentNullException(nameof(versionInfo));
    private readonly ILogger _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    private readonly IWorkflowStateStorageResolver<EpWorkflowState> _stateStorageResolver = stateStorageResolver ?? throw new ArgumentNullException(nameof(stateStorageResolver));
    private readonly IAnyEventSubscriptionManager _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
    private readonly ITranslationLocationResolver _translationLocationResolver = translationLocationResolver ?? throw new ArgumentNullException(nameof(translationLocationResolver));
    private readonly TechnicianRecord _technicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));

    private readonly ITranslationFactory _translationFactory = translationFactory ?? throw new ArgumentNullException(nameof(translationFactory));
    private readonly IMediator _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
    private readonly IScreenElementFactory _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
    /// <summary>
    /// True only while OnCertificateCanceled is running Cancel. OnCancel reads it to decide whether
    /// to publish a CertificateCanceledEvent of its own.
    /// </summary>
    private bool _isDuringCertificateCancellation = false;

    /// <summary>
    /// The area key that Initialize activates in the translation location resolver.
    /// </summary>
    private const string TranslationArea = "EP";

    protected override async Task Initialize(CancellationToken cancellationToken)
    {
        // This runs before base.Initialize, so the EP area is already active when the base class
        // starts.
        _translationLocationResolver.SetActiveArea(TranslationArea);

        // The header takes the certificate id from WorkflowState, so the state must already be
        // available before base initialization.
        WizardInteractionBroker.SetHeaderContent(
            new EpMainHeaderContentModel(WorkflowState.CertificateId, new DeviceInfoViewModel(_mediator, _logger)));
        WizardInteractionBroker.SetFooterContent(new EpMainFooterContentModel(_technicianInfo, _versionInfo));


        await base.Initialize(cancellationToken).ConfigureAwait(false);

        // The subscription is made only after base initialization completes; if that throws, none
        // is made. Cancel, finish and suspend all remove it through UnsubscribeAllSubscriptions.
        _eventSubscriptionManager.Subscribe<CertificateCanceledEvent>(this, OnCertificateCanceled);
    }

    /// <summary>
    /// All steps are created first and their transitions wired afterwards, since transitions point
    /// to steps declared later. The graph is built synchronously and wrapped in Task.FromResult,
    /// with the customer step as the entry.
    /// </summary>
    protected override Task<IWorkflowStep<EpWorkflowState>> BuildWorkflow(CancellationToken cancellationToken)
    {
        #region Screens

        // The first screen has no Back operation because it is the entry point returned by
        // BuildWorkflow. The data steps are not suspendable, so a resume replays them up to the
        // summary it was suspended on.
        var customerInfo = Step("CUSTOMER", ChangeableString.Create(
            _translationFactory.CreateTranslation<CustomerTranslations>(),
            t => t.Header),
            ScreenOps.Cancel);

        var weightSetSelection = Step("WEIGHTSET-SELECTION", ChangeableString.Create(
            _translationFactory.CreateTranslation<SelectWeightSetTranslations>(),
            t => t.Title),
            ScreenOps.View);

        var deviceInfo = Step("DEVICE", ChangeableString.Create(
            _translationFactory.CreateTranslation<DeviceTranslations>(),
            t => t.Header),
            ScreenOps.View);

        var importAccInfo = Step("IMPORT-ACC", ChangeableString.Create(
            _translationFactory.CreateTranslation<ImportAccTranslations>(),
            t => t.StepHeader),
            ScreenOps.View);


        // Both method-selection steps use the same screen key; the lambda sets the stage on the
        // view model, and the title adds the stage name to tell them apart.
        var methodAsFoundStage = Step<IStagedWizardViewModel>(
            "METHOD-SELECTION",
            x => x.SetStage(CertificateStage.AsFound),
            ChangeableString.Create(_translationFactory.CreateTranslation<MethodSelectionTranslations>(),
                t => t.Header + " (" + t.AsFound + ")"),
            ScreenOps.View);

        var methodAsLeftStage = Step<IStagedWizardViewModel>(
            "METHOD-SELECTION",
            x => x.SetStage(CertificateStage.AsLeft),
            ChangeableString.Create(_translationFactory.CreateTranslation<MethodSelectionTranslations>(),
                t => t.Header + " (" + t.AsLeft + ")"),
            ScreenOps.View);

        // Both summaries share one screen key, so distinct screenIds (their footers) keep them apart.
        // They have no Back, so a finished stage cannot be re-entered with Back; as their footers
        // offer, the As Found summary may be suspended and cancelled, the As Left one cancelled.
        var summaryAsFoundStage = Step<IStagedWizardViewModel>(
            "PROGRESS-SUMMARY",
            x => x.SetStage(CertificateStage.AsFound),
            ChangeableString.Create(_translationFactory.CreateTranslation<ProgressSummaryTranslations>(),
                t => t.Header + " (" + t.AsFound + ")"),
            ScreenOps.Cancel | ScreenOps.Suspend,
            screenId: "SUMMARY_AF");

        var summaryAsLeftStage = Step<IStagedWizardViewModel>(
            "PROGRESS-SUMMARY",
            x => x.SetStage(CertificateStage.AsLeft),
            ChangeableString.Create(_translationFactory.CreateTranslation<ProgressSummaryTranslations>(),
                t => t.Header + " (" + t.AsLeftTitle + ")"),
            ScreenOps.Cancel,
            screenId: "SUMMARY_AL");

        // Falls back to an empty string so the title is never null.
        var finalScreen = Step("FINALSCREEN", ChangeableString.Create(
            _translationFactory.CreateTranslation<FinalScreenTranslations>(),
            t => t.Header ?? ""),
            ScreenOps.ViewAndFinish);

        #endregion

        #region Transitions

        // Example paths: with stages AsFound and AsLeft, customer, device, import-acc, method As
        // Found, weight sets, summary As Found, method As Left, summary As Left, final. With only
        // AsLeft: import-acc, method As Left, weight sets, summary As Left, final. With only
        // AsFound: summary As Found leads straight to final.
        customerInfo.SetTransitions(
            WhenDefault().GoTo(deviceInfo));

        deviceInfo.SetTransitions(
            WhenDefault().GoTo(importAccInfo));

        // The stage check is listed ahead of the default, so a certificate without the As Found
        // stage goes straight to As Left method selection.
        importAccInfo.SetTransitions(
            When((_, ct) => AsFoundSkipped(cancellationToken)).GoTo(methodAsLeftStage),
            WhenDefault().GoTo(methodAsFoundStage));

        // Both stages share the weight-set screen, so its next step depends on the stage flags: As
        // Left summary when As Found is skipped, otherwise As Found summary.
        weightSetSelection.SetTransitions(
            When((_, ct) => AsFoundSkipped(cancellationToken)).GoTo(summaryAsLeftStage),
            WhenDefault().GoTo(summaryAsFoundStage)
        );

        methodAsFoundStage.SetTransitions(
            WhenDefault().GoTo(weightSetSelection)
        );

        summaryAsFoundStage.SetTransitions(
            When(async (_, ct) => await AsLeftSkipped(cancellationToken).ConfigureAwait(false)).GoTo(finalScreen),
            WhenDefault().GoTo(methodAsLeftStage)
        );

        // When As Found is skipped, weight sets are picked here on the As Left path. Otherwise
        // they were already picked after As Found, and this step goes straight to the As Left
        // summary.
        methodAsLeftStage.SetTransitions(
            When(async (_, ct) => await AsFoundSkipped(cancellationToken).ConfigureAwait(false)).GoTo(weightSetSelection),
            WhenDefault().GoTo(summaryAsLeftStage)
        );

        summaryAsLeftStage.SetTransitions(
            WhenDefault().GoTo(finalScreen)
        );

        #endregion

        return Task.FromResult<IWorkflowStep<EpWorkflowState>>(customerInfo);
    }

    /// <summary>
    /// Each call sends a fresh GetCertificateStagesQuery. It returns true when the AsFound flag is
    /// missing; for example, Stages = AsLeft gives true.
    /// </summary>
    private async Task<bool> AsFoundSkipped(CancellationToken cancellationToken)
    {
        var stagesResult = await _mediator.Send(new GetCertificateStagesQuery(), cancellationToken);
        return !stagesResult.Value.Stages.HasFlag(CertificateStages.AsFound);
    }

    /// <summary>
    /// Works like AsFoundSkipped, but tests the AsLeft flag; for example, Stages = AsFound gives
    /// true.
    /// </summary>
    private async Task<bool> AsLeftSkipped(CancellationToken cancellationToken)
    {
        var stagesResult = await _mediator.Send(new GetCertificateStagesQuery(), cancellationToken);
        return !stagesResult.Value.Stages.HasFlag(CertificateStages.AsLeft);
    }

    /// <summary>
    /// The subscriptions are dropped first, so this instance stops handling cancel events before
    /// the stored state is deleted.
    /// </summary>
    protected override async Task OnCancel(CancellationToken cancellationToken)
    {
        _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);

        await _stateStorageResolver.TryDelete(cancellationToken).ConfigureAwait(true);

        // When the cancel came from an incoming CertificateCanceledEvent, that event is not
        // published again.
        if (!_isDuringCertificateCancellation)
        {
            await _mediator.Publish(new CertificateCanceledEvent(), cancellationToken).ConfigureAwait(true);
        }
    }

    /// <summary>
    /// A finished certificate needs no saved state, so the stored state is deleted before
    /// CertificateFinishedEvent is published.
    /// </summary>
    protected override async Task OnFinish(CancellationToken cancellationToken)
    {
        _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);

        await _stateStorageResolver.TryDelete(cancellationToken).ConfigureAwait(true);

        await _mediator.Publish(new CertificateFinishedEvent(), cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// Unlike cancel and finish, suspend stores the current WorkflowState through the resolver
    /// instead of deleting it.
    /// </summary>
    protected override async Task OnSuspend(CancellationToken cancellationToken)
    {
        _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);

        await _stateStorageResolver.TryStore(WorkflowState, cancellationToken).ConfigureAwait(true);

        await _mediator.Publish(new CertificateSuspendedEvent(), cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// Runs when a CertificateCanceledEvent arrives. It sets the flag and then calls Cancel, so
    /// OnCancel, if Cancel reaches it, sees the flag and does not publish the event again.
    /// </summary>
    private async Task OnCertificateCanceled(CertificateCanceledEvent data, CancellationToken token)
    {
        _isDuringCertificateCancellation = true;

        try
        {
            await Cancel(token).ConfigureAwait(true);
        }
        finally
        {
            _isDuringCertificateCancellation = false;
        }
    }
}
