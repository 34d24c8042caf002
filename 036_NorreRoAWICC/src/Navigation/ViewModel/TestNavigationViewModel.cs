using System;
using System.Windows.Input;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;

namespace NorreRo.AWICC.Navigation.ViewModel
{
    /// <summary>
    /// Footer of a test stage: cancel, and next to the following step; suspend and cancel show as the
    /// step offers them. The commands come from the factory and go back to it on dispose.
    /// </summary>
    public class TestNavigationViewModel : INavigationFooterModel
    {
        private readonly ICommandsFactory _commandsFactory;
        private readonly ICommand _nextCommand;

        public TestNavigationViewModel(ICommandsFactory commandsFactory)
            : this(commandsFactory, commandsFactory?.CreateNextStepCommand())
        {
        }

        protected TestNavigationViewModel(ICommandsFactory commandsFactory, ICommand nextCommand)
        {
            _commandsFactory = commandsFactory ?? throw new ArgumentNullException(nameof(commandsFactory));
            CancelCommand = commandsFactory.CreateCancelCommand();
            SuspendCommand = commandsFactory.CreateSuspendCommand();
            _nextCommand = nextCommand;
        }

        public ICommand CancelCommand { get; }

        public ICommand SuspendCommand { get; }

        /// <summary> Whether the step offers cancel (a stage screen does not). </summary>
        public bool CanCancel { get; private set; }

        /// <summary> Whether the step offers suspend. </summary>
        public bool CanSuspend { get; private set; }

        public virtual ICommand NextCommand => _nextCommand;

        public virtual void SetWizardContentModel(IWizardViewModel wizardViewModel)
        {
        }

        public virtual void SetWorkflowCommands(WorkflowCommands workflowCommands)
        {
            CanCancel = workflowCommands.HasFlag(WorkflowCommands.Cancel);
            CanSuspend = workflowCommands.HasFlag(WorkflowCommands.Suspend);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _commandsFactory.Release(CancelCommand);
                _commandsFactory.Release(SuspendCommand);
                _commandsFactory.Release(_nextCommand);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>Footer of the last test stage: cancel, and finish the workflow.</summary>
    public class FinishTestNavigationViewModel : TestNavigationViewModel
    {
        public FinishTestNavigationViewModel(ICommandsFactory commandsFactory)
            : base(commandsFactory, commandsFactory?.CreateFinishCommand())
        {
        }
    }
}
