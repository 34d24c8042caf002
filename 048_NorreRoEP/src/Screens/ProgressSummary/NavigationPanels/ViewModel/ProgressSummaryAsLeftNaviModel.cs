/*
 * Builds the footer for the progress summary during the as-left stage. It offers only cancel and a
 * move to the final screen, and the factory creates both in the constructor. Unlike the as-found
 * footer, it has no suspend command, and its final-screen action is a plain next step that sends
 * no skip.
 */
using System;
using System.Windows.Input;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;

namespace NorreRo.EP.Screens.ProgressSummary.NavigationPanels.ViewModel
{

    public class ProgressSummaryAsLeftNaviModel : INavigationFooterModel, IDisposable
    {
        public ICommand CancelCommand { get; }
        public ICommand FinalScreenCommand { get; }

        public ProgressSummaryAsLeftNaviModel(ICommandsFactory commandsFactory)
        {
            if (commandsFactory == null)
            {
                throw new ArgumentNullException(nameof(commandsFactory));
            }

            CancelCommand = commandsFactory.CreateCancelCommand();
            // Here the final screen is reached as the ordinary next step, with no
            // SkipAsLeftCommand involved.
            FinalScreenCommand = commandsFactory.CreateNextStepCommand();
        }

        /// <summary>
        /// The workflow commands and the wizard model are both ignored, so the footer stays as
        /// built.
        /// </summary>
        public void SetWorkflowCommands(WorkflowCommands workflowCommands)
        {
        }

        public void SetWizardContentModel(IWizardViewModel wizardViewModel)
        {
        }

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
