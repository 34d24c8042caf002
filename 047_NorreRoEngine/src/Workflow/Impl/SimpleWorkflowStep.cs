/*
 * Workflow step whose screen model is looked up purely by ModelName from the wizard view-model
 * factory, so steps can be declared without a custom view-model type. It carries a title, model
 * names, a step name, capability flags, optional before/after actions and outgoing transitions.
 * The actions can be given as async delegates or as plain synchronous actions. Transitions are
 * added through SetTransitions and read through the read-only Transitions view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Exceptions;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.Workflow.Impl
{
    /// <summary>
    /// Implementation of <see cref="IWorkflowStep{TState}"/> which represents a step. It's generic,
    /// because the model is obtained from the resolver via ModelName, so no custom code is needed
    /// to build a step. If there is a need to specify a special viewmodel, then use
    /// <see cref="GenericWorkflowStep{TState,TModel}"/>
    /// </summary>
    /// <typeparam name="TState"></typeparam>
    public class SimpleWorkflowStep<TState> : IWorkflowStep<TState>
    {
        private readonly IWizardViewModelFactory _wizardViewModelFactory;

        private readonly List<WorkflowStepTransition<TState>> _transitions =
            new List<WorkflowStepTransition<TState>>();

        public SimpleWorkflowStep(IWizardViewModelFactory wizardViewModelFactory, string viewModelName, IChangeableString title, string navigationModelName = null, string headerModelName = null, string stepName = null, bool transitionOnly = false)
        {
            _wizardViewModelFactory = wizardViewModelFactory ?? throw new ArgumentNullException(nameof(wizardViewModelFactory));
            ModelName = viewModelName;
            NavigationModelName = navigationModelName;
            HeaderModelName = headerModelName;
            Title = title;
            _wizardViewModelFactory = wizardViewModelFactory;
            // Read-only wrapper over the live list, so later SetTransitions calls show up here.
            Transitions = new ReadOnlyCollection<WorkflowStepTransition<TState>>(_transitions);
            // A missing step name falls back to the view-model name: with viewModelName "Summary"
            // and no stepName, StepName is "Summary".
            StepName = string.IsNullOrEmpty(stepName) ? viewModelName : stepName;
            TransitionOnly = transitionOnly;
        }

        public string NavigationModelName { get; }
        public string HeaderModelName { get; }
        public string ModelName { get; }
        public string StepName { get; }
        public bool TransitionOnly { get; }

        public IChangeableString Title { get; }

        public IReadOnlyCollection<WorkflowStepTransition<TState>> Transitions { get; }

        /// <summary>
        /// Unlike the generic step, zero defaults are accepted. A call is rejected only when it
        /// marks two or more transitions Default, and then nothing from that call is stored. An
        /// empty call changes nothing.
        /// </summary>
        public void SetTransitions(params WorkflowStepTransition<TState>[] transitions)
        {
            if (transitions.Length == 0)
                return;

            var defaultCount = transitions.Count(x => x.Default);

            if (defaultCount > 1)
                throw new CertificateWorkflowConstructionException(
                    "There can be only one default transition");

            // Transitions from repeated calls are appended, and the default count is checked only
            // within each call.
            _transitions.AddRange(transitions);
        }

        public bool CanFinish { get; set; }

        public bool CanAbandon { get; set; }

        public bool CanCancel { get; set; }
        
        public bool CanMoveBack { get; set; }

        public bool CanSuspend { get; set; }
        public bool IsTransient { get; init; }

        public Func<TState, CancellationToken, Task> BeforeStepAction { get; private set; }

        public Func<TState, CancellationToken, Task> AfterStepAction { get; private set; }

        public SimpleWorkflowStep<TState> BeforeStep(Func<TState, CancellationToken, Task> beforeStepAction)
        {
            BeforeStepAction = beforeStepAction ?? throw new ArgumentNullException(nameof(beforeStepAction));
            return this;
        }

        /// <summary>
        /// Adapts a synchronous action to the async shape: the wrapper ignores the token and
        /// returns a completed task, so an exception from the action is thrown directly from the
        /// delegate call rather than as a faulted task.
        /// </summary>
        public SimpleWorkflowStep<TState> BeforeStep(Action<TState> beforeAction)
        {
            if (beforeAction == null)
                throw new ArgumentNullException(nameof(beforeAction));

            BeforeStepAction = (state, _) =>
            {
                beforeAction(state);
                return Task.CompletedTask;
            };

            return this;
        }

        public SimpleWorkflowStep<TState> AfterStep(Func<TState, CancellationToken, Task> afterStepAction)
        {
            AfterStepAction = afterStepAction ?? throw new ArgumentNullException(nameof(afterStepAction));
            return this;
        }

        /// <summary>
        /// Same adaptation as the synchronous BeforeStep; like every setter here, it replaces any
        /// action set before and returns this for chaining.
        /// </summary>
        public SimpleWorkflowStep<TState> AfterStep(Action<TState> afterStepAction)
        {
            if (afterStepAction == null)
                throw new ArgumentNullException(nameof(afterStepAction));

            AfterStepAction = (state, _) =>
            {
                afterStepAction(state);
                return Task.CompletedTask;
            };

            return this;
        }

        public IWizardViewModel CreateScreenModel()
        {
            // The model is requested as IWizardViewModel by name only, so ModelName must identify
            // the concrete model; no init callback is applied.
            return _wizardViewModelFactory.CreateModel<IWizardViewModel>(ModelName);
        }

        public void ReleaseScreenModel(IWizardViewModel model)
        {
            // The model goes back to the factory that created it.
            _wizardViewModelFactory.ReleaseModel(model);
        }
    }
}
