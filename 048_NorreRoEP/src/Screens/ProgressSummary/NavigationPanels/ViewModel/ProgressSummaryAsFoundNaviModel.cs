/*
 * Builds the footer for the progress summary during the as-found stage, with cancel, suspend, jump
 * to the final screen and continue to as-left. Every command is built once by the factory in the
 * constructor. The final-screen action uses the custom SkipAsLeftCommand, so going to the end
 * first records that the as-left tests are skipped. Workflow commands and the wizard content model
 * passed in later are ignored.
 */
using System;
using System.Windows.Input;
using NorreRo.EP.Screens.ProgressSummary.NavigationPanels.Commands;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;

namespace NorreRo.EP.Screens.ProgressSummary.NavigationPanels.ViewModel
{
    
    public class ProgressSummaryAsFoundNaviModel : INavigationFooterModel, IDisposable
    {
        public ICommand CancelCommand { get; }
        public ICommand SuspendCommand { get; }
        public ICommand FinalScreenCommand { get; }
        public ICommand AsLeftCommand { get; }

        public ProgressSummaryAsFoundNaviModel(ICommandsFactory commandsFactory)
        {
            if (commandsFactory == null)
            {
                throw new ArgumentNullException(nameof(commandsFactory));
            }

            CancelCommand = commandsFactory.CreateCancelCommand();
            SuspendCommand = commandsFactory.CreateSuspendCommand();
            // The factory builds the custom command type, so its dependencies come from the
            // factory and not from this class.
            FinalScreenCommand = commandsFactory.CreateCustomCommand<SkipAsLeftCommand>();
            // Continuing to the as-left tests is just the ordinary next step. No skip is sent.
            AsLeftCommand = commandsFactory.CreateNextStepCommand();
        }

        /// <summary>
        /// Nothing is kept here, so the footer's commands don't change with the workflow's
        /// commands.
        /// </summary>
        public void SetWorkflowCommands(WorkflowCommands workflowCommands)
        {
        }

        public void SetWizardContentModel(IWizardViewModel wizardViewModel)
        {
        }

        /// <summary>
        /// There is nothing to release. The method stays virtual so a subclass can add cleanup and
        /// still use the standard Dispose pattern.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
