namespace NorreRo.CommonUi.Navigation.ViewModel
{
    using System;
    using System.Windows.Input;

    using NorreRo.Engine.Integration;
    using NorreRo.Engine.ViewModels.Wizard;
    using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;


    /// <summary>
    /// ViewModel to be set as the wizard content footer (cancel
    /// and finish buttons for the main wizard workflow).
    /// </summary>
    public class TestNaviViewModel : INavigationFooterModel, IDisposable
    {
        public TestNaviViewModel(ICommandsFactory commandsFactory)
        {
            if (commandsFactory == null)
            {
                throw new ArgumentNullException("commandsFactory");
            }

            // Both commands are created once; get-only properties keep these instances for the
            // model's lifetime.
            this.CancelCommand = commandsFactory.CreateCancelCommand();
            // NextCommand carries the factory's finish command.
            this.NextCommand = commandsFactory.CreateFinishCommand();
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Gets the finish command.
        /// </summary>
        public ICommand NextCommand { get; }

        /// <summary>
        /// The base footer ignores the wizard model and workflow commands; derived footers may
        /// override these hooks.
        /// </summary>
        public virtual void SetWizardContentModel(IWizardViewModel wizardViewModel)
        {
        }

        public virtual void SetWorkflowCommands(WorkflowCommands workflowCommands)
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }


        #region IDisposable

        public void Dispose()
        {
            this.Dispose(true);
            // Keeps a derived class's finalizer from running after explicit disposal.
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable
    }
}
