/*
 * Describes the resume step of a named workflow. It checks and keeps the workflow name, the model
 * name and the services it needs, and places the step at the InitResume position with order 0. On
 * request it builds a SimpleWorkflowStep whose header text comes from StartTranslations.
 * CreateStep is a protected override, so it is reached through the base class.
 */
using System;
using NorreRo.CommonUi.Screens.Start;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Impl;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.InitResume
{
    /// <summary>
    /// Step definition for the resume step.
    /// </summary>
    internal class ResumeStepDefinition : WorkflowStepDefinitionBase
    {
        private readonly string _modelName;

        private readonly IWizardViewModelFactory _wizardViewModelFactory;
        private readonly StartTranslations _translations;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ResumeStepDefinition(
            string workflowName,
            string modelName,
            IWizardViewModelFactory wizardViewModelFactory,
            StartTranslations translations)
            : base()
        {
            // Both names are rejected when null, empty or whitespace-only, so a step can't be
            // built with a blank name. Both services must also be non-null.
            if (String.IsNullOrWhiteSpace(workflowName))
                throw new ArgumentException($"'{nameof(workflowName)}' cannot be null or whitespace.", nameof(workflowName));
            if (String.IsNullOrWhiteSpace(modelName))
                throw new ArgumentException($"'{nameof(modelName)}' cannot be null or whitespace.", nameof(modelName));
            _wizardViewModelFactory = wizardViewModelFactory ?? throw new ArgumentNullException(nameof(wizardViewModelFactory));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));

            WorkflowName = workflowName;
            _modelName = modelName;
        }

        public override string WorkflowName { get; }
        public override StepPosition Position => StepPosition.InitResume;
        public override int StepOrder => 0;

        protected override IWorkflowStep<TState> CreateStep<TState>()
        {
            // The header is bound to StartTranslations.Header, not to a resume-specific text. The
            // step can be cancelled but not moved back from, suspended or finished, and it is
            // flagged transient.
            var step = new SimpleWorkflowStep<TState>(
                _wizardViewModelFactory,
                _modelName,
                ChangeableString.Create(_translations, x => x.Header),
                headerModelName: "DEFAULT-CERTIFICATE-HEADER"
            )
            {
                CanMoveBack = false,
                CanCancel = true,
                CanSuspend = false,
                CanFinish = false,
                IsTransient = true
            };
            return step;
        }
    }
}
