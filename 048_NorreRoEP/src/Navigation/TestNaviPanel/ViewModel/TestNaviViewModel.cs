/*
 * Base footer model that builds its cancel and next commands from the factory when constructed.
 * Its workflow, wizard and dispose hooks do nothing and are virtual so subclasses can add
 * behaviour.
 */
using System;
using System.Windows.Input;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;

namespace NorreRo.EP.Navigation.TestNaviPanel.ViewModel
{
    public class TestNaviViewModel : INavigationFooterModel, IDisposable
    {
        public ICommand CancelCommand { get; }
        public ICommand NextCommand { get; }

        public TestNaviViewModel(ICommandsFactory commandsFactory)
        {
            if(commandsFactory == null)
            {
                throw new ArgumentNullException(nameof(commandsFactory));
            }

            CancelCommand = commandsFactory.CreateCancelCommand();
            // The next button is backed by the factory's finish command.
            NextCommand = commandsFactory.CreateFinishCommand();
        }

        public virtual void SetWorkflowCommands(WorkflowCommands workflowCommands)
        {
        }

        public virtual void SetWizardContentModel(IWizardViewModel wizardViewModel)
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Follows the standard dispose pattern: Dispose(true) lets subclasses release their
        /// resources, then finalization is suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
