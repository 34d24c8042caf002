/*
 * Defines the opening step of the workflow named "DEFAULT-WORKFLOW": a wizard screen keyed
 * "INIT-SCREEN", titled from StartTranslations.Header, placed first with order 0. The base class
 * calls CreateStep to build this step for the state type of the workflow that uses it.
 */
using System;
using NorreRo.CommonUi.Screens.Start;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Impl;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.BurCalCert.StepDefinitions
{
    public class BurCalCertWorkflowStepDefinition : WorkflowStepDefinitionBase
    {
        public override string WorkflowName { get; }

        private readonly string _modelName;
        private readonly IWizardViewModelFactory _wizardViewModelFactory;
        private readonly StartTranslations _translations;

        public BurCalCertWorkflowStepDefinition(IWizardViewModelFactory wizardViewModelFactory, StartTranslations translations)
        {
            _wizardViewModelFactory = wizardViewModelFactory ?? throw new ArgumentNullException(nameof(wizardViewModelFactory));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));

            // Must match the workflow name that BurCalCertWorkflowFactory passes to RunWorkflow
            // and ResumeWorkflow.
            WorkflowName = "DEFAULT-WORKFLOW";
            _modelName = "INIT-SCREEN";
        }

        protected override IWorkflowStep<TState> CreateStep<TState>()
        {
            // On this step the user can only cancel: back, suspend and finish are switched off,
            // and the step is marked transient.
            var step =
                new SimpleWorkflowStep<TState>(_wizardViewModelFactory, _modelName, ChangeableString.Create(_translations, x => x.Header))
                {
                    CanMoveBack = false,
                    CanCancel = true,
                    CanSuspend = false,
                    CanFinish = false,
                    IsTransient = true
                };
            return step;
        }

        public override StepPosition Position => StepPosition.First;

        public override int StepOrder  => 0;
    }
}
