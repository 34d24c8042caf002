/*
 * Runs a certificate wizard as a graph of steps. A derived class builds the graph in
 * BuildWorkflow, and the base wraps it with Init, Finish, InitResume and Resume step definitions,
 * then shows one step at a time through the interaction broker. After that, the navigation hub's
 * events drive the flow: a can-execute query is answered from the current step's flags, view model
 * validity and transition conditions, and an executed command is routed to forward, back, finish,
 * cancel or suspend handling. CurrentStep, CurrentViewModel, History and WorkflowState are shared
 * by all these paths. Run, Resume and RunDialog each set WorkflowState and enter the first step,
 * which the hub's commands then act on.
 */
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Exceptions;
using NorreRo.Engine.Workflow.Impl;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.WPF.MVVM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Engine.Workflow
{
    /// <summary>
    /// TState is the shared state object handed to every step action and transition condition; it
    /// is set per run by Run, Resume or RunDialog and is not replaced between steps.
    /// </summary>
    public abstract class WorkflowBase<TState> : IDisposable, IWorkflow<TState>, IWorkflowBase where TState : CertificateWorkflowState
    {
        /// <summary>
        /// Set only by Dispose(true), so a second Dispose call skips the cleanup.
        /// </summary>
        private bool _disposed;
        private readonly IWizardViewModelFactory _wizardViewModelFactory;
        private readonly IDialogContextFactory _dialogContextFactory;
        private readonly IWizardNavigationHub _wizardNavigator;
        /// <summary>
        /// Extra step definitions grouped by Position (Init, Finish, InitResume, Resume) and
        /// spliced around the graph from BuildWorkflow; a null argument becomes an empty set, in
        /// which case no expansion happens.
        /// </summary>
        private readonly IEnumerable<IWorkflowStepDefinition> _stepDefinitions;
        /// <summary>
        /// Scope owned by this workflow: disposed and cleared on the first Dispose(true).
        /// </summary>
        private IDisposable _workflowScope;
        private readonly IScreenMonitorService _screenMonitorService;
        private IWizardViewModel _currentViewModel;

        /// <summary>
        /// Creates a workflow. In the description below "step" is a reference to a step defined by this method.
        /// <para>Some rules:</para>
        /// <para>1) every non-last workflow step definition must declare at least one transition</para>
        /// <para>2) the Initial Step must always be the very first call in the method</para>
        /// <para>3) the following consistency rules must be respected -</para>
        /// <para>- cannot use a Step result before the step has been initialized</para>
        /// <para>- on each path leading to a step defintion the step must be initialized</para>
        /// <para>- initial step must be targeted by some other step somewhere</para>
        /// </summary>
        protected abstract Task<IWorkflowStep<TState>> BuildWorkflow(CancellationToken cancellationToken);

        /// <summary>
        /// Resume while Resume replays steps, Regular otherwise; in Resume mode NavigateForward
        /// skips saving the view model.
        /// </summary>
        protected WorkflowRunMode RunMode { get; private set; }
        protected INavigationAutomation NavigationAutomation { get; }
        protected IWizardModelInteractionBroker WizardInteractionBroker { get; }

        /// <summary>
        /// Gates Next, Finish and Suspend, but not Previous, Cancel or Abandon; false whenever
        /// there is no view model. Virtual, so a derived class can add its own conditions.
        /// </summary>
        protected virtual bool CurrentViewModelWorkflowAccessible
        {
            get
            {
                return CurrentViewModel != null && CurrentViewModel.IsValid;
            }
        }

        /// <summary>
        /// Token source for navigation started by hub commands and for transition checks in
        /// AnyTransitions; those paths use its token rather than the token passed to Run. Disposed
        /// by Dispose.
        /// </summary>
        protected CancellationTokenSource CancellationTokenSource { get; } = new CancellationTokenSource();
        /// <summary>
        /// Non-transient steps left by Next, most recent on top. Back pops from it; an empty stack
        /// both hides Prev when a step is entered and makes NavigateBack do nothing.
        /// </summary>
        protected Stack<IWorkflowStep<TState>> History { get; } = new Stack<IWorkflowStep<TState>>();

        protected WorkflowBase(IDisposable workflowScope,
                                IEnumerable<IWorkflowStepDefinition> stepDefinitions,
                                IWizardModelInteractionBroker interactionBroker,
                                IWizardViewModelFactory wizardViewModelFactory,
                                INavigationAutomation navigationAutomation,
                                IDialogContextFactory dialogContextFactory,
                                IWizardNavigationHub wizardNavigator,
                                IScreenMonitorService screenMonitorService)
        {
            WizardInteractionBroker = interactionBroker ?? throw new ArgumentNullException(nameof(interactionBroker));
            _workflowScope = workflowScope ?? throw new ArgumentNullException(nameof(workflowScope));
            _wizardViewModelFactory = wizardViewModelFactory ?? throw new ArgumentNullException(nameof(wizardViewModelFactory));
            NavigationAutomation = navigationAutomation ?? throw new ArgumentNullException(nameof(navigationAutomation));
            _dialogContextFactory = dialogContextFactory ?? throw new ArgumentNullException(nameof(dialogContextFactory));
            _wizardNavigator = wizardNavigator ?? throw new ArgumentNullException(nameof(wizardNavigator));
            // A null definition list is allowed, unlike every other dependency.
            _stepDefinitions = stepDefinitions ?? Enumerable.Empty<IWorkflowStepDefinition>();
            _screenMonitorService = screenMonitorService ?? throw new ArgumentNullException(nameof(screenMonitorService));
            // Subscribed for the workflow's whole life; the handlers read CurrentStep, so they
            // rely on a step having been entered.
            _wizardNavigator.QueryCanExecuteCommand += CanExecuteWorkflowCommandHandler;
            _wizardNavigator.NavigationCommandExecuted += WorkflowCommandExecutedHandler;
        }

        /// <summary>
        /// Step currently shown; set in GoToStep after the previous step's AfterStepAction has run
        /// and before the new step's BeforeStepAction.
        /// </summary>
        protected IWorkflowStep<TState> CurrentStep { get; private set; }

        protected IWizardViewModel CurrentViewModel
        {
            get
            {
                return _currentViewModel;
            }

            // Assigning a different model first hands the old one to
            // CurrentStep.ReleaseScreenModel, through whichever step is current at that moment.
            // Assigning the same instance again does nothing. Assigning null releases the current
            // model, as the On* methods and Dispose do.
            private set
            {
                if (!ReferenceEquals(CurrentViewModel, value))
                {
                    if (CurrentViewModel != null)
                    {
                        CurrentStep?.ReleaseScreenModel(CurrentViewModel);
                    }
                    _currentViewModel = value;
                }
            }
        }

        /// <summary>
        /// Keeps its default until Finish, Cancel or Suspend sets it, or a derived class does; Run
        /// and Resume return it once ShowWizard's task completes.
        /// </summary>
        protected WorkflowResult Result { get; set; }

        protected TState WorkflowState { get; private set; }

        /// <summary>
        /// Order matters: Initialize runs before BuildWorkflow so a derived class can prepare state
        /// the graph depends on, and the Init and Finish expansion happens before the first step is
        /// entered.
        /// </summary>
        public async Task<WorkflowResult> Run(TState state, CancellationToken cancellationToken)
        {
            WorkflowState = state ?? throw new ArgumentNullException(nameof(state));
            await Initialize(cancellationToken).ConfigureAwait(true);
            var initialStep = await BuildWorkflow(cancellationToken).ConfigureAwait(true);
            initialStep = await ExpandWorkflow(initialStep, cancellationToken).ConfigureAwait(true);
            await GoToStep(initialStep, cancellationToken).ConfigureAwait(true);
            await WizardInteractionBroker.ShowWizard().ConfigureAwait(true);
            return Result;
        }

        /// <summary>
        /// Rebuilds the graph and prepends InitResume definitions, then replays it with dialogs
        /// suppressed and saves skipped (RunMode Resume). The finally block restores Regular mode
        /// and dialogs even if the replay throws.
        /// </summary>
        public virtual async Task<WorkflowResult> Resume(TState state, CancellationToken cancellationToken)
        {
            WorkflowState = state ?? throw new ArgumentNullException(nameof(state));
            RunMode = WorkflowRunMode.Resume;
            await Initialize(cancellationToken).ConfigureAwait(true);
            var initialStep = await BuildWorkflow(cancellationToken).ConfigureAwait(true);
            initialStep = await ExpandInitResumeWokflow(initialStep, cancellationToken).ConfigureAwait(true);

            _dialogContextFactory.SuppressDialogs = true;
            try
            {
                await GoToStep(initialStep, cancellationToken).ConfigureAwait(true);
                await TraverseResumeSteps().ConfigureAwait(true);
                // With Resume definitions present, the reached step is kept, the wizard moves back
                // once, and whatever CurrentStep is after MovePrev is treated as the previous
                // step. Example: replay stops at C after B; if MovePrev lands on B, the Resume
                // chain is attached before C, B's transitions to C are redirected to the chain's
                // start, and that start is entered. If CurrentStep is still C, nothing is
                // redirected. GoToStep does not push onto History, so B is not put back on the
                // stack here.
                if (IsResumeExpandAvailable)
                {
                    var resumeStep = CurrentStep;
                    await NavigationAutomation.MovePrev().ConfigureAwait(true);
                    var expandedResumeStep = await ExpandResumeWokflow(CurrentStep, resumeStep, cancellationToken).ConfigureAwait(true);
                    await GoToStep(expandedResumeStep, cancellationToken).ConfigureAwait(true);
                }
            }
            finally
            {
                RunMode = WorkflowRunMode.Regular;
                _dialogContextFactory.SuppressDialogs = false;
            }

            await WizardInteractionBroker.ShowWizard().ConfigureAwait(true);
            return Result;
        }

        /// <summary>
        /// Replays Next while the current view model is valid and each move reaches another step,
        /// stopping on the first suspendable step reached. A null or invalid model, or a move the
        /// hub refuses (MoveNext still answers true), stops at once, and the starting step's
        /// CanSuspend is not checked before the first move.
        /// </summary>
        protected virtual async Task TraverseResumeSteps()
        {
            bool doneNav;
            do
            {
                doneNav = CurrentViewModel?.IsValid ?? false;
                if (doneNav)
                {
                    var from = CurrentStep;
                    doneNav = await NavigationAutomation.MoveNext().ConfigureAwait(true) && !ReferenceEquals(from, CurrentStep);
                }
            } while (doneNav && !CurrentStep.CanSuspend);
        }

        /// <summary>
        /// Same construction as Run, but the first step is shown in dialog mode and ShowWizard is
        /// not called; Result is returned as it stands right after the first step is set.
        /// </summary>
        public async Task<WorkflowResult> RunDialog(TState state, CancellationToken cancellationToken)
        {
            WorkflowState = state ?? throw new ArgumentNullException(nameof(state));
            await Initialize(cancellationToken).ConfigureAwait(true);
            var initialStep = await BuildWorkflow(cancellationToken).ConfigureAwait(true);
            initialStep = await ExpandWorkflow(initialStep, cancellationToken).ConfigureAwait(true);
            await GoToStep(initialStep, cancellationToken, true).ConfigureAwait(true);
            return Result;
        }

        protected virtual Task<IWorkflowStep<TState>> ExpandWorkflow(IWorkflowStep<TState> initialStep, CancellationToken cancellationToken)
        {
            // Init definitions are attached highest StepOrder first, and each Attach result
            // becomes the new start. Example: orders 1, 2, 3 are attached as 3, 2, then 1, so
            // order 1's result is the final start step.
            var initSteps = from sd in _stepDefinitions where sd.Position == StepPosition.Init orderby sd.StepOrder descending select sd;
            foreach (var step in initSteps)
            {
                initialStep = step.Attach(initialStep);
            }
            // Finish definitions are attached lowest StepOrder first to each leaf found from the
            // start, with each Attach result becoming the next anchor; ToArray lets the same list
            // be reused for every leaf.
            var finishSteps = (from sd in _stepDefinitions where sd.Position == StepPosition.Finish orderby sd.StepOrder ascending select sd).ToArray();
            if (finishSteps.Length != 0)
            {
                // FindLastSteps is lazy, so each leaf's finish chain is attached while the walk is
                // still running.
                foreach (var step in FindLastSteps(initialStep))
                {
                    var last = step;
                    foreach (var finishStep in finishSteps)
                    {
                        last = finishStep.Attach(last);
                    }
                }
            }
            return Task.FromResult(initialStep);
        }

        /// <summary>
        /// Depth-first walk from the targets of the start step's transitions, yielding each
        /// reachable step without transitions once. The start step itself is never yielded. A null
        /// start, or one without transitions, yields nothing, so a single-step workflow gets no
        /// Finish steps.
        /// </summary>
        protected static IEnumerable<IWorkflowStep<TState>> FindLastSteps(IWorkflowStep<TState> step)
        {
            if (step?.Transitions.Any() != true)
            {
                yield break;
            }
            // The Stack constructor pushes in sequence order, so the last transition's target is
            // popped first.
            Stack<IWorkflowStep<TState>> stepsStack = new Stack<IWorkflowStep<TState>>(step.Transitions.Select(t => t.TargetStep));
            var visited = new HashSet<IWorkflowStep<TState>>();
            while (stepsStack.Count > 0)
            {
                var thisStep = stepsStack.Pop();
                // The visited set stops cycles and duplicates. Example: with A→B, A→C, B→D and
                // C→D, the walk pops C, then D (yielded), then B, then D again, which is skipped,
                // so D is yielded once.
                if (!visited.Add(thisStep))
                {
                    continue;
                }
                if (thisStep.Transitions.Any())
                {
                    foreach (var stepNext in thisStep.Transitions.Select(n => n.TargetStep))
                    {
                        stepsStack.Push(stepNext);
                    }
                }
                else
                {
                    yield return thisStep;
                }
            }
        }

        /// <summary>
        /// InitResume definitions are attached like Init ones, highest StepOrder first, with the
        /// last Attach result becoming the start. Unlike ExpandWorkflow, no Finish steps are added,
        /// and a null start throws.
        /// </summary>
        protected virtual Task<IWorkflowStep<TState>> ExpandInitResumeWokflow(IWorkflowStep<TState> initialStep, CancellationToken cancellationToken)
        {
            if (initialStep == null) throw new ArgumentNullException(nameof(initialStep));

            foreach (var step in from sd in _stepDefinitions where sd.Position == StepPosition.InitResume orderby sd.StepOrder descending select sd)
            {
                initialStep = step.Attach(initialStep);
            }
            return Task.FromResult(initialStep);
        }

        /// <summary>
        /// True when any Resume definition exists; Resume uses it to decide whether to step back
        /// and splice.
        /// </summary>
        protected bool IsResumeExpandAvailable
        {
            get => _stepDefinitions.Any(sd => sd.Position == StepPosition.Resume);
        }

        protected virtual Task<IWorkflowStep<TState>> ExpandResumeWokflow(IWorkflowStep<TState> prevStep, IWorkflowStep<TState> resumeStep, CancellationToken cancellationToken)
        {
            if (prevStep == null) throw new ArgumentNullException(nameof(prevStep));
            if (resumeStep == null) throw new ArgumentNullException(nameof(resumeStep));
            var step = resumeStep;

            // Resume definitions are attached around resumeStep highest StepOrder first; step ends
            // as the chain's start.
            foreach (var rs in from sd in _stepDefinitions where sd.Position == StepPosition.Resume orderby sd.StepOrder descending select sd)
            {
                step = rs.Attach(step);
            }
            // When prevStep is resumeStep, there is no earlier step to redirect. Otherwise only
            // prevStep's transitions whose target is exactly resumeStep are cloned to target the
            // chain start; the other transitions keep their instances and conditions.
            if (!ReferenceEquals(prevStep, resumeStep))
            {
                prevStep.SetTransitions(prevStep.Transitions.Select(t => ReferenceEquals(t.TargetStep, resumeStep) ? t.CloneWithTarget(step) : t).ToArray());
            }
            return Task.FromResult(step);
        }

        /// <summary>
        /// Raised by OnFinish, OnCancel and OnSuspend; an override that does not call the base
        /// skips it.
        /// </summary>
        public event EventHandler<GenericEventArgs<WorkflowResult>> RunCompleted;

        /// <summary>
        /// Hook run before BuildWorkflow in every entry point; does nothing by default.
        /// </summary>
        protected virtual Task Initialize(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        private async Task GoToStep(IWorkflowStep<TState> step, CancellationToken cancellationToken, bool dialog = false)
        {
            // The leaving step's AfterStepAction runs before the new step's screen model is
            // created, on Back as well as Next. Nothing runs on the first entry, since CurrentStep
            // is still null.
            if (CurrentStep?.AfterStepAction != null)
            {
                await CurrentStep.AfterStepAction(WorkflowState, cancellationToken).ConfigureAwait(true);
            }
            IWizardViewModel stepModel = step.CreateScreenModel();
            // Footer commands are built from the step's flags. Prev needs both CanMoveBack and a
            // non-empty History, so the first step never offers it; Next needs a transition whose
            // condition is true right now.
            WorkflowCommands commands = WorkflowCommands.None;
            if (step.CanSuspend) commands |= WorkflowCommands.Suspend;
            if (step.CanCancel) commands |= WorkflowCommands.Cancel;
            if (step.CanFinish) commands |= WorkflowCommands.Finish;
            if (step.CanAbandon) commands |= WorkflowCommands.Abandon;

            if (step.CanMoveBack && History.Any())
            {
                commands |= WorkflowCommands.Prev;
            }
            if (await AnyTransitions(step).ConfigureAwait(true))
            {
                commands |= WorkflowCommands.Next;
            }

            // CurrentStep is set before BeforeStepAction runs and before the view model is
            // assigned.
            CurrentStep = step;
            if (CurrentStep.BeforeStepAction != null)
            {
                await CurrentStep.BeforeStepAction(WorkflowState, cancellationToken).ConfigureAwait(true);
            }
            CurrentViewModel = stepModel;

            // Entry is logged under the title text before the broker shows the step.
            await _screenMonitorService.LogScreenEnteredData(step.Title.ToString()).ConfigureAwait(true);

            await WizardInteractionBroker.SetWizardStep(stepModel, step.Title, commands, dialog ? WizardStepMode.Dialog : WizardStepMode.Regular, step.NavigationModelName, step.HeaderModelName, cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Tries the conditions in order and stops at the first true one, using the workflow's own
        /// token source rather than a caller's token.
        /// </summary>
        private async Task<bool> AnyTransitions(IWorkflowStep<TState> step)
        {
            foreach (var t in step.Transitions)
            {
                if (await t.CanTransit(WorkflowState, CancellationTokenSource.Token).ConfigureAwait(true))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Bridges the hub's void event signature to the async check; the block is applied only
        /// after the evaluation finishes.
        /// </summary>
        private async void CanExecuteWorkflowCommandHandler(object sender, QueryCanExecuteWorkflowCommandEventArgs e)
        {
            await HandleCanExecuteWorkflowCommandRequest(e).ConfigureAwait(continueOnCapturedContext: true);
        }

        private async Task HandleCanExecuteWorkflowCommandRequest(QueryCanExecuteWorkflowCommandEventArgs args)
        {
            if (!await EvaluateCanExecuteWorkflowCommand(args).ConfigureAwait(true))
            {
                args.BlockCommandExecution();
            }
        }

        /// <summary>
        /// Abandon, Previous and Cancel depend only on the step's flags. Next, Finish and Suspend
        /// also need CurrentViewModelWorkflowAccessible, and Next additionally needs a transition
        /// whose condition holds. Previous does not check History here, unlike the footer built in
        /// GoToStep. Any other command throws NotSupportedException.
        /// </summary>
        protected virtual async Task<bool> EvaluateCanExecuteWorkflowCommand(QueryCanExecuteWorkflowCommandEventArgs args)
        {
            if (args == null) throw new ArgumentNullException(nameof(args));

            switch (args.Command)
            {
                case WorkflowCommand.Abandon:
                    return CurrentStep.CanAbandon;

                case WorkflowCommand.Previous:
                    return CurrentStep.CanMoveBack;

                case WorkflowCommand.Next:
                    return CurrentViewModelWorkflowAccessible && await AnyTransitions(CurrentStep).ConfigureAwait(true);

                case WorkflowCommand.Cancel:
                    return CurrentStep.CanCancel;

                case WorkflowCommand.Finish:
                    return CurrentStep.CanFinish && CurrentViewModelWorkflowAccessible;

                case WorkflowCommand.Suspend:
                    return CurrentStep.CanSuspend && CurrentViewModelWorkflowAccessible;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Exit is logged here for every command except Cancel, which Cancel logs itself, so a
        /// cancel is logged once.
        /// </summary>
        private async Task WorkflowCommandExecutedHandler(object sender, WorkflowCommandExecutedEventArgs e)
        {
            if (e.ExecutedCommand is not WorkflowCommand.Cancel)
            {
                await _screenMonitorService.LogScreenExitedData(e.ExecutedCommand, WorkflowState).ConfigureAwait(true);
            }
            await WorkflowCommandExecuted(e).ConfigureAwait(true);
        }

        /// <summary>
        /// Routes executed commands to their handlers with the workflow's own token. Abandon and
        /// any other command fall to the default and do nothing unless a derived class overrides
        /// this method.
        /// </summary>
        protected virtual Task WorkflowCommandExecuted(WorkflowCommandExecutedEventArgs args)
        {
            if (args == null) throw new ArgumentNullException(nameof(args));
            switch (args.ExecutedCommand)
            {
                case WorkflowCommand.Previous:
                    return NavigateBack(CancellationTokenSource.Token);

                case WorkflowCommand.Next:
                    return NavigateForward(CancellationTokenSource.Token);

                case WorkflowCommand.Cancel:
                    return Cancel(CancellationTokenSource.Token);

                case WorkflowCommand.Finish:
                    return Finish(CancellationTokenSource.Token);

                case WorkflowCommand.Suspend:
                    return Suspend(CancellationTokenSource.Token);

                default:
                    return Task.CompletedTask;
            }
        }

        /// <summary>
        /// A failed Save stops the finish with nothing changed; without a view model there is
        /// nothing to save. Then the step's AfterStepAction runs, OnFinish raises RunCompleted,
        /// Result is set and the wizard is closed, in that order.
        /// </summary>
        protected async Task Finish(CancellationToken cancellationToken)
        {
            if (CurrentViewModel != null)
            {
                if (!await CurrentViewModel.Save(cancellationToken).ConfigureAwait(true))
                {
                    return;
                }
            }

            if (CurrentStep?.AfterStepAction != null)
            {
                await CurrentStep.AfterStepAction(WorkflowState, cancellationToken).ConfigureAwait(true);
            }

            await OnFinish(cancellationToken).ConfigureAwait(true);
            Result = WorkflowResult.Finished;
            WizardInteractionBroker.Close();
        }

        /// <summary>
        /// Raises RunCompleted with Finished before Result is set, then releases the current view
        /// model; handlers get the outcome from the event arguments.
        /// </summary>
        protected virtual Task OnFinish(CancellationToken cancellationToken)
        {
            RunCompleted?.Invoke(this, new GenericEventArgs<WorkflowResult>(WorkflowResult.Finished));
            CurrentViewModel = null;
            return Task.CompletedTask;
        }

        /// <summary>
        /// No save and no AfterStepAction here, unlike Finish and Suspend.
        /// </summary>
        protected async Task Cancel(CancellationToken cancellationToken)
        {
            await _screenMonitorService.LogScreenExitedData(WorkflowCommand.Cancel, WorkflowState).ConfigureAwait(true);
            await OnCancel(cancellationToken).ConfigureAwait(true);
            Result = WorkflowResult.Cancelled;
            WizardInteractionBroker.Close();
        }

        protected virtual Task OnCancel(CancellationToken cancellationToken)
        {
            RunCompleted?.Invoke(this, new GenericEventArgs<WorkflowResult>(WorkflowResult.Cancelled));
            CurrentViewModel = null;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Unlike Finish, the view model is not saved before the AfterStepAction runs.
        /// </summary>
        protected async Task Suspend(CancellationToken cancellationToken)
        {
            if (CurrentStep?.AfterStepAction != null)
            {
                await CurrentStep.AfterStepAction(WorkflowState, cancellationToken).ConfigureAwait(true);
            }

            await OnSuspend(cancellationToken).ConfigureAwait(true);
            Result = WorkflowResult.Suspended;
            WizardInteractionBroker.Close();
        }

        protected virtual Task OnSuspend(CancellationToken cancellationToken)
        {
            RunCompleted?.Invoke(this, new GenericEventArgs<WorkflowResult>(WorkflowResult.Suspended));
            CurrentViewModel = null;
            return Task.CompletedTask;
        }

        private async Task NavigateForward(CancellationToken cancellationToken)
        {
            // Saving is skipped in Resume mode; in Regular mode a failed Save keeps the user on
            // the step.
            if (CurrentViewModel != null && (RunMode is WorkflowRunMode.Regular) && !await CurrentViewModel.Save(cancellationToken).ConfigureAwait(true))
            {
                return;
            }

            IWorkflowStep<TState> nextStep = null;
            // The first transition whose condition holds wins, so the order of transitions
            // matters: a WhenDefault transition, whose condition is always true, shadows any
            // transition listed after it.
            foreach (var transition in CurrentStep.Transitions)
            {
                if (await transition.CanTransit(WorkflowState, cancellationToken).ConfigureAwait(true))
                {
                    nextStep = transition.TargetStep;
                    break;
                }
            }
            // A step none of whose transitions hold at this point is treated as a broken graph.
            if (nextStep == null)
            {
                throw new CertificateWorkflowConstructionException($"Incorrect workflow. Could not find a next step to go to.");
            }

            // A transient step is not pushed, so Back from the next step skips it. Instead, the
            // step below it in History has its transitions to the transient step redirected to
            // nextStep. Example: with A→T→C and T transient, after leaving T, A's transition to T
            // now targets C, so a later Next from A goes straight to C.
            if (CurrentStep.IsTransient)
            {
                if (History.Count > 0)
                {
                    var historyStep = History.Peek();
                    historyStep.SetTransitions(historyStep.Transitions.Select(t => ReferenceEquals(t.TargetStep, CurrentStep) ? t.CloneWithTarget(nextStep) : t).ToArray());
                }
            }
            else
            {
                History.Push(CurrentStep);
            }

            await GoToStep(nextStep, cancellationToken).ConfigureAwait(true);
            // A transition-only step is passed straight through with another Next; its
            // AfterStepAction still runs when it is left.
            if (CurrentStep.TransitionOnly)
            {
                await NavigationAutomation.MoveNext().ConfigureAwait(true);
            }
        }

        private async Task NavigateBack(CancellationToken cancellationToken)
        {
            // The popped step is not re-pushed here; it is pushed again when Next leaves it.
            if (!History.Any())
            {
                return;
            }
            var backStep = History.Pop();
            await GoToStep(backStep, cancellationToken).ConfigureAwait(true);
            // Moving back onto a transition-only step continues back past it.
            if (CurrentStep.TransitionOnly)
            {
                await NavigationAutomation.MovePrev().ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Builds a step whose view model is resolved by name through the factory. Ops default to
        /// MoveBack and Cancel, and each ScreenOps flag maps to the matching Can* property.
        /// </summary>
        protected SimpleWorkflowStep<TState> Step(string modelName, IChangeableString title, ScreenOps ops = ScreenOps.MoveBack | ScreenOps.Cancel, string navigationModelName = null, string headerModelName = null, bool transitionOnly = false)
        {
            return new(_wizardViewModelFactory, modelName, title, navigationModelName, headerModelName, transitionOnly: transitionOnly)
            {
                CanMoveBack = ops.HasFlag(ScreenOps.MoveBack),
                CanCancel = ops.HasFlag(ScreenOps.Cancel),
                CanSuspend = ops.HasFlag(ScreenOps.Suspend),
                CanFinish = ops.HasFlag(ScreenOps.Finish),
                CanAbandon = ops.HasFlag(ScreenOps.Abandon)
            };
        }

        /// <summary>
        /// The form another version calls with its own parameter names; the same step as above.
        /// </summary>
        protected SimpleWorkflowStep<TState> Step(string name, IChangeableString description, ScreenOps operation)
        {
            return Step(modelName: name, title: description, ops: operation);
        }

        /// <summary>
        /// A hidden step (a stage switch) is passed straight through, as a transition-only step.
        /// </summary>
        protected SimpleWorkflowStep<TState> Step(string modelName, IChangeableString title, ScreenOps ops, bool hiddenStep)
        {
            return Step(modelName, title, ops, transitionOnly: hiddenStep);
        }

        /// <summary>
        /// The form another version calls for a nested test workflow's step. The footer's commands
        /// are checked against the current workflow's step only; the callers pass false, asking for
        /// no check of the enclosing workflows' footers.
        /// </summary>
        protected SimpleWorkflowStep<TState> Step(string modelName, IChangeableString title, ScreenOps ops, string navigationModelName, bool checkRecursiveFooterInteractions)
        {
            return Step(modelName, title, ops, navigationModelName, headerModelName: null);
        }

        /// <summary>
        /// Defines a concrete step for the workflow.
        /// </summary>
        /// <typeparam name="TModel">Type of the view model for this step</typeparam>
        /// <param name="initAction">Initialization logic that will be executed when the step is reached.</param>
        /// <param name="title">Step title as presented on the wizard.</param>
        /// <param name="ops">Defines possible operations to perfomr from this step.</param>
        /// <returns>Workflow step.</returns>
        protected GenericWorkflowStep<TState, TModel> Step<TModel>(Action<TModel> initAction, IChangeableString title, ScreenOps ops = ScreenOps.MoveBack | ScreenOps.Cancel, string? navigationModelName = null, string headerModelName = null) where TModel : IWizardViewModel
        {
            // Same as the named form below, with modelName passed as null.
            return new GenericWorkflowStep<TState, TModel>(_wizardViewModelFactory, initAction, title, null, navigationModelName, headerModelName)
            {
                CanMoveBack = ops.HasFlag(ScreenOps.MoveBack),
                CanCancel = ops.HasFlag(ScreenOps.Cancel),
                CanSuspend = ops.HasFlag(ScreenOps.Suspend),
                CanFinish = ops.HasFlag(ScreenOps.Finish),
                CanAbandon = ops.HasFlag(ScreenOps.Abandon)
            };
        }

        /// <summary>
        /// Defines a concrete step for the workflow.
        /// </summary>
        /// <typeparam name="TModel">Type of the view model for this step</typeparam>
        /// <param name="modelName">View model name for the step. If not provided or non-existing, the presentation will be taken from <paramref name="initAction"/>.</param>
        /// <param name="initAction">Initialization logic that will be executed when the step is reached.</param>
        /// <param name="title">Step title as presented on the wizard.</param>
        /// <param name="ops">Defines possible operations to perfomr from this step.</param>
        /// <returns>Workflow step.</returns>
        protected GenericWorkflowStep<TState, TModel> Step<TModel>(string? modelName, Action<TModel> initAction, IChangeableString title, ScreenOps ops = ScreenOps.MoveBack | ScreenOps.Cancel, string? navigationModelName = null, string headerModelName = null) where TModel : IWizardViewModel
        {
            return new GenericWorkflowStep<TState, TModel>(_wizardViewModelFactory, initAction, title, modelName, navigationModelName, headerModelName)
            {
                CanMoveBack = ops.HasFlag(ScreenOps.MoveBack),
                CanCancel = ops.HasFlag(ScreenOps.Cancel),
                CanSuspend = ops.HasFlag(ScreenOps.Suspend),
                CanFinish = ops.HasFlag(ScreenOps.Finish),
                CanAbandon = ops.HasFlag(ScreenOps.Abandon)
            };
        }

        /// <summary>
        /// The form another version calls for steps that show the same model under different
        /// footers: the screen id names the step's navigation model (the footer registered under
        /// that name).
        /// </summary>
        protected GenericWorkflowStep<TState, TModel> Step<TModel>(string? modelName, Action<TModel> initAction, IChangeableString title, ScreenOps ops, string screenId) where TModel : IWizardViewModel
        {
            // screenId is passed only as the navigation model name; no header model name is set.
            return Step(modelName, initAction, title, ops, navigationModelName: screenId);
        }

        /// <summary>
        /// The condition receives the token passed to the check: the workflow's own token for
        /// footer queries, or the navigation token in NavigateForward.
        /// </summary>
        protected TransitionBuilder When(Func<TState, CancellationToken, Task<bool>> condition)
        {
            return new TransitionBuilder(condition);
        }

        /// <summary>
        /// Wraps a synchronous condition in a completed task; the token is ignored.
        /// </summary>
        protected TransitionBuilder When(Func<TState, bool> condition)
        {
            return new(((state, _) => Task.FromResult(condition(state))));
        }

        /// <summary>
        /// Always-true transition marked as default; it belongs last, since NavigateForward takes
        /// the first true condition.
        /// </summary>
        protected TransitionBuilder WhenDefault()
        {
            return new TransitionBuilder();
        }

        /// <summary>
        /// Holds a condition until GoTo pairs it with a target; one builder can produce several
        /// transitions sharing the same condition.
        /// </summary>
        protected class TransitionBuilder
        {
            private readonly Func<TState, CancellationToken, Task<bool>> _condition;
            private readonly bool _default;

            internal TransitionBuilder()
            {
                _condition = (_, _) => Task.FromResult<bool>(true);
                _default = true;
            }

            internal TransitionBuilder(Func<TState, CancellationToken, Task<bool>> condition)
            {
                _default = false;
                _condition = condition ?? throw new ArgumentNullException(nameof(condition));
            }

            public WorkflowStepTransition<TState> GoTo(IWorkflowStep<TState> targetStep)
            {
                if (targetStep == null) throw new ArgumentNullException(nameof(targetStep));

                return new WorkflowStepTransition<TState>(targetStep, _condition, _default);
            }
        }

        /// <summary>
        /// Only the managed path does work: Dispose(false) neither cleans up nor marks the object
        /// disposed. The view model is released through CurrentStep before the scope is disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!this._disposed)
                {
                    CurrentViewModel = null;
                    _workflowScope.Dispose();
                    _workflowScope = null;
                    CancellationTokenSource?.Dispose();
                }
                this._disposed = true;
            }
        }

        /// <summary>
        /// Runs the managed cleanup once; repeated calls find _disposed set and do nothing.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
