/*
 * Supplies the footer command model for a wizard step. The owner passes in a set of workflow
 * flags, and the model exposes a cancel command and a finish command built by the injected
 * factory. Each command is present only when its flag is set and is null otherwise.
 */
using System;
using System.Windows.Controls;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;

namespace NorreRo.BurCalCert.Master.NavigationPanels
{
    public class DeviceTestNavigationModel : INavigationFooterModel, IDisposable
    {
        private readonly ICommandsFactory _commandsFactory;
        
        public CancelWorkflowCommand CancelCommand { get; private set; }

        public FinishWorkflowCommand FinishCommand { get; private set; }

        public DeviceTestNavigationModel(ICommandsFactory commandsFactory)
        {
            // The factory is kept for later calls to SetWorkflowCommands, which may happen more
            // than once.
            _commandsFactory = commandsFactory.ThrowIfNull(nameof(commandsFactory));
        }

        public void SetWizardContentModel(IWizardViewModel wizardViewModel)
        {
            
        }

        public void SetWorkflowCommands(WorkflowCommands workflowCommands)
        {
            // Each flag is checked independently, so passing Cancel | Finish creates both
            // commands, and passing neither sets both to null. Any previously created commands are
            // replaced.
            CancelCommand = workflowCommands.HasFlag(WorkflowCommands.Cancel)
                ? _commandsFactory.CreateCancelCommand()
                : null;

            FinishCommand = workflowCommands.HasFlag(WorkflowCommands.Finish)
                ? _commandsFactory.CreateFinishCommand()
                : null;
        }

        /// <summary>
        /// Does nothing here, so derived classes can override it to release their own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
