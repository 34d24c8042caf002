/*
 * Builds the command list for a wizard navigation footer. SetWorkflowCommands turns a flags value
 * into command instances obtained from the injected factory. Each instance is handed back to that
 * same factory through Release when the list is rebuilt and when the model is disposed. Commands
 * exposes a read-only view of the live list, so callers see later rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;

namespace NorreRo.Engine.ViewModels.Wizard.Navigation
{
    public class DefaultNavigationFooterModel : INavigationFooterModel, IDisposable
    {
        public IReadOnlyCollection<ICommand> Commands => _commands.AsReadOnly();

        public DefaultNavigationFooterModel(ICommandsFactory commandsFactory)
        {
            // A null factory fails here at construction rather than on the first rebuild or
            // release.
            _commandsFactory = commandsFactory ?? throw new ArgumentNullException(nameof(commandsFactory));
        }

        /// <summary>
        /// Rebuilds the list from scratch on each call: earlier commands are released to the factory and fresh
        /// instances come from the factory. No flags set leaves it empty.
        /// </summary>
        public void SetWorkflowCommands(WorkflowCommands workflowCommands)
        {
            ReleaseCommands();

            // The order of the commands follows these checks, not the order of the flag values:
            // Prev | Next | Cancel gives Cancel, Prev, Next.
            if (workflowCommands.HasFlag(WorkflowCommands.Cancel))
            {
                _commands.Add(_commandsFactory.CreateCancelCommand());
            }

            if (workflowCommands.HasFlag(WorkflowCommands.Suspend))
            {
                _commands.Add(_commandsFactory.CreateSuspendCommand());
            }

            if (workflowCommands.HasFlag(WorkflowCommands.Prev))
            {
                _commands.Add(_commandsFactory.CreatePrevStepCommand());
            }

            if (workflowCommands.HasFlag(WorkflowCommands.Next))
            {
                _commands.Add(_commandsFactory.CreateNextStepCommand());
            }

            if (workflowCommands.HasFlag(WorkflowCommands.Finish))
            {
                _commands.Add(_commandsFactory.CreateFinishCommand());
            }
        }

        public void SetWizardContentModel(IWizardViewModel wizardViewModel)
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseCommands();
            }
        }

        /// <summary>
        /// Every command is released before Clear runs, because removing items inside the foreach
        /// would throw. Once the list is cleared, a repeated Dispose call finds nothing to release.
        /// </summary>
        private void ReleaseCommands()
        {
            foreach (var command in _commands)
            {
                _commandsFactory.Release(command);
            }

            _commands.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private readonly ICommandsFactory _commandsFactory;
        private readonly List<ICommand> _commands = new List<ICommand>();
    }
}
