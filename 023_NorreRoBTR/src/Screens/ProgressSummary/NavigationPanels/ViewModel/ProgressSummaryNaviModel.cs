using System;
using System.Windows.Input;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;

namespace NorreRo.BTR.Screens.ProgressSummary.NavigationPanels.ViewModel
{
    /// <summary>
    /// Footer of the progress summary: what its step offers, back to the customer screen, cancel, and on to the
    /// final screen (the next step). Every command comes from the factory, so the setters have nothing to do.
    /// </summary>
    public class ProgressSummaryNaviModel : INavigationFooterModel, IDisposable
    {
        public ICommand BackCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand FinalScreenCommand { get; }

        public ProgressSummaryNaviModel(ICommandsFactory commandsFactory)
        {
            if (commandsFactory == null)
            {
                throw new ArgumentNullException(nameof(commandsFactory));
            }

            BackCommand = commandsFactory.CreatePrevStepCommand();
            CancelCommand = commandsFactory.CreateCancelCommand();
            FinalScreenCommand = commandsFactory.CreateNextStepCommand();
        }

        public void SetWorkflowCommands(WorkflowCommands workflowCommands)
        {
        }

        public void SetWizardContentModel(IWizardViewModel wizardViewModel)
        {
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
