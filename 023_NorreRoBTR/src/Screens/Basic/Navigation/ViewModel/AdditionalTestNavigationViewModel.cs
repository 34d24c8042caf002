using System;
using System.Windows.Input;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;

namespace NorreRo.BTR.Screens.Basic.Navigation.ViewModel
{
    /// <summary>
    /// Footer of a device's test: cancel abandons the device's test, next leaves the weight sets for the report,
    /// finish ends the device's test from its report.
    /// </summary>
    public class AdditionalTestNavigationViewModel : INavigationFooterModel, IDisposable
    {
        public AdditionalTestNavigationViewModel(ICommandsFactory commandsFactory)
        {
            if (commandsFactory == null)
            {
                throw new ArgumentNullException(nameof(commandsFactory));
            }

            CancelCommand = commandsFactory.CreateCancelCommand();
            NextCommand = commandsFactory.CreateNextStepCommand();
            FinishCommand = commandsFactory.CreateFinishCommand();
        }

        public ICommand CancelCommand { get; }

        public ICommand NextCommand { get; }

        public ICommand FinishCommand { get; }

        public void SetWizardContentModel(IWizardViewModel wizardViewModel)
        {
        }

        public void SetWorkflowCommands(WorkflowCommands workflowCommands)
        {
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
