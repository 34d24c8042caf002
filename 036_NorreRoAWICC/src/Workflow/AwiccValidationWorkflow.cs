/*
 * Builds a validation workflow that gives its base class an empty list of step definitions and
 * supplies its one step in code instead. Initialize selects the "AWICC" translation area, and
 * BuildWorkflow returns a single initial-validation step that runs ScreenOps.CaptureState. All
 * other collaborators pass straight to the base constructor.
 */
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Translations;
using PRIRONOR.Translations.Impl;
using PRIRONOR.WPF.MVVM;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.AWICC.Workflow
{
    internal sealed class AwiccValidationWorkflow : WorkflowBase<AwiccWorkflowState>
    {
        private readonly ITranslationLocationResolver _translationLocationResolver;
        public AwiccValidationWorkflow(
            IDisposable workflowScope,
            Engine.Integration.IWizardModelInteractionBroker interactionBroker,
            Engine.ViewModels.Wizard.IWizardViewModelFactory wizardViewModelFactory,
            Engine.Navigation.Automation.INavigationAutomation navigationAutomation,
            IDialogContextFactory dialogContextFactory,
            Engine.Navigation.IWizardNavigationHub wizardNavigator,
            ITranslationLocationResolver translationLocationResolver,
            IScreenMonitorService<CertificateTestIdDto> screenMonitorService
            ) : base(
                workflowScope,
                Array.Empty<IWorkflowStepDefinition>(),
                interactionBroker,  
                wizardViewModelFactory,
                navigationAutomation,
                dialogContextFactory,
                wizardNavigator,
                screenMonitorService)
        {
            // Only the resolver is checked here because this class calls it directly, so a null
            // one fails at construction instead of later in Initialize.
            _translationLocationResolver = translationLocationResolver ?? throw new ArgumentNullException(nameof(translationLocationResolver));
        }

        protected override Task Initialize(CancellationToken cancellationToken)
        {
            // Selecting the area is synchronous, which is why an already completed task is
            // returned.
            _translationLocationResolver.SetActiveArea("AWICC");
            return Task.CompletedTask;
        }


        protected override Task<IWorkflowStep<AwiccWorkflowState>> BuildWorkflow(CancellationToken cancellationToken)
        {
            var initialValidationStep = Step(
                name: "INITIAL-VALIDATION",
                description: ChangeableString.Create(string.Empty),
                operation: ScreenOps.CaptureState
            );
            // The cast makes Task.FromResult yield the declared return type, since Task<T> is
            // invariant and would otherwise take the step's own type.
            return Task.FromResult((IWorkflowStep<AwiccWorkflowState>)initialValidationStep);
        }
    };
};
