/*
 * Workflow step whose screen model is a fixed view-model type TModel, created through the wizard
 * view-model factory and then passed to an init action before the workflow gets it. It holds the
 * step's title, model names and capability flags, plus before/after actions set through chainable
 * methods. Its outgoing transition list is filled by SetTransitions and exposed read-only through
 * the Transitions property.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Exceptions;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.Workflow.Impl
{
    /// <summary>
    /// Generic implementation of <see cref="IWorkflowStep{TState}"/>. It also represents a step,
    /// but uses an explictely specified viewmodel in CreateScreenModel
    /// </summary>
    /// <typeparam name="TState"></typeparam>
    public class GenericWorkflowStep<TState, TModel> : IWorkflowStep<TState> where TModel : IWizardViewModel
    {
        private readonly IWizardViewModelFactory _wizardViewModelFactory;
        private readonly Action<TModel> _initAction;

        private readonly List<WorkflowStepTransition<TState>> _transitions =
            new List<WorkflowStepTransition<TState>>();

        public GenericWorkflowStep(IWizardViewModelFactory wizardViewModelFactory, Action<TModel> initAction, IChangeableString title, string modelName, string navigationModelName, string headerModelName, bool transitionOnly = false)
        {
            _wizardViewModelFactory = wizardViewModelFactory ?? throw new ArgumentNullException(nameof(wizardViewModelFactory));
            _initAction = initAction;
            NavigationModelName = navigationModelName;
            Title = title;
            ModelName = modelName;
            _wizardViewModelFactory = wizardViewModelFactory;
            // Wraps the live list rather than a snapshot, so transitions added later by
            // SetTransitions appear here.
            Transitions = new ReadOnlyCollection<WorkflowStepTransition<TState>>(_transitions);
            HeaderModelName = headerModelName;
            TransitionOnly = transitionOnly;
        }

        public IChangeableString Title { get; }

        public string ModelName { get; }

        public IReadOnlyCollection<WorkflowStepTransition<TState>> Transitions { get; }


        /// <summary>
        /// An empty call is a no-op; otherwise exactly one transition must be Default, so a call
        /// with two defaults or none throws before any transition is stored.
        /// </summary>
        public void SetTransitions(params WorkflowStepTransition<TState>[] transitions)
        {
            if (transitions.Length == 0)
                return;

            var defaultCount = transitions.Count(x => x.Default);
            if (defaultCount == 0)
                throw new CertificateWorkflowConstructionException(
                    "No default transition defined");

            if (defaultCount > 1)
                throw new CertificateWorkflowConstructionException(
                    "There can be only one default transition");

            // Calls accumulate: a second call appends its transitions to the first, and the
            // one-default rule is checked per call, not across calls.
            _transitions.AddRange(transitions);
        }

        public bool CanAbandon { get; set; }

        public bool CanFinish { get; set; }
        
        public bool CanCancel { get; set; }
        
        public bool CanMoveBack { get; set; }
        public bool CanSuspend { get; set; }
        public bool IsTransient { get; init; }
        public bool TransitionOnly { get; }

        public Func<TState, CancellationToken, Task> BeforeStepAction { get; private set; }

        public Func<TState, CancellationToken, Task> AfterStepAction { get; private set; }
        
        public string NavigationModelName { get; }
        public string HeaderModelName { get; }

        /// <summary>
        /// Returns this so BeforeStep and AfterStep can be chained; a later call replaces the
        /// earlier action.
        /// </summary>
        public GenericWorkflowStep<TState, TModel> BeforeStep(Func<TState, CancellationToken, Task> beforeStepAction)
        {
            BeforeStepAction = beforeStepAction ?? throw new ArgumentNullException(nameof(beforeStepAction));
            return this;
        }

        public GenericWorkflowStep<TState, TModel> AfterStep(Func<TState, CancellationToken, Task> afterStepAction)
        {
            AfterStepAction = afterStepAction ?? throw new ArgumentNullException(nameof(afterStepAction));
            return this;
        }

        public IWizardViewModel CreateScreenModel()
        {
            // An empty or null ModelName requests TModel by type alone; otherwise ModelName is
            // passed to pick the model.
            var res = string.IsNullOrEmpty(ModelName)
                ? _wizardViewModelFactory.CreateModel<TModel>()
                : _wizardViewModelFactory.CreateModel<TModel>(ModelName);

            // The init action runs on every created model before it is returned, so each screen
            // starts configured.
            _initAction(res);
            return res;
        }

        /// <summary>
        /// Hands the model back to the same factory that created it.
        /// </summary>
        public void ReleaseScreenModel(IWizardViewModel model)
        {
            _wizardViewModelFactory.ReleaseModel(model);
        }
    }
}
