/*
 * Lets automated callers drive the wizard: each of MoveNext, MovePrev, Cancel, Finish and Suspend
 * first raises GoingTo so listeners can veto the command, then awaits the matching
 * IWizardNavigationHub call, and finally raises GoneTo with parameters flagged as automated. The
 * command and navigation parameter classes are mirror images that convert into each other
 * implicitly, so the same IsAutomated flag can pass between the two APIs.
 */
namespace NorreRo.Engine.Navigation.Automation
{
    using System;
    using System.Threading.Tasks;
    using global::NorreRo.Engine.Integration;

    public class CanExecuteCommandEventArgs
        : EventArgs
    {
        public WorkflowCommand Command { get; }

        /// <summary>
        /// Starts true; every GoingTo handler sees the same instance, and the value left after all
        /// of them have run decides whether the command proceeds.
        /// </summary>
        public bool CanExecute { get; set; } = true;

        public CanExecuteCommandEventArgs(WorkflowCommand command)
        {
            Command = command;
        }
    }

    public class CommandParameters
    {
        public bool IsAutomated { get; }

        public CommandParameters(bool isAutomated)
        {
            IsAutomated = isAutomated;
        }

        /// <summary>
        /// A null NavigationParameters converts to null, not to a non-automated instance.
        /// </summary>
        public static implicit operator CommandParameters(NavigationParameters navParams)
        {
            return navParams == null ? null : new CommandParameters(navParams.IsAutomated);
        }

        public CommandParameters ToCommandParameters() => this;
    }

    public class CommandExecutedEventArgs
        : EventArgs
    {
        public WorkflowCommand Command { get; }

        public CommandParameters Parameters { get; }

        public CommandExecutedEventArgs(WorkflowCommand command, CommandParameters parameters = null)
        {
            Command = command;
            // May be null; the navigation methods in this class always pass an instance with
            // IsAutomated set to true.
            Parameters = parameters;
        }
    }

    public class NavigationAutomation
        : INavigationAutomation
    {
        private readonly IWizardNavigationHub _navigationHub;
        /// <summary>
        /// Subscriptions to GoingTo and GoneTo are kept in these event sources through the custom
        /// add and remove accessors, not in delegate fields.
        /// </summary>
        private readonly PRIRONOR.WPF.MVVM.WeakEventSource<CanExecuteCommandEventArgs> _beforeGoToEventManager = new PRIRONOR.WPF.MVVM.WeakEventSource<CanExecuteCommandEventArgs>();
        private readonly PRIRONOR.WPF.MVVM.WeakEventSource<CommandExecutedEventArgs> _goToEventManager = new PRIRONOR.WPF.MVVM.WeakEventSource<CommandExecutedEventArgs>();

        public NavigationAutomation(IWizardNavigationHub navigationHub)
        {
            if(navigationHub == null)
                throw new ArgumentNullException(nameof(navigationHub));

            _navigationHub = navigationHub;
        }

        public event EventHandler<CanExecuteCommandEventArgs> GoingTo
        {
            add { _beforeGoToEventManager.Subscribe(value); }
            remove { _beforeGoToEventManager.Unsubscribe(value); }
        }

        public event EventHandler<CommandExecutedEventArgs> GoneTo
        {
            add { _goToEventManager.Subscribe(value); }
            remove { _goToEventManager.Unsubscribe(value); }
        }

        public async Task<bool> MoveNext()
        {
            var commandArgs = new CanExecuteCommandEventArgs(WorkflowCommand.Next);
            // Raised synchronously before anything else; a veto returns false without calling the
            // hub or raising GoneTo.
            _beforeGoToEventManager.Raise(this, commandArgs);
            if (!commandArgs.CanExecute)
            {
                return false;
            }

            // ConfigureAwait(true) resumes on the captured context, so GoneTo handlers run on the
            // caller's context, such as the UI thread.
            await _navigationHub.MoveNext().ConfigureAwait(true);

            _goToEventManager.Raise(this, new CommandExecutedEventArgs(WorkflowCommand.Next, new CommandParameters(true)));

            // True only means GoingTo did not veto: WizardNavigationHub returns an already
            // completed task without raising its command when its own QueryCanExecuteCommand check
            // fails, and GoneTo is still raised.
            return true;
        }

        public async Task<bool> MovePrev()
        {
            var commandArgs = new CanExecuteCommandEventArgs(WorkflowCommand.Previous);
            // Same veto, hub call and notification sequence as MoveNext, with
            // WorkflowCommand.Previous mapped to the hub's MoveBack.
            _beforeGoToEventManager.Raise(this, commandArgs);
            if (!commandArgs.CanExecute)
            {
                return false;
            }

            await _navigationHub.MoveBack().ConfigureAwait(true);

            _goToEventManager.Raise(this, new CommandExecutedEventArgs(WorkflowCommand.Previous, new CommandParameters(true)));

            return true;
        }

        public async Task<bool> Cancel()
        {
            // Cancel, Finish and Suspend repeat the MoveNext sequence, calling CancelWorkflow,
            // FinishWorkflow and SuspendWorkflow on the hub.
            var commandArgs = new CanExecuteCommandEventArgs(WorkflowCommand.Cancel);
            _beforeGoToEventManager.Raise(this, commandArgs);
            if (!commandArgs.CanExecute)
            {
                return false;
            }

            await _navigationHub.CancelWorkflow().ConfigureAwait(true);

            _goToEventManager.Raise(this, new CommandExecutedEventArgs(WorkflowCommand.Cancel, new CommandParameters(true)));

            return true;
        }

        public async Task<bool> Finish()
        {
            var commandArgs = new CanExecuteCommandEventArgs(WorkflowCommand.Finish);
            _beforeGoToEventManager.Raise(this, commandArgs);
            if (!commandArgs.CanExecute)
            {
                return false;
            }

            await _navigationHub.FinishWorkflow().ConfigureAwait(true);

            _goToEventManager.Raise(this, new CommandExecutedEventArgs(WorkflowCommand.Finish, new CommandParameters(true)));

            return true;
        }

        public async Task<bool> Suspend()
        {
            var commandArgs = new CanExecuteCommandEventArgs(WorkflowCommand.Suspend);
            _beforeGoToEventManager.Raise(this, commandArgs);
            if (!commandArgs.CanExecute)
            {
                return false;
            }

            await _navigationHub.SuspendWorkflow().ConfigureAwait(true);

            _goToEventManager.Raise(this, new CommandExecutedEventArgs(WorkflowCommand.Suspend, new CommandParameters(true)));

            return true;
        }
    }

    public class NavigationParameters
    {
        public bool IsAutomated { get; }

        public NavigationParameters(bool isAutomated)
        {
            IsAutomated = isAutomated;
        }

        /// <summary>
        /// Inverse of the CommandParameters conversion; null stays null.
        /// </summary>
        public static implicit operator NavigationParameters(CommandParameters cmdParams)
        {
            return cmdParams == null ? null : new NavigationParameters(cmdParams.IsAutomated);
        }

        public NavigationParameters ToNavigationParameters() => this;
    }
}
