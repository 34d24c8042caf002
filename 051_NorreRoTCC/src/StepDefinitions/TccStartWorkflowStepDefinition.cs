/*
 * Defines the opening step of a named workflow. The constructor validates and stores the workflow
 * name, model name, view model factory and start translations, and CreateStep later turns them
 * into a single transient wizard step. The step is placed first with order 0 and shows the start
 * translations' Header as its title.
 */
using System;
using NorreRo.CommonUi.Screens.Start;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Impl;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.TCC.StepDefinitions
{
    public class TccStartWorkflowStepDefinition : WorkflowStepDefinitionBase
    {
        private readonly string _modelName;
        private readonly IWizardViewModelFactory _wizardViewModelFactory;
        private readonly StartTranslations _translations;

        public TccStartWorkflowStepDefinition(
            string workflowName,
            string modelName,
            IWizardViewModelFactory wizardViewModelFactory,
            StartTranslations translations)
        {
            // Null, empty or whitespace names are rejected with ArgumentException; for example " "
            // as workflowName throws before any field is assigned.
            if (string.IsNullOrWhiteSpace(workflowName))
            {
                throw new ArgumentException("'workflowName' cannot be null or whitespace.", nameof(workflowName));
            }

            if (string.IsNullOrWhiteSpace(modelName))
            {
                throw new ArgumentException("'modelName' cannot be null or whitespace.", nameof(modelName));
            }

            _wizardViewModelFactory = wizardViewModelFactory ??
                                      throw new ArgumentNullException(nameof(wizardViewModelFactory));

            _translations = translations ?? throw new ArgumentNullException(nameof(translations));

            WorkflowName = workflowName;
            _modelName = modelName;
        }

        public override string WorkflowName { get; }
        public override StepPosition Position { get; } = StepPosition.First;
        public override int StepOrder { get; } = 0;

        /// <summary>
        /// The same step configuration is built for whatever state type is requested. Only
        /// cancelling is offered, since moving back, suspending and finishing are all off, and the
        /// step is marked transient.
        /// </summary>
        protected override IWorkflowStep<TState> CreateStep<TState>()
        {
            return new SimpleWorkflowStep<TState>(_wizardViewModelFactory, _modelName,
                ChangeableString.Create(_translations, x => x.Header))
            {
                CanMoveBack = false,
                CanCancel = true,
                CanSuspend = false,
                CanFinish = false,
                IsTransient = true
            };
        }
    }
}
