/*
 * Runs the static-test wizard as a chain of screens: eccentricity, then error of indication, then
 * one repeatability screen for each range of the conveyor named in the workflow state, found
 * through a device query. BuildWorkflow links each step to the next and returns the first one, and
 * the last repeatability screen uses the finish navigation. Abandon and restart are allowed and
 * handled only when the current view model supports them, and cancelling sends a
 * cancel-certificate command.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.CancelCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using NorreRo.AWICC.Master.ViewModel;
using NorreRo.AWICC.Screens.StaticTests.Eccentricity;
using NorreRo.AWICC.Screens.StaticTests.Eccentricity.ViewModel;
using NorreRo.AWICC.Screens.StaticTests.ErrorOfIndication;
using NorreRo.AWICC.Screens.StaticTests.Repeatability;
using NorreRo.AWICC.Screens.StaticTests.Repeatability.ViewModel;
using NorreRo.AWICC.Services;
using NorreRo.AWICC.Workflow.AcknowledgeableValidation;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions;
using NorreRo.Controls;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Exceptions;
using NorreRo.Engine.Workflow.Impl;
using PRIRONOR.WPF.MVVM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Enums;
using NorreRo.AWICC.Navigation.Commands;

namespace NorreRo.AWICC.Workflow.ProgressScreenWorkflows;

public class StaticTestWorkflow : WorkflowBase<ProgressScreenSubWorkflowState>
{
    private readonly ITranslationFactory _translationFactory;
    private readonly IMediator _mediator;
    private readonly TechnicianRecord _technicianInfo;
    private readonly MiracalVersion _versionInfo;

    /// <summary>
    /// Passes no step definitions to the base, because the steps are created in BuildWorkflow
    /// instead. Throws ArgumentNullException for a null translation factory, mediator, technician
    /// or version.
    /// </summary>
    public StaticTestWorkflow(IDisposable workflowScope,
	    IWizardModelInteractionBroker interactionBroker,
	    IWizardViewModelFactory wizardViewModelFactory,
	    INavigationAutomation navigationAutomation,
	    IDialogContextFactory dialogContextFactory,
	    IWizardNavigationHub wizardNavigator,
	    ITranslationFactory translationFactory,
	    IScreenMonitorService<CertificateTestIdDto> screenMonitorService,
		IMediator mediator,
		MiracalVersion versionInfo,
		TechnicianRecord technicianInfo
    ) : base(
           workflowScope,
           Enumerable.Empty<IWorkflowStepDefinition>(),
           interactionBroker,
           wizardViewModelFactory,
           navigationAutomation,
           dialogContextFactory,
		   wizardNavigator,
           screenMonitorService)
    {
        _translationFactory = translationFactory ?? throw new ArgumentNullException(nameof(translationFactory));
        _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
		_technicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));
		_versionInfo = versionInfo ?? throw new ArgumentNullException(nameof(versionInfo));
	}

    protected override async Task Initialize(CancellationToken cancellationToken)
    {
        // Sets the footer with technician and version details before the base initialization runs.
        WizardInteractionBroker.SetFooterContent(new AwiccMainFooterContentModel(_technicianInfo, _versionInfo));

        await base.Initialize(cancellationToken).ConfigureAwait(false);
    }
    /// <summary>
    /// Creates the eccentricity, error-of-indication and repeatability steps and links them in that
    /// order, then returns eccentricity as the entry step. The repeatability steps are linked among
    /// themselves in GetStaticRepeatabilitySteps.
    /// </summary>
    protected override async Task<IWorkflowStep<ProgressScreenSubWorkflowState>>
		BuildWorkflow(CancellationToken cancellationToken)
        {
		    var staticEccentricity = Step("STATIC-ECCENTRICITY",
				ChangeableString.Create(_translationFactory.CreateTranslation<StaticEccentricityTranslations>(),
				x => x.Title),
			    ScreenOps.CreateEccentricityCanceled,
		        "CANCELLABLE-TEST-NAVIGATION");
		    var staticEOI = Step("STATIC-ERROR-OF-INDICATIONS",
				ChangeableString.Create(_translationFactory.CreateTranslation<StaticErrorOfIndicationTranslations>(),
				x => x.Title),
			    ScreenOps.CancellableRepeatability,
		        "CANCELLABLE-TEST-NAVIGATION");

		    var stepsRepeatability = await GetStaticRepeatabilitySteps(cancellationToken).ConfigureAwait(false);

            staticEccentricity.SetTransitions(
	            WhenDefault().GoTo(staticEOI));

		    staticEOI.SetTransitions(
                WhenDefault().GoTo(stepsRepeatability.First()));

            return staticEccentricity;
        }

    /// <summary>
    /// Creates one repeatability step for each range of the current conveyor, sets each view
    /// model's RangeNo, and chains the steps in list order. For ranges 1, 2 and 3 the steps run 1
    /// to 2 to 3. Only a step whose number equals the last range's number gets the finish screen
    /// ops and finish navigation; the others stay cancellable.
    /// </summary>
    private async Task<IEnumerable<IWorkflowStep<ProgressScreenSubWorkflowState>>> GetStaticRepeatabilitySteps(
	    CancellationToken cancellationToken)
    {
	    var devInfoResult = await _mediator
		    .Send(new GetDeviceQuery(), cancellationToken)
		    .ConfigureAwait(false);

        // Picks the conveyor whose number matches the conveyor number in the workflow state's test
        // id.
        var conveyorInfo = devInfoResult.Conveyors.FirstOrDefault(c => c.Number == base.WorkflowState.TestId.ConveyorNumber);

	    var lastRangeNo = conveyorInfo.Ranges.LastOrDefault()?.Number;

	    var workflowSteps = conveyorInfo!.Ranges.Select((r) => Step<StaticRepeatabilityViewModel>("STATIC-REPATABILITY",
		    vm => { vm.RangeNo = r.Number; },
			ChangeableString.Create(_translationFactory.CreateTranslation<StaticRepeatabilityTranslations>(),
			    x=> x.Title),
			r.Number == lastRangeNo
			    ? ScreenOps.FinishCancellableRepeatability
			    : ScreenOps.CancellableRepeatability,
			r.Number == lastRangeNo
			    ? "FINISH-CANCELLABLE-TEST-NAVIGATION"
			    : "CANCELLABLE-TEST-NAVIGATION"))
            .ToList();

	    // Stops one short of the end, so the final step gets no default transition.
	    for (var i = 0; i < workflowSteps.Count - 1; i++)
	    {
		    workflowSteps[i].SetTransitions(
			    WhenDefault().GoTo(workflowSteps[i+1]));
	    }
	    return workflowSteps;
	}

    /// <summary>
    /// Abandon and Restart are enabled only when the current view model implements the matching
    /// interface and reports that it can be abandoned or restarted. All other commands go to the
    /// base.
    /// </summary>
    protected override async Task<bool> EvaluateCanExecuteWorkflowCommand(QueryCanExecuteWorkflowCommandEventArgs args)
    {
	    if (args is null)
	    {
		    throw new ArgumentNullException(nameof(args));
	    }

	    switch (args.Command)
	    {
		    case WorkflowCommand.Abandon:
			    return CurrentViewModel is IAbandonableWizardViewModel vm && vm.CanBeAbandoned;
		    case WorkflowCommand.Restart:
			    return CurrentViewModel is IRestartableDefinedWizardViewModel rwvm
			           && rwvm.CanBeRestarted;
	    }
	    return await base.EvaluateCanExecuteWorkflowCommand(args).ConfigureAwait(true);
    }

    protected override async Task WorkflowCommandExecuted(WorkflowCommandExecutedEventArgs args)
    {
	    if (args == null)
	    {
		    throw new ArgumentNullException(nameof(args));
	    }
	    switch (args.ExecutedCommand)
	    {
		    case WorkflowCommand.Abandon:
			    await Abandoning(CancellationTokenSource.Token).ConfigureAwait(true);
			    break;
		    case WorkflowCommand.Restart:
			    // Chooses the restart context by the generic type of the event args, either
			    // RestartOptions or a nullable ValueChangeReason. Args with neither context make
			    // the restart throw.
			    switch (args)
			    {
				    case WorkflowCommandExecutedEventArgs<RestartOptions> ctxArgs:
					    await Restarting(ctxArgs.Context, CancellationTokenSource.Token).ConfigureAwait(true);
					    break;
				    case WorkflowCommandExecutedEventArgs<ValueChangeReason?> ctxArgs2:
					    await Restarting(ctxArgs2.Context, CancellationTokenSource.Token).ConfigureAwait(true);
					    break;
				    default:
					    throw new WorkflowRestartException("A restart reason should be defined");
			    }
			    break;
		    default:
			    await base.WorkflowCommandExecuted(args).ConfigureAwait(true);
			    break;
	    }
    }

    /// <summary>
    /// Cancelling the workflow sends a cancel-certificate command through the mediator.
    /// </summary>
    protected override async Task OnCancel(CancellationToken cancellationToken)
    {
	    await _mediator.Send(new CancelCertificateCommand(), cancellationToken).ConfigureAwait(true);
    }



    /// <summary>
    /// Runs the current step's after-step action first, then asks the current view model to
    /// abandon. Only when it agrees does the workflow run its finish handling, set the result to
    /// Abandon and close the wizard; otherwise it stays where it is. The cast throws if the current
    /// view model is not abandonable.
    /// </summary>
    public async Task Abandoning(CancellationToken cancellationToken)
    {
		if (CurrentStep.AfterStepAction != null)
		{
			await CurrentStep.AfterStepAction(WorkflowState, cancellationToken).ConfigureAwait(true);
		}
        if (await ((IAbandonableWizardViewModel)CurrentViewModel).Abandon(
                cancellationToken).ConfigureAwait(true))
	    {
		    await Abandon(cancellationToken).ConfigureAwait(true);

		    Result = WorkflowResult.Abandon;
		    WizardInteractionBroker.Close();
	    }
    }

    /// <summary>
    /// Completes the abandon through the base class's finish handling; because the method is
    /// virtual, a derived workflow can replace it.
    /// </summary>
    public virtual async Task Abandon(CancellationToken cancellationToken)
    {
	    await base.OnFinish(cancellationToken).ConfigureAwait(true);
    }

	/// <summary>
	/// Restarts only a view model that implements IRestartableWizardViewModel for exactly T. For
	/// any other current view model this call does nothing.
	/// </summary>
	public async Task Restarting<T>(T context, CancellationToken cancellationToken)
	{
		if (CurrentViewModel is IRestartableWizardViewModel<T> wizard)
		{
			await wizard.Restart(context, cancellationToken).ConfigureAwait(true);
		}
	}
}
