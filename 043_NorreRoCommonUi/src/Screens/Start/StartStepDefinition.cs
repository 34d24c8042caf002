/*
 * Defines the opening step of a named workflow: it reports a First position with order 0. When
 * asked, it builds a SimpleWorkflowStep that shows the model named at construction. That step
 * takes its title from the Start Header translation and uses a fixed header model name. The
 * constructor rejects blank names and null dependencies before storing anything, so CreateStep can
 * rely on every field being set.
 */
using System;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Impl;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.Start
{
  internal class StartStepDefinition : WorkflowStepDefinitionBase
  {
    private readonly string _modelName;
    private readonly IWizardViewModelFactory _wizardViewModelFactory;
    private readonly StartTranslations _translations;

    public StartStepDefinition(
      string workflowName,
      string modelName,
      IWizardViewModelFactory wizardViewModelFactory,
      StartTranslations translations)
    {
      if (string.IsNullOrWhiteSpace(workflowName))
      {
        throw new ArgumentException(
          $"'{nameof(workflowName)}' cannot be null or whitespace.", nameof(workflowName));
      }

      if (string.IsNullOrWhiteSpace(modelName))
      {
        throw new ArgumentException(
          $"'{nameof(modelName)}' cannot be null or whitespace.", nameof(modelName));
      }

      _wizardViewModelFactory = wizardViewModelFactory ?? throw new ArgumentNullException(nameof(wizardViewModelFactory));
      _translations = translations ?? throw new ArgumentNullException(nameof(translations));

      WorkflowName = workflowName;
      _modelName = modelName;
    }

    public override string WorkflowName { get; }

    public override StepPosition Position => StepPosition.First;

    public override int StepOrder => 0;

    protected override IWorkflowStep<TState> CreateStep<TState>()
    {
      // The built step only allows cancelling: moving back, suspending and finishing are all
      // switched off. It is also marked transient.
      var simpleWorkflowStep = new SimpleWorkflowStep<TState>(
        _wizardViewModelFactory, _modelName, _translations.Using(x => x.Header),
        headerModelName: @"DEFAULT-CERTIFICATE-HEADER"
        )
      {
        CanMoveBack = false,
        CanCancel = true,
        CanSuspend = false,
        CanFinish = false,
        IsTransient = true,
      };

      return simpleWorkflowStep;
    }
  }
}
