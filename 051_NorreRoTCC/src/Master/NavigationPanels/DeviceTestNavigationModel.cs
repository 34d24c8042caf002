/*
 * Navigation footer model that exposes cancel and finish commands for a wizard. The command
 * factory is injected once. Both commands start null until SetWorkflowCommands runs, and each call
 * to it replaces them with new instances from the factory or with null, according to the flags.
 */
using System;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;

namespace NorreRo.TCC.Master.NavigationPanels
{
    public class DeviceTestNavigationModel : INavigationFooterModel, IDisposable
    {
        private readonly ICommandsFactory _commandsFactory;

        public CancelWorkflowCommand CancelCommand { get; private set; }

        public FinishWorkflowCommand FinishCommand { get; private set; }

        public DeviceTestNavigationModel(ICommandsFactory commandsFactory)
        {
            _commandsFactory = commandsFactory ?? throw new ArgumentNullException("commandsFactory");
        }

        public void SetWizardContentModel(IWizardViewModel wizardViewModel)
        {

        }

        public void SetWorkflowCommands(WorkflowCommands workflowCommands)
        {
            // HasFlag tests one bit of the flags value, so Cancel | Finish creates both commands,
            // while a value without Cancel leaves CancelCommand null.
            CancelCommand = workflowCommands.HasFlag(WorkflowCommands.Cancel) ? _commandsFactory.CreateCancelCommand() : null;
            FinishCommand = workflowCommands.HasFlag(WorkflowCommands.Finish) ? _commandsFactory.CreateFinishCommand() : null;
        }

        protected virtual void Dispose(bool disposing) { }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
